using System;

#region ItemElement
namespace Talnenia.Net
{
	/// <summary>
	/// Base for item entries; each instance starts with its own empty ItemProp.
	/// </summary>
	[Serializable]
    public abstract class ItemElement : Parserable
    {
        public ItemProp itemProp = new ItemProp();
        protected ItemElement()
        {
        }
    }//end of ItemElement
}//end of package
#endregion
