/*
 * Decodes the ranking-list reply (13569) into RankingEntity rows plus the player's own rank, the
 * refresh time and the worship data. Each RankingEntity reads a short rank, an int change, a long
 * role id and five strings, in that fixed order. The response reads those rows only when the
 * status is 0 and the completeness byte is 2. It reads the worship block only for range 1 with
 * rank type 3.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

public class RankingEntity:Parserable {
    public Int16	 rank			;	//排名
    public Int32	 rankChange			;	//排名变化  大于0是上升
    public Int64	 roleId			;	//玩家 id
    public string	 roleName		=String.Empty;	//玩家姓名
    public string	 param2		=String.Empty;	//备用字段1 
    public string	 param3		=String.Empty;	//备用字段2 
    public string	 param4		=String.Empty;	//备用字段3 
    public string	 param5		=String.Empty;	//备用字段4 
    public RankingEntity():base() {
    }

    public override void parserBytes(FieldStream stream) {
        rank = stream.readShort();
        rankChange = stream.readInt();
        roleId = stream.readLong();
        roleName = stream.readString();
        param2 = stream.readString();
        param3 = stream.readString();
        param4 = stream.readString();
        param5 = stream.readString();
    }

    public override void toBytes(FieldStream stream) {
    }
}

public class RankingListResponse:Protocol {
    public Byte	rangeType	;	// 范围
    public Byte	rankType	;	//排行榜类型

    public Byte	completeType	;	//完整性

    public List<RankingEntity>	rankList	=new List<RankingEntity>();	//玩家排行榜信息
    public Int16	rankCount  ;	//玩家排行榜信息总数

    public Int16 curRank;		 //当前角色排行，为0表示没有排行

    public string	refreshTime	=String.Empty;	//排行榜刷新时间
    public byte workshipTimes;//鼓舞次数
    public byte workshipRoleCount;//鼓舞信息数组长度
    public List<Int64> workshipRoleIds = new List<Int64>();//鼓舞Id
    public RankingListResponse() {
        Clear();
    }

    /// <summary>
    /// Resets the type, list, rank and time fields. The worship fields are left unchanged.
    /// </summary>
    public void Clear() {
        rangeType = 0;
        rankType = 0;
        rankCount = 0;
        rankList.Clear();
        curRank = 0;
        refreshTime = String.Empty;
    }

    public override UInt16 MessageId() {
        return 13569;
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        if(bytes == null) {
            return 0;
        }
        FieldStream _os = new FieldStream(bytes,0);

        if(Opt() == 0) {
            this.rangeType = _os.readByte();
            this.rankType = _os.readByte();
            completeType = _os.readByte();

            // With completeType 2 and rankCount 3, three entities are read and then curRank and
            // refreshTime. With any other completeType, those fields keep the values Clear() set.
            if(completeType == 2) {
                rankCount = _os.readShort();

                for(int i = 0; i < rankCount; i++) {
                    RankingEntity value = new RankingEntity();
                    value.parserBytes(_os);
                    rankList.Add(value);
                }
                this.curRank = _os.readShort();
                this.refreshTime = _os.readString();
            }
            if(rangeType == 1 && rankType == 3)
            {
                workshipTimes = _os.readByte();
                // The role-id array is present only when workshipTimes is above 0. With 0, the
                // count and ids are not read and workshipRoleIds keeps its earlier contents.
                if(workshipTimes>0)
                {
                    workshipRoleCount = _os.readByte();
                    workshipRoleIds.Clear();
                    for(byte i=0;i< workshipRoleCount; i++)
                    {
                        Int64 roleId = _os.readLong();
                        workshipRoleIds.Add(roleId);
                    }
                }
            }
        }
      
        return _os.currentPos();
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        return _os.toBytes();
    }
}
