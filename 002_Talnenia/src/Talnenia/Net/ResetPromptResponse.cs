/*
 * Reset prompt reply whose layout depends on Success: a prompt string when it succeeds, or a short
 * messageCode plus its text when it fails. toBytes follows the same branch.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 重置挑战次数提示
     */
    [Serializable]
    public class ResetPromptResponse : Talnenia.Net.Protocol
    {
        public string prompt;

        public short messageCode;

        public string message;

        public ResetPromptResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)0;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            // Success must be set before serializing, because it picks which field is written.
            if(Success)
            {
                fs.writeString(prompt);
            }
            else
            {
                fs.writeShort(messageCode);
            }
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            if(Success)
            {
                prompt = fs.readString();
            }
            else
            {
                // On failure, prompt is left unset and message is derived from the code.
                messageCode  = fs.readShort();
                message = HerosComAny.ComCode(messageCode);
            }
          	return fs.currentPos();
        }
    }
}
