/*
 * Defines the task messages exchanged with the server. Each Protocol class gives a message id,
 * toBytes to build a body and parseBytes to read one, using FieldStream for its sequential int,
 * byte and long fields. Requests and responses pair by id: accept 5636/5637, submit 5638/5639,
 * give up 5640/5641, reward announcement 5648/5649 and daily task count 5650/5651. The task list
 * (5633) and task update (5635) messages sit alongside them. Most responses branch on Opt(),
 * reading data when it is 0 and an error Message on failure. Every parseBytes returns 0 for a null
 * buffer, reads from offset 0 whatever begin says, and returns the stream position after its last
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnenia.Net
{
   /// <summary>
   /// Reads one task record from a stream already positioned at it, in this order: id, stage, a
   /// status byte, exp, then a count n followed by n reward key/value int pairs. With n = 0 the
   /// reward dictionary stays empty.
   /// </summary>
   public class TaskElement : Parserable
   {
       public BaseTask task;

	   public TaskElement() { }

       public override void parserBytes(FieldStream stream)
	   {
           task = new BaseTask();
           task.id = stream.readInt();
           task.stage = stream.readInt();
           task.status = stream.readByte();
           task.exp = stream.readInt();
           task.reward = new Dictionary<int, int>();
           int n;
            n = stream.readInt();
           for (int i = 0; i < n; i++)
           {
               // Arguments evaluate left to right, so the first int is the key and the second the
               // value. A repeated key makes Dictionary.Add throw, whereas TaskListResponse sums
               // repeats.
               task.reward.Add(stream.readInt(), stream.readInt());
           }
    	}

	   /// <summary>
	   /// Writes nothing, so a TaskElement has no outgoing form.
	   /// </summary>
	   public override void toBytes(FieldStream stream)
	   {
	   }
   }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class DailyTaskNumRequest : Protocol
	{
       
		public DailyTaskNumRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return 5650;
		}
		
		/// <summary>
		/// The request has no body, so the sent bytes are whatever an empty FieldStream yields.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}

			FieldStream stream = new FieldStream(bytes, 0);
             // No fields are read, so the returned position is the stream's starting position.
             return stream.currentPos();
		}

    }

    public class DailyTaskNumResponse : Protocol
    {
        public int numConsumeDiamond;
        public Message messageTips= new Message();



        public DailyTaskNumResponse()
        {
            Clear();
        }
        public void Clear()
        {
           
        }




        public override ushort MessageId()
        {
            return 5651;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            DEBUG.GYMLog("parseBytes");
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            // On success the body is one int; any other Opt() value means an error Message follows
            // instead.
            if (Opt() == 0)//成功
            {
                numConsumeDiamond = stream.readInt();

            }
            else//消息不通过
            {
                messageTips.parserBytes(stream);
            }

            return stream.currentPos();
        }



        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class GiveUpTaskRequest : Protocol
	{
		public int taskId;
       
		public GiveUpTaskRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return 5640;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeInt(taskId);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}

			FieldStream stream = new FieldStream(bytes, 0);
			taskId = stream.readInt();
            return stream.currentPos();
		}

    }

    public class GiveUpTaskResponse : Protocol
    {
        /** 客户端需要知道id以解锁后续的 */
        public int id;
        public short messageCode;

        public Message messageTips = new Message();

        public GiveUpTaskResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 5641;
		}

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(id);
            return stream.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            // Success carries the given-up task id; otherwise an error Message is parsed into
            // messageTips.
            if (Opt() == 0)
            {
                id = stream.readInt();
            }
            else
            {
                messageTips.parserBytes(stream);
            }

            return stream.currentPos();
        }
    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class RewardAnnouncementRequest : Protocol
	{
        /// <summary>
        /// 0-普通刷新 1-使用玩家钻石进行刷新
        /// </summary>
		public byte isRefresh;
       
		public RewardAnnouncementRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return 5648;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            // The body is the single refresh byte.
            stream.writeByte(isRefresh);
            return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}

			FieldStream stream = new FieldStream(bytes, 0);
            isRefresh = stream.readByte();
            return stream.currentPos();
		}
    }

    public class RewardAnnouncementResponse : Protocol
    {
        /// <summary>
        /// Only an Opt() of 1 reads an error Message; any value other than 0 or 1 returns with no
        /// fields read.
        /// </summary>
        private const int FAIL = 1;
        public int count;
        public int totalAcceptNumber;
        public int acceptedNumber;
        public int consumeDiamond;
        public int numConsumeDiamond;
        public long refreshCountDown;
        public int rewardPercentage;
        public int surplusRefreshTime;
        public int totalRefreshTime;
        /// <summary>
        /// parseBytes appends to this list without clearing it, so parsing twice with the same
        /// instance keeps the first call's tasks.
        /// </summary>
        public List<BaseTask> rewardTaskList = new List<BaseTask>();
        public Message messageTips = new Message();
        public short messageCode;


        public RewardAnnouncementResponse()
        {
            Clear();
        }

        public void Clear()
        {
        }


        

        public override ushort MessageId()
        {
            return 5649;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            DEBUG.GYMLog("dailyTask:parseBytes");

            FieldStream stream = new FieldStream(bytes, 0);
            if (Opt() == 0)
            {
                // The leading byte is tested only for zero. Nonzero means a Message follows and is
                // parsed into a fresh object, while zero sets messageTips to null, so readers must
                // check for null after a successful parse.
                byte messageLength = stream.readByte();
                if (messageLength != 0)//最后5点没有Message字段
                {
                    messageTips = new Message();
                    messageTips.parserBytes(stream);
                }
                else
                {
                    messageTips = null;
                }

                {
                    // A count n is followed by n task records, each read by TaskData with its task
                    // appended. With n = 2, two records are consumed before the counters below.
                    int n = stream.readInt();
                    BaseTask baseTask;
                    for (int i = 0; i < n; i++)
                    {
                        var taskData = new TaskData();
                        taskData.parserBytes(stream);
                        rewardTaskList.Add(taskData.task);
                    }
                }

                // The counters follow in fixed order: two ints, a long, then four ints. Each read
                // relies on the earlier ones having consumed exactly their width.
                acceptedNumber = stream.readInt(); //已接数量
                totalAcceptNumber = stream.readInt();//总共已接取
                refreshCountDown = stream.readLong();//剩余刷新时间
                consumeDiamond = stream.readInt();//每次消耗钻石
                numConsumeDiamond = stream.readInt();//总消耗钻石数量

                surplusRefreshTime = stream.readInt();//可刷新次数
                totalRefreshTime = stream.readInt();//总共可刷新次数

            }
            else if (Opt() == FAIL)
            {
                messageTips.parserBytes(stream);
            }

            return stream.currentPos();
        }


        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
	public class AcceptableTaskListNotify : Protocol
	{
		public int num;
       
		public AcceptableTaskListNotify()
		{
		}
		
		public override ushort MessageId()
		{
			// Returns 0, while every other message here has a distinct nonzero id.
			return 0;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeInt(num);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}

			FieldStream stream = new FieldStream(bytes, 0);
			// The body is a single int.
			num = stream.readInt();
            return stream.currentPos();
		}

    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class AcceptTaskRequest : Protocol
    {
        public int taskID;

        public AcceptTaskRequest()
        {
        }

        public override ushort MessageId()
        {
            return 5636;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            // The body is the task id as one int, the same layout SubmitTaskRequest and
            // GiveUpTaskRequest use.
            stream.writeInt(taskID);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            taskID = stream.readInt();
            return stream.currentPos();
        }

    }

    [Serializable]
    public class AcceptTaskResponse : Protocol
    {
        /** 客户端需要知道id以解锁后续的增加任务 */
        public int id;

        /** 任务状态 1-未开放，2-已开放，3-进行中，4-已完成，5-已交付 */
        public byte status;

        /** 任务阶段，如果服务器完全可以告诉客户端该阶段对应的ID */
        public int stage;
        public Message messageTips = new Message();

        public AcceptTaskResponse()
        {
        }
        public override ushort MessageId()
        {
            return 5637;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            // Success reads id, stage and then a status byte, in that order; failure parses an
            // error Message and logs it.
            if (Opt() == 0)
            {
                DEBUG.GYMLog("accept task sucess");
                id = stream.readInt();
                stage = stream.readInt();
                status = stream.readByte();
            }
            else
            {
                messageTips.parserBytes(stream);
                Debug.LogError("add task fail");

            }

            return stream.currentPos();
        }
    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class SubmitTaskRequest : Protocol
    {
        public int taskID;

        public SubmitTaskRequest()
        {
        }

        public override ushort MessageId()
        {
            return 5638;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(taskID);
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            taskID = stream.readInt();
            return stream.currentPos();
        }

    }

    [Serializable]
    public class SubmitTaskResponse : Protocol
    {
        /** 客户端需要知道id以解锁后续的 */
        public int id;

        public short messageCode;
        public Message messageTips = new Message();

        public SubmitTaskResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 5639;
		}

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            stream.writeInt(id);
            return stream.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            // Success carries the submitted task id; failure parses an error Message and logs it.
            if (Opt() == 0)
            {
                id = stream.readInt();
            }
            else
            {
                messageTips.parserBytes(stream);
                Debug.LogError("submit task fail");
            }

            return stream.currentPos();
        }
    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class TaskListResponse  : Protocol
	{
        public List<BaseTask> taskList;
        public TaskListResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 5633;
		}


        public override byte[] toBytes()
        {
            // Returns null instead of a byte array, so this message has no outgoing form.
            return null;
        }

        /// <summary>
        /// The body is read without an Opt() check: a task count followed by that many records,
        /// each laid out like TaskElement's.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}
            // A new list is made on each parse, so earlier results are replaced, not added to.
            taskList = new List<BaseTask>();
			FieldStream stream = new FieldStream(bytes, 0);
            int n = stream.readInt();
            for (int i = 0; i < n; i++)
            {
                BaseTask task = new BaseTask();
                task.id = stream.readInt();
                task.stage = stream.readInt();
                task.status = stream.readByte();
                task.exp = stream.readInt();
                task.reward = new Dictionary<int,int>();
                int n2 = stream.readInt();
                for (int j = 0; j < n2; j++)
                {
                    int key = stream.readInt();
                    int val = stream.readInt();
                    // Repeated reward keys are summed rather than rejected: pairs (7, 10) then (7,
                    // 5) give reward[7] = 15.
                    if (task.reward.ContainsKey(key))
                    {
                        task.reward[key] += val;
                    }
                    else
                    {
                        task.reward.Add(key, val);
                    }
                }
                taskList.Add(task);
            }
  
             return stream.currentPos();
		}

    }
}

namespace Talnenia.Net
{
    /*
     * notify request message
     */
    [Serializable]
    public class TaskUpdateNotify : Protocol
    {
        /// <summary>
        /// Each entry holds three values read as int, int and byte, in read order because array
        /// initializers evaluate left to right, with the byte widened to int. Entries from an
        /// earlier parse stay in the list, since parseBytes never clears it.
        /// </summary>
        public List<int[]> list = new List<int[]>();
        public Message messageTips = new Message();


        public TaskUpdateNotify()
        {
        }

        public override ushort MessageId()
        {
            return 5635;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            // On success a count n precedes n entries; on failure an error Message is parsed and
            // logged.
            if (Opt() == 0)
            {

                int n;
                n = stream.readInt();
                for (int i = 0; i < n; i++)
                {
                    list.Add(new int[]{stream.readInt(),stream.readInt(), stream.readByte()});                                        
                }
            }
            else
            {
                messageTips.parserBytes(stream);
                Debug.LogError("update task fail");
            }

            return stream.currentPos();
        }



    }
}
