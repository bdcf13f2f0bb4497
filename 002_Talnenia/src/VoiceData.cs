 //加载语聊资源是传递的参数
    public class VoiceData
    {
        //界面
        public MFUIRichElement element;
        //图片名字
        public string filename = string.Empty;
        //是否有改变
        private bool ischange = false;
        //图片状态
        private int state = 0;
        //其他界面对应该对象下标 （供其他界面差对应元素）
        public int index = -1;
        public ChatRecord chat;
        /// <summary>
        /// The constructor marks the object as changed, so new data counts as a change until
        /// Ischange is cleared.
        /// </summary>
        public VoiceData(string filename, int state, ChatRecord chat, MFUIRichElement element, int index)
        {
            this.chat = chat;
            this.filename = filename;
            this.state = state;
            this.element = element;
            this.index = index;
            ischange = true;
        }

        public bool Ischange
        {
            get
            {
                return ischange;
            }
            set
            {
                this.ischange = value;
            }
        }

        /// <summary>
        /// Setting State always flags a change, even when the value is the same; Ischange is
        /// cleared only through its own setter.
        /// </summary>
        public int State
        {
            get
            {
                return state;
            }
            set
            {
                this.ischange = true;
                this.state = value;
            }
        }
    }
