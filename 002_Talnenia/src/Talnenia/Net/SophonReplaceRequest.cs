/*
 * Builds the sophon replace request. isEquip goes through SetOpt rather than the body, which holds
 * backpackIndex as a short followed by the type byte. parseBytes reads nothing back and returns
 * the stream position.
 */
namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonReplaceRequest : Protocol
    {
        public short backpackIndex;//索引
        public byte type;//属性的类型 3,4,5,6

        public byte isEquip;//是否装备处获取
        public SophonReplaceRequest()
        {
        }

        public override ushort MessageId() { return 0; }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            SetOpt(isEquip);
            fs.writeShort(backpackIndex);
            fs.writeByte(type);
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);
            return fs.currentPos();
        }
    }
}
