/*
 * One guidance target from a server message. It holds the target system as a byte, then a count
 * followed by that many string parameters, whose meaning depends on the target system. Only
 * parsing is implemented; toBytes writes nothing.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    public class GuideTarget : Parserable
    {
        /// <summary>
        /// 提示指引的目标系统 byte 使用宏定义
        /// </summary>
        public Byte guideTarget = 0;

        /// <summary>
        /// 目标系统数量要求
        /// </summary>
        public byte parmNum = 0;

        /// <summary>
        /// 各个系统的参数 transient String[] 例如：门ID，副本ID， 根据不同的系统需求读取
        /// </summary>
        public List<string> parmValueList = new List<string>();

        public GuideTarget() { }

        public override void parserBytes(FieldStream stream)
        {

            guideTarget = stream.readByte();

            parmNum = stream.readByte();

            // parmNum strings are appended in order, so parsing the same instance twice adds to
            // the earlier list.
            for (int i = 0; i < parmNum; i++)
            {
                string _ParmValue = stream.readString();

                parmValueList.Add(_ParmValue);
            }
        }

        public override void toBytes(FieldStream stream)
        {
        }
    }
}
