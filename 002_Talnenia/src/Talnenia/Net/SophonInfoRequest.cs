/*
 * Builds the sophon info request. toBytes passes isEquip to SetOpt instead of writing it, then
 * writes backpackIndex as a short, so the body holds only the index. parseBytes reads nothing and
 * returns the stream position.
 */
namespace Talnenia.Net
{
    [System.Serializable]
    public class SophonInfoRequest : Protocol
    {
        public short backpackIndex;//索引
        public byte isEquip;//是否装备处获取
        public SophonInfoRequest()
        {
        }

        
        public override ushort MessageId() { return 0; }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            SetOpt(isEquip);
            fs.writeShort(backpackIndex);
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
