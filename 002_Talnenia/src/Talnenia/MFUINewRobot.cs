/*
 * Draws FB path markers and plays a reveal animation along them. MFUIFBPathList reads the FB list
 * response from the FB system and creates one MFUIFBPathElement per small item. Each element
 * clones a template canvas for every "x,y" point in that item's pathPoints and shows one of two
 * images according to the item's state. When the response asks for animation, the chosen element
 * switches its markers to the second image and scales them in one after another. The chain
 * continues through the action callback until the markers run out, and then the finish callback
 * fires once.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Action;
using Talnenia;
namespace Talnenia
{
    /// <summary>
    /// Holds one item's markers and its step-by-step reveal position.
    /// </summary>
    public class MFUIFBPathElement 
    {
        private CommonUI.Editor.UI.UECanvas m_FBPathElementTemplate;
        private List<CommonUI.Editor.UI.UECanvas> m_FBPathList = new List<CommonUI.Editor.UI.UECanvas>();
        private Talnenia.Net.FBSmallItemInfo m_FBSmallItemInfo;
        private short m_ID;
        /// <summary>
        /// Index of the next marker to animate; each finished scale action advances it.
        /// </summary>
        private byte m_ActionIndex;

        /// <summary>
        /// Invoked once when the reveal passes the last marker, then cleared so it cannot fire a
        /// second time.
        /// </summary>
        private PathElementActionFinishHandler m_ActionFinishCallBack;
        public MFUIFBPathElement()
	    {
	    }

        /// <summary>
        /// m_ActionIndex is reset after the markers are built, so calling Init again restarts the
        /// reveal from the first marker.
        /// </summary>
        public void Init(CommonUI.Editor.UI.UECanvas canParent, CommonUI.Editor.UI.UECanvas canTemplate,Talnenia.Net.FBSmallItemInfo item,short id)
        {
            m_FBPathElementTemplate = canTemplate;
            m_FBSmallItemInfo = item;
            m_ID = id;
            InitItemPath(canParent,item,id);
            m_ActionIndex = 0;
        }

        private void InitItemPath(CommonUI.Editor.UI.UECanvas canParent, Talnenia.Net.FBSmallItemInfo item, short index)
        {
            if (item.pathPoints == string.Empty || item.pathPoints == string.Empty)
                return;

            // Points are separated by ';' with empty segments dropped, and each one must be
            // exactly "x,y" or it is skipped; e.g. "10,20;;30,40;5" yields markers at (10,20) and
            // (30,40). Convert.ToSingle uses the current culture and throws on a non-numeric part.
            string[] Temp = item.pathPoints.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            short i = 0;
            foreach (string str in Temp)
            {
                string[] temp2 = str.Split(',');
                if (temp2.Length != 2)
                    continue;
                float TempX = System.Convert.ToSingle(temp2[0]);
                float TempY = System.Convert.ToSingle(temp2[1]);

                CommonUI.Editor.UI.UECanvas Temp3 = m_FBPathElementTemplate.Clone() as CommonUI.Editor.UI.UECanvas;
                Temp3.Visible = true;
                CommonUI.Editor.UI.UEImageBox Temp4 = Temp3.GetUI("lujing1") as CommonUI.Editor.UI.UEImageBox;
                CommonUI.Editor.UI.UEImageBox Temp5 = Temp3.GetUI("lujing2") as CommonUI.Editor.UI.UEImageBox;
                Temp4.Visible = false;
                Temp5.Visible = false;

                // State 2 shows lujing2; every other state shows lujing1.
                if(item.state == 2)
                {
                    Temp5.Visible = true;
                }
                else
                {
                    Temp4.Visible = true;
                }

                // The name joins the element index and the point index, e.g. element 3, point 0
                // gives template30.
                Temp3.Name = string.Format("template{0}{1}",index,i);
                canParent.AddChild(Temp3);

                Temp3.X = TempX;
                Temp3.Y = TempY;
                m_FBPathList.Add(Temp3);
                i++;
            }
        }

        /// <summary>
        /// Switches every marker to lujing2, so the reveal, which flips each one back to lujing1,
        /// starts from a visible state.
        /// </summary>
        public void SetPathListDisable()
        {
            foreach(CommonUI.Editor.UI.UECanvas Temp in m_FBPathList)
            {
                CommonUI.Editor.UI.UEImageBox Temp1 = Temp.GetUI("lujing1") as CommonUI.Editor.UI.UEImageBox;
                CommonUI.Editor.UI.UEImageBox Temp2 = Temp.GetUI("lujing2") as CommonUI.Editor.UI.UEImageBox;
                Temp1.Visible = false;
                Temp2.Visible = true;
            }
        }

        /// <summary>
        /// Plays the marker at m_ActionIndex, or fires and clears the finish callback once the
        /// index reaches the count or there are no markers. Each finished scale action calls back
        /// here through PathElementActionFinish, so a single call drives the whole chain: three
        /// markers give three animations and then one callback.
        /// </summary>
        public void PlayPathListAnction()
        {
            if(m_FBPathList.Count <= 0 || m_FBPathList.Count <= m_ActionIndex)
            {
                if (m_ActionFinishCallBack != null)
                {
                    m_ActionFinishCallBack();
                    m_ActionFinishCallBack = null;
                }
                return;
            }

            CommonUI.Editor.UI.UECanvas item = m_FBPathList[m_ActionIndex];
            ItemShow(item);
        }

        /// <summary>
        /// Removes the markers from their parent and nulls the list, so this element cannot be used
        /// again afterwards.
        /// </summary>
        public void UnInit()
        {
            foreach (CommonUI.Editor.UI.UECanvas Temp in m_FBPathList)
            {
                Temp.RemoveFromParent(true);
            }
            m_FBPathList.Clear();
            m_FBPathList = null;
        }

        public void SetActionFinishCallBack(PathElementActionFinishHandler actionFinishCallBack)
        {
            m_ActionFinishCallBack = actionFinishCallBack;
        }

        private void ItemShow(CommonUI.Editor.UI.UECanvas canItem)
		{
			if(canItem == null)
				return;
			
			CommonUI.Editor.UI.UEImageBox icon0 = canItem.GetUI("lujing1") as CommonUI.Editor.UI.UEImageBox;
            CommonUI.Editor.UI.UEImageBox icon1 = canItem.GetUI("lujing2") as CommonUI.Editor.UI.UEImageBox;

            icon0.Visible = true;
            icon1.Visible = false;

			// Starts at 10% scale and bounces out to full size over 0.2 seconds; on completion the
			// next marker is played.
			canItem.ScaleX = canItem.ScaleY = 0.1f;
			ScaleAction ScaleAction = new ScaleAction();
			ScaleAction.ScaleX = 1.0f;
			ScaleAction.ScaleY = 1.0f;
			ScaleAction.Duration = 0.2f;
			ScaleAction.ActionFinishCallBack = PathElementActionFinish;
			ScaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.BOUNCE_EaseOut;
			canItem.AddAction(ScaleAction);
	
		}
		
		private void PathElementActionFinish(IActionCompment sender)
		{
            m_ActionIndex ++;
            PlayPathListAnction();
		}
    }

    /// <summary>
    /// Builds one MFUIFBPathElement per item in the FB list response and animates at most one of
    /// them.
    /// </summary>
    public class MFUIFBPathList
    {
        private const float PAGESIZE = 20.0f;
        private CommonUI.Editor.UI.UECanvas m_FBPathElementTemplate;
        private CommonUI.Editor.UI.UECanvas m_CanParent;
        private float m_width;
        private List<MFUIFBPathElement> m_MFUIFBPathElementList = new List<MFUIFBPathElement>();

        private PathElementActionFinishHandler m_ActionFinishCallBack;

        public MFUIFBPathList()
        {
        }

        /// <summary>
        /// Hides the template straight away; the optional callback is passed only to the element
        /// that gets animated.
        /// </summary>
        public void Init(CommonUI.Editor.UI.UECanvas template, CommonUI.Editor.UI.UECanvas canParent, PathElementActionFinishHandler ActionFinishCallBack = null)
        {
            m_FBPathElementTemplate = template;
            m_FBPathElementTemplate.Visible = false;
            m_CanParent = canParent;

            m_ActionFinishCallBack = ActionFinishCallBack;
        }

        public void InitResult()
        {
            if (m_FBPathElementTemplate == null)
                return;
            // The template is shown while it is being cloned and hidden again at the end of this
            // method.
            m_FBPathElementTemplate.Visible = true;
            Talnenia.Net.FBSmallListInfo Temp = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbsmalllistinfo;
            byte showAnimal = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.showAnimal;
            // Each element's position in the list becomes the index used in its marker names.
            short i = 0;
            foreach (Talnenia.Net.FBSmallItemInfo item in Temp.fbsmallItemlist)
            {
                MFUIFBPathElement TempPathElement = new MFUIFBPathElement();
                TempPathElement.Init(m_CanParent, m_FBPathElementTemplate, item, i);
                m_MFUIFBPathElementList.Add(TempPathElement);
                i++;
            }

            //判断当前副本进度
            short CurrentFBindex = -1;
            Talnenia.Net.FBSmallItemInfo CurrentInfo = null;
            // Counts the entries before the first one with state 2; e.g. states 1,1,2,0 give
            // CurrentFBindex 1 and the second entry as CurrentInfo. If the first entry has state
            // 2, the index stays -1 and nothing is animated.
            foreach(Talnenia.Net.FBSmallItemInfo item in Temp.fbsmallItemlist)
            {
                if (item.state == 2)
                    break;
                CurrentInfo = item;
                CurrentFBindex++;
            }
            

            // Animates only when showAnimal is 1 and the chosen entry's state is 1; the index
            // matches the element list because both loops walk the same list in order.
            if (showAnimal == 1 && CurrentFBindex >= 0)
            {
                MFUIFBPathElement TempPathElement = m_MFUIFBPathElementList[CurrentFBindex];
                if (CurrentInfo.state == 1)
                {
                    TempPathElement.SetPathListDisable();
                    TempPathElement.SetActionFinishCallBack(m_ActionFinishCallBack);
                    TempPathElement.PlayPathListAnction();
                }
                
            }
            m_FBPathElementTemplate.Visible = false;
        }

        /// <summary>
        /// Returns early if Init was never called; otherwise it unbinds every element and drops the
        /// callback, so the next InitResult starts from an empty list.
        /// </summary>
        public void UnInit()
        {
            if (m_FBPathElementTemplate == null)
                return;
            m_FBPathElementTemplate.Visible = false;
            for (int i = 0; i < m_MFUIFBPathElementList.Count; i++)
            {
                m_MFUIFBPathElementList[i].UnInit();
            }

            m_MFUIFBPathElementList.Clear();

            m_ActionFinishCallBack = null;
        }
    }
}
