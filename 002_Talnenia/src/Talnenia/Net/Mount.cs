/*
 * Defines paired request and response messages for mount operations, plus three record types that
 * are read from the same byte stream. Each request writes its fields into a fresh FieldStream in
 * toBytes and returns 0 from parseBytes, because it is only ever sent. Each response writes an
 * empty payload and reads its fields in parseBytes. Responses branch on Opt(): 0 reads the success
 * layout, 1 reads only messageTip, and any other value reads nothing. The returned currentPos()
 * reports how far reading got. Field reads must follow the exact order and width of the incoming
 * bytes, or every later field shifts. MountSkillUpgradeResponse also updates the cached mount in
 * RoleDataManager while it parses.
 */
using System;
using Talnenia.Net;
using System.Collections.Generic;
namespace Talnenia.Net
{
	[Serializable]
	public class MountAdvancedRequest : Protocol
	{
		public int mountId;


		public MountAdvancedRequest ()
		{

		}

		public override ushort MessageId ()
		{
			return 0x2606;
		}

		/// <summary>
		/// The payload is the mount id alone, written as one int.
		/// </summary>
		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			_stream.writeInt (mountId);
			return _stream.toBytes ();

		}

		/// <summary>
		/// Requests are only sent, so parsing reads nothing and reports 0 bytes consumed.
		/// </summary>
		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}


	[Serializable]
	public class MountAdvancedResponse : Protocol
	{
		public int mountId;
		public int spallNum;
		public byte color;
		/// <summary>
		/// Created up front so that both the success and the error branch can fill it without a
		/// null check.
		/// </summary>
		public Message messageTip = new Message ();
		public MountAdvancedResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2607;
		}

		/// <summary>
		/// Responses are only received, so serializing yields the bytes of an empty stream.
		/// </summary>
		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			// Reading starts at offset 0 of the given buffer.
			FieldStream _ss = new FieldStream (bytes, 0);
			// Opt() selects the layout. 0 is the success body and 1 carries only the message. Any
			// other value reads nothing and leaves every field at its previous value.
			switch (Opt()) {
			case 0:
				{ // succeed
					// Success order is int mountId, int spallNum, byte color, then the message.
					// Reading out of order would shift every later field.
					mountId = _ss.readInt ();
					spallNum = _ss.readInt ();
					color = _ss.readByte ();
					messageTip.parserBytes (_ss);

					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			// This is the position after the last read. For an unknown Opt() value nothing has
			// been read before this point.
			return _ss.currentPos ();
		}
	}
	[Serializable]
	public class MountBreakRequest : Protocol
	{

		/// <summary>
		/// Private, so callers set it through setMountId before sending.
		/// </summary>
		private int mountId;

		/// <summary>
		/// Counts the materials added. addMeterial keeps it in step with materialInfoList, and
		/// toBytes writes it as the short length prefix.
		/// </summary>
		private Int16 totalMaterialType;

		private List <MaterialInfo>  materialInfoList = new List<MaterialInfo> ();

		public MountBreakRequest ()
		{
		}
		public void setMountId (int mountId)
		{

			this.mountId = mountId;
		}

		/// <summary>
		/// Every call adds one entry, even a repeat of the same material id, so the counter and the
		/// list always grow together.
		/// </summary>
		public void addMeterial (MaterialInfo metarialInfo)
		{
			totalMaterialType++;
			materialInfoList.Add (metarialInfo);
		}

		public override ushort MessageId ()
		{
			return 0x2610;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			// Layout is int mountId, short count, then each material's id and number as two ints.
			// For example, two materials give the id, the count 2 and four ints.
			// MaterialInfo.toBytes writes the same pair, but the writes are inlined here.
			_stream.writeInt (mountId);
			_stream.writeShort (totalMaterialType);
			// Indexing by the counter relies on it never exceeding the list length, which holds
			// while addMeterial is the only writer of both.
			for (Int16 i = 0; i < totalMaterialType; i++) {
				MaterialInfo materialInfo = materialInfoList [i];
				_stream.writeInt (materialInfo.materialId);
				_stream.writeInt (materialInfo.number);
			}

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountBreakResponse : Protocol
	{

		public byte isUpStar;
		public Int16 costNum;
		public byte star;
		public Message messageTip = new Message ();





		public MountBreakResponse ()
		{

		}

		public override ushort MessageId ()
		{
			return 0x2611;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					// Success order is byte isUpStar, short costNum, byte star, then the message.
					isUpStar = _ss.readByte ();
					costNum = _ss.readShort ();
					star = _ss.readByte ();
					messageTip.parserBytes (_ss);

					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}

	[Serializable]
	public class MountGetRequest : Protocol
	{
		public int mountId;

		public MountGetRequest ()
		{

		}

		public override ushort MessageId ()
		{
			return 0x2612;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			// The payload is the mount id as one int.
			_stream.writeInt (mountId);
			return _stream.toBytes ();

		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountGetResponse : Protocol
	{
		public int mountId;
		public Int16 leftSpallNum;
		public Message messageTip = new Message ();
		public MountGetResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2613;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					// The success body is int mountId followed by short leftSpallNum, then the
					// message.
					mountId = _ss.readInt ();
					leftSpallNum = _ss.readShort ();

					messageTip.parserBytes (_ss);

					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}
	[Serializable]
	public class MountPreBreakRequest : Protocol
	{
		public int mountId;

		public MountPreBreakRequest ()
		{

		}

		public override ushort MessageId ()
		{
			return 0x2608;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			// The payload is the mount id as one int, the same shape as the other single-id
			// requests.
			_stream.writeInt (mountId);
			return _stream.toBytes ();

		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	/// <summary>
	/// One material entry as an id and a count. Both are written and read as two ints in the same
	/// order, so a value round-trips.
	/// </summary>
	[Serializable]
	public class MaterialInfo : Parserable
	{

		public int materialId;

		public int number;

		public MaterialInfo ()
		{
		}

		public override void toBytes (FieldStream stream)
		{
			stream.writeInt (materialId);
			stream.writeInt (number);
		}

		public override void parserBytes (FieldStream stream)
		{
			this.materialId = stream.readInt ();
			this.number = stream.readInt ();
		}

	}
	[Serializable]
	public class MountPreBreakResponse : Protocol
	{
		public Int16 costNum;
		public Message messageTip = new Message ();
		public MountPreBreakResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2609;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					// Unlike the other responses, the success body is only the short costNum and
					// no message follows it. messageTip is filled only in the error case.
					costNum = _ss.readShort ();
					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}


	[Serializable]
	public class MountReBirthRequest : Protocol
	{
		public int  mountId;
		public byte type;

		public MountReBirthRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2620;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			// The payload is int mountId followed by one byte for type.
			_stream.writeInt (this.mountId);
			_stream.writeByte (type);
			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountReBirthResponse : Protocol
	{
		public int mountId;
		public int mountLv;
		public byte color;
		public byte star;
		public Int16 costNum;
		public byte skillNum;
		public Dictionary<int, Int16> skillMap = new Dictionary<int, short> ();
		public Message messageTip = new Message ();
		public MountReBirthResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2621;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					// Success order is int id, int level, byte color, byte star, short costNum and
					// byte skillNum. Then come skillNum pairs of int skill id and short level, and
					// finally the message.
					mountId = _ss.readInt ();
					mountLv = _ss.readInt ();
					color = _ss.readByte ();
					star = _ss.readByte ();
					costNum = _ss.readShort ();
					skillNum = _ss.readByte ();

					// skillNum is a byte, so the loop runs at most 255 times; for example,
					// skillNum 2 reads two id/level pairs. Entries accumulate across calls on the
					// same instance, and Dictionary.Add throws if a skill id is already present.
					for (byte i = 0; i < skillNum; i++) {

						int _skillId = _ss.readInt ();


						Int16 _skillLevel = _ss.readShort ();

						skillMap.Add (_skillId, _skillLevel);
					}
					messageTip.parserBytes (_ss);

					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}

	[Serializable]
	public class MountRideRequest : Protocol
	{
		public int mountId;

		public MountRideRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2602;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			_stream.writeInt (mountId);
			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountRideResponse : Protocol
	{
		public Message messageTip = new Message ();
		public MountRideResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2603;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			// Both outcomes carry only the message, so success and error read the same bytes.
			case 0:
				{ // succeed
					messageTip.parserBytes (_ss);

					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}

	[Serializable]
	public class MountSkillUpgradeRequest : Protocol
	{
		public int mountId;
		public int skillId;
		public MountSkillUpgradeRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2618;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			// The payload is mountId then skillId, both ints.
			_stream.writeInt (mountId);
			_stream.writeInt (skillId);
			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountSkillUpgradeResponse : Protocol
	{
		public int mountId;
		public int skillId;
		public Int16 skillLevel;
		public Message messageTip = new Message ();
		public MountSkillUpgradeResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2619;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					mountId = _ss.readInt ();
					skillId = _ss.readInt ();
					skillLevel = _ss.readShort ();
					// Parsing also applies the result: the mount cached in
					// RoleDataManager.mountMap gets the new skill level. An id that is not in the
					// map is skipped silently.
					Dictionary<int, Mount> temp = RoleDataManager.getInstance ().mountMap;
					if (temp.ContainsKey (mountId)) {
						Mount mount = temp [mountId];
						mount.updateSkillMap (skillId, skillLevel);
					}
					messageTip.parserBytes (_ss);
					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}
	/// <summary>
	/// Carries the full spall list, and each successful parse replaces spallList rather than
	/// merging into it.
	/// </summary>
	public class MountSpallInfoChangeNotify : Protocol
	{
		public int splitType;
		public List<SpallInfo> spallList = new List<SpallInfo> ();
		public MountSpallInfoChangeNotify ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2617;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);

			switch (Opt()) {
			case 0:
				{ // succeed
					spallList.Clear ();
					// The count arrives as a short before the entries. For example, 3 is followed
					// by three SpallInfo records of two ints each.
					splitType = _ss.readShort ();
					for (byte i = 0; i < splitType; i++) {
						SpallInfo spall = new SpallInfo ();
						spall.parserBytes (_ss);
						spallList.Add (spall);
					}

					break;
				}
			case 1:
				{ // error message
					// The error case reads nothing, because this message has no messageTip field.
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}



	/// <summary>
	/// Serializes as two ints, id then count, so toBytes and parserBytes are inverses of each
	/// other.
	/// </summary>
	[Serializable]
	public class SpallInfo : Parserable
	{

		public int splitId;//碎片类型ID

		public int splitNum;//碎片数量

		public SpallInfo ()
		{
		}

		public override void toBytes (FieldStream stream)
		{
			stream.writeInt (splitId);
			stream.writeInt (splitNum);
		}

		public override void parserBytes (FieldStream stream)
		{
			splitId = stream.readInt ();
			splitNum = stream.readInt ();
		}
	}

	/// <summary>
	/// Same wire layout and handling as MountSpallInfoChangeNotify, under a different message id.
	/// </summary>
	[Serializable]
	public class MountSpallInfoNotify : Protocol
	{
		public int splitType;
		public List<SpallInfo> spallList = new List<SpallInfo> ();

		public MountSpallInfoNotify ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2615;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);

			switch (Opt()) {
			case 0:
				{ // succeed
                     spallList.Clear ();
                     splitType = _ss.readShort ();

                    for (byte i = 0; i < splitType; i++) {
                      SpallInfo spall = new SpallInfo ();
                       spall.parserBytes (_ss);
                       spallList.Add (spall);
                    }
                    break;
                }
                case 1:
                {
                    // error message
                    break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}

	[Serializable]
	public class MountUpgradeRequest : Protocol
	{
		public int mountId;

		public MountUpgradeRequest ()
		{

		}

		public override ushort MessageId ()
		{
			return 0x2604;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			_stream.writeInt (mountId);
			return _stream.toBytes ();

		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	[Serializable]
	public class MountUpgradeResponse : Protocol
	{
		public int mountId;
		public Int16 mountLv;
		public Message messageTip = new Message ();
		public MountUpgradeResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2605;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);
			switch (Opt()) {
			case 0:
				{ // succeed
					// mountLv arrives as a short between the id and the message.
					mountId = _ss.readInt ();
					mountLv = _ss.readShort ();

					messageTip.parserBytes (_ss);
					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}

	[Serializable]
	public class MountsListRequest : Protocol
	{


		public MountsListRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2600;
		}

		/// <summary>
		/// Sends an empty payload, so only the message id distinguishes this request.
		/// </summary>
		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();
			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int index)
		{
			return 0;
		}
	}

	/// <summary>
	/// One mount record inside MountsListResponse, read field by field from the shared stream.
	/// toBytes writes nothing.
	/// </summary>
	[Serializable]
	public class MountInfo : Parserable
	{
		public int mountId;
		public int mountLevel;
		public byte color;
		public byte star;
		public byte action;
		public byte isHave;
		public Int16 costNum;
		public byte skillNum;
		public Dictionary<int, Int16> skillMap = new Dictionary<int, short> ();
		public MountInfo ()
		{
			mountId = 0;
			mountLevel = 0;
			color = 0;
			star = 0;
			action = 0;
			isHave = 0;
			skillNum = 0;
		}

		public override void toBytes (FieldStream stream)
		{
		}

		public override void parserBytes (FieldStream stream)
		{
			mountId = stream.readInt ();
			// mountLevel is an int field but is read as a short. star comes before color in the
			// stream, the reverse of the field declaration order.
			mountLevel = stream.readShort ();
			star = stream.readByte ();
			color = stream.readByte ();
			action = stream.readByte ();
			isHave = stream.readByte ();
			costNum = stream.readShort ();
			//有数据塞入就，无则为0
			skillNum = stream.readByte ();

			// Clearing lets the same instance be parsed again. Within one record, a repeated skill
			// id makes Dictionary.Add throw.
			skillMap.Clear ();

			for (byte i = 0; i < skillNum; i++) {

				int _skillId = stream.readInt ();


				Int16 _skillLevel = stream.readShort ();

				skillMap.Add (_skillId, _skillLevel);
			}
		}
	}

	[Serializable]
	public class MountsListResponse : Protocol
	{

		public byte mMountNum;
		public List<Mount> mountLists = new List<Mount> ();
		public Message messageTip = new Message ();
		public MountsListResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 0x2601;
		}

		public override byte[] toBytes ()
		{
			FieldStream _stream = new FieldStream ();

			return _stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (null == bytes)
				return 0;
			FieldStream _ss = new FieldStream (bytes, 0);

			switch (Opt()) {
			case 0:
				{ // succeed
					// Replaces the list on each success. The count is one byte, so at most 255
					// mounts arrive per message.
					mountLists.Clear ();
					this.mMountNum = _ss.readByte ();

					for (byte i = 0; i < mMountNum; i++) {
						MountInfo mountInfo = new MountInfo ();
						mountInfo.parserBytes (_ss);
						// Each raw MountInfo is wrapped in a Mount object, which is what callers
						// receive in mountLists.
						Mount myMount = new Mount (mountInfo);
						mountLists.Add (myMount);
					}
					break;
				}
			case 1:
				{ // error message
					messageTip.parserBytes (_ss);
					break;
				}
			default:
				{
					break;
				}
			}

			return _ss.currentPos ();
		}
	}
}
