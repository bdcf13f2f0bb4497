// Stand-in for the game server's tasks (main tasks, bounty tasks): rows of the client's task.csv; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A task the role holds: its stage (target count reached) and status (2 open, 3 taken, 4 done, 5 handed in).</summary>
    public class TaskState
    {
        public int Id;
        public int Stage;
        public byte Status;
    }

    public partial class Role
    {
        /// <summary>The role's tasks by id.</summary>
        public Dictionary<int, TaskState> Tasks = new Dictionary<int, TaskState>();
        /// <summary>Bounty tasks offered now (type 3 rows of task.csv).</summary>
        public List<int> Bounty = new List<int>();
        public int BountyLeft = GameSession.BountyPerDay;
        public int BountyTotal = GameSession.BountyPerDay;
        public int BountyRefreshLeft = GameSession.BountyFreeRefresh;
        public int BountyAddCost = GameSession.BountyAddCost;
    }

    public partial class GameSession
    {
        public const ushort TaskListResponse = 5633;
        public const ushort TaskUpdateNotify = 5635;
        public const ushort CharacterExpNotify = 4359;
        public const ushort CharacterLevelUpNotify = 4357;
        public const int MsgUnknownTask = 99020;
        public const int MsgTaskNotDone = 99021;
        public const int MsgNoBountyLeft = 99022;
        public const int MsgNotEnoughDiamond = 99023;
        public const int BountyPerDay = 5;
        public const int BountyFreeRefresh = 3;
        public const int BountyRefreshCost = 10;
        public const int BountyAddCost = 20;
        public const int TypeBounty = 3;

        /// <summary>
        /// The role's open tasks (TaskListResponse), which the task bar shows: a new role gets the
        /// main and side tasks of task.csv that need no earlier task.
        /// </summary>
        [OnEnterCity]
        private void SendTasks()
        {
            Role role = Role;
            if (role.Tasks.Count == 0)
            {
                foreach (Dictionary<string, string> row in ClientTables.Rows("task"))
                {
                    int type = ClientTables.Int(row, "taskType");
                    if ((type == 1 || type == 2) && string.IsNullOrEmpty(row["taskPreTask"]))
                    {
                        AddTask(role, ClientTables.Int(row, "taskId"));
                    }
                }
            }
            List<TaskState> open = new List<TaskState>();
            foreach (TaskState t in role.Tasks.Values)
            {
                if (t.Status < 5)
                {
                    open.Add(t);
                }
            }
            SendTaskList(open);
        }

        private static TaskState AddTask(Role role, int id)
        {
            TaskState t = new TaskState();
            t.Id = id;
            t.Status = 2;
            role.Tasks[id] = t;
            return t;
        }

        private void SendTaskList(List<TaskState> tasks)
        {
            FieldWriter w = new FieldWriter().Int(tasks.Count);
            foreach (TaskState t in tasks)
            {
                WriteTask(w, t);
            }
            Send(TaskListResponse, 0, w.ToBytes());
        }

        /// <summary>One task as TaskData reads it: id, stage, status, exp, rewards (none kept).</summary>
        private static void WriteTask(FieldWriter w, TaskState t)
        {
            w.Int(t.Id).Int(t.Stage).Byte(t.Status).Int(ClientTables.Int(ClientTables.Row("task", "taskId", t.Id), "taskRoleExp")).Int(0);
        }

        /// <summary>The target count of a task ("kind,id,count" in task.csv), 1 when it names none.</summary>
        private static int TargetCount(int id)
        {
            string[] target = (ClientTables.Row("task", "taskId", id)["taskTarget"] ?? string.Empty).Split(',');
            int count;
            return target.Length > 2 && int.TryParse(target[2], out count) ? count : 1;
        }

        /// <summary>
        /// Takes an open task (status 2; a bounty task while the day's count lasts): status 3. The
        /// stand-in plays no target, so it counts the target reached at once and tells the client
        /// with a TaskUpdateNotify (status 4), as the server does when a target is met.
        /// </summary>
        [Request("AcceptTask")]
        private void AcceptTask(Frame f, FieldReader r)
        {
            int id = r.Int();
            Role role = Role;
            Dictionary<string, string> row = ClientTables.Row("task", "taskId", id);
            TaskState t;
            bool bounty = row != null && ClientTables.Int(row, "taskType") == TypeBounty && role.Bounty.Contains(id);
            if (bounty && !role.Tasks.ContainsKey(id))
            {
                AddTask(role, id);
            }
            if (row == null || !role.Tasks.TryGetValue(id, out t) || t.Status != 2)
            {
                Refuse(f, MsgUnknownTask, id.ToString());
                return;
            }
            if (bounty && role.BountyLeft <= 0)
            {
                Refuse(f, MsgNoBountyLeft);
                return;
            }
            t.Status = 3;
            t.Stage = 0;
            Reply(f, 0, new FieldWriter().Int(t.Id).Int(t.Stage).Byte(t.Status));
            t.Stage = TargetCount(id);
            t.Status = 4;
            Send(TaskUpdateNotify, 0, new FieldWriter().Int(1).Int(t.Id).Int(t.Stage).Byte(t.Status).ToBytes());
        }

        /// <summary>
        /// Hands in a done task (status 4): status 5, told as a TaskUpdateNotify (which runs the
        /// trace's guide for a handed-in task), and the task's exp (taskRoleExp); the tasks it
        /// leads to (taskPostTask) open and reach the client before the answer, which paths on to the next one.
        /// </summary>
        [Request("SubmitTask")]
        private void SubmitTask(Frame f, FieldReader r)
        {
            int id = r.Int();
            Role role = Role;
            TaskState t;
            if (!role.Tasks.TryGetValue(id, out t))
            {
                Refuse(f, MsgUnknownTask, id.ToString());
                return;
            }
            if (t.Status != 4)
            {
                Refuse(f, MsgTaskNotDone, id.ToString());
                return;
            }
            t.Status = 5;
            Send(TaskUpdateNotify, 0, new FieldWriter().Int(1).Int(t.Id).Int(t.Stage).Byte(t.Status).ToBytes());
            Dictionary<string, string> row = ClientTables.Row("task", "taskId", id);
            GainExp(ClientTables.Int(row, "taskRoleExp"));
            if (ClientTables.Int(row, "taskType") == TypeBounty)
            {
                role.BountyLeft--;
            }
            List<TaskState> next = new List<TaskState>();
            foreach (string post in (row["taskPostTask"] ?? string.Empty).Split(','))
            {
                int postId;
                if (int.TryParse(post, out postId) && ClientTables.Row("task", "taskId", postId) != null && !role.Tasks.ContainsKey(postId))
                {
                    next.Add(AddTask(role, postId));
                }
            }
            if (next.Count > 0)
            {
                SendTaskList(next);
            }
            Reply(f, 0, new FieldWriter().Int(id));
        }

        /// <summary>Gives up a taken task: it is open again (status 2).</summary>
        /// <summary>
        /// Adds exp to the role: each NextExp reached is one level up (CharacterLevelUpNotify with the
        /// exp left over); else the exp notify.
        /// </summary>
        private void GainExp(int exp)
        {
            Role role = Role;
            role.Exp += exp;
            if (role.Exp < role.NextExp)
            {
                Send(CharacterExpNotify, 0, new FieldWriter().Int(role.Exp).ToBytes());
                return;
            }
            while (role.Exp >= role.NextExp)
            {
                role.Exp -= role.NextExp;
                role.Level++;
            }
            Send(CharacterLevelUpNotify, 0, new FieldWriter().Int(role.Level).Int(role.Exp).Int(role.NextExp).ToBytes());
        }

        [Request("GiveUpTask")]
        private void GiveUpTask(Frame f, FieldReader r)
        {
            int id = r.Int();
            TaskState t;
            if (!Role.Tasks.TryGetValue(id, out t) || (t.Status != 3 && t.Status != 4))
            {
                Refuse(f, MsgUnknownTask, id.ToString());
                return;
            }
            t.Status = 2;
            t.Stage = 0;
            Reply(f, 0, new FieldWriter().Int(id));
        }

        /// <summary>
        /// The bounty board (RewardAnnouncement): the type 3 rows of task.csv on offer, the day's
        /// count and refreshes. A refresh (isRefresh 1) offers them anew, free while free refreshes
        /// last, then for diamonds.
        /// </summary>
        [Request("RewardAnnouncement")]
        private void RewardAnnouncement(Frame f, FieldReader r)
        {
            byte refresh = r.Byte();
            Role role = Role;
            if (refresh == 1)
            {
                if (role.BountyRefreshLeft > 0)
                {
                    role.BountyRefreshLeft--;
                }
                else if (!role.Pay(GameServer.ItemDiamond, BountyRefreshCost))
                {
                    Refuse(f, MsgNotEnoughDiamond);
                    return;
                }
                else
                {
                    SendMoney();
                }
            }
            if (role.Bounty.Count == 0 || refresh == 1)
            {
                foreach (int old in role.Bounty)
                {
                    TaskState t;
                    if (role.Tasks.TryGetValue(old, out t) && (t.Status == 2 || t.Status == 5))
                    {
                        role.Tasks.Remove(old);
                    }
                }
                role.Bounty.Clear();
                foreach (Dictionary<string, string> row in ClientTables.Rows("task"))
                {
                    if (ClientTables.Int(row, "taskType") == TypeBounty)
                    {
                        role.Bounty.Add(ClientTables.Int(row, "taskId"));
                    }
                }
            }
            FieldWriter w = new FieldWriter().Byte(0).Int(role.Bounty.Count);
            foreach (int id in role.Bounty)
            {
                TaskState t;
                if (!role.Tasks.TryGetValue(id, out t))
                {
                    t = new TaskState();
                    t.Id = id;
                    t.Status = 2;
                }
                WriteTask(w, t);
            }
            long untilMidnight = (long)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
            w.Int(role.BountyLeft).Int(role.BountyTotal).Long(untilMidnight)
                .Int(role.BountyRefreshLeft > 0 ? 0 : BountyRefreshCost).Int(role.BountyAddCost)
                .Int(role.BountyRefreshLeft).Int(BountyFreeRefresh);
            Reply(f, 0, w);
        }

        /// <summary>Buys one more bounty task for the day (DailyTaskNum) at the price the board showed.</summary>
        [Request("DailyTaskNum")]
        private void DailyTaskNum(Frame f, FieldReader r)
        {
            Role role = Role;
            if (!role.Pay(GameServer.ItemDiamond, role.BountyAddCost))
            {
                Refuse(f, MsgNotEnoughDiamond);
                return;
            }
            SendMoney();
            role.BountyLeft++;
            role.BountyTotal++;
            Reply(f, 0, new FieldWriter().Int(role.BountyAddCost));
        }
    }
}
