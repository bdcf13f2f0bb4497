/*
 * Plain holder of an item code, pack count and date, with no serialization of its own.
 */
using System;

namespace Talnenia.Net
{
    public class PackItemData
    {
        public int code;
        public short packNum;
        public DateTime date;
    }
}
