using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 奖励物品
    /// </summary>
	[Serializable]
    public class AwardItem : Parserable
	{
        /// <summary>
        /// 物品星级
        /// </summary>
		public short starLevel;

        /// <summary>
        /// 物品数据
        /// </summary>
		public GoodItemBase itemData;

        /// <summary>
        /// 状态 0未激活 1激活不可领取 2可领取 3--已领取
        /// </summary>
        public byte state = 2;

        public AwardItem()
		{}

		#region implemented abstract members of Parserable

		/// <summary>
		/// Writes nothing, so it is not the inverse of parserBytes.
		/// </summary>
		public override void toBytes(FieldStream stream)
		{

		}

        /// <summary>
        /// 解析奖励数据
        /// </summary>
        /// <param name="stream"></param>
		public override void parserBytes(FieldStream stream)
		{
			//星级
			this.starLevel=stream.readShort();
			//状态
            this.state = stream.readByte();
            GoodProp itemProp = new GoodProp();
			itemProp.parserBytes(stream);
            this.itemData = itemProp.GetItemBaseByType();
		}
		#endregion
	}
}
