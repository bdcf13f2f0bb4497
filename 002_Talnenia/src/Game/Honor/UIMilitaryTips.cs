/*
 * Builds a tooltip panel from a GUI layout file, centres it on screen, and fills it with a
 * military rank's name and up to four formatted property lines. The constructor loads the layout,
 * adds it as a child, positions the node and caches the labels. setData then blanks all four
 * property labels before writing, so lines left over from an earlier rank with more properties do
 * not remain.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI.Display;

namespace Game.Honor
{
    public class UIMilitaryTips : DisplayNode
    {
        private UERoot mRoot;
        private UELabel[] prop;
        private UELabel name;
        public UIMilitaryTips()
            : base(string.Empty)
        {
            mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/rongyu/junxiantips.gui.xml") as UERoot;
            AddChild(mRoot);
            // The cast applies to the difference and the shift halves it, which centres the panel:
            // a 1280-wide screen and a 400-wide panel give X = 440. The same is done for Y.
            X = (int)(MFUISystem.UIStage.SCREEN_WIDTH - mRoot.Width) >> 1;
            Y = (int)(MFUISystem.UIStage.SCREEN_HEIGHT - mRoot.Height) >> 1;
            FindCompment();
        }

        private void FindCompment()
        {
            // The array size fixes how many property lines can appear. The four names must exist
            // in the layout file, because clearText and setData use each slot without a null
            // check.
            prop = new UELabel[4];
            prop[0] = mRoot.GetUI("junxian_xiaoguo1") as UELabel;
            prop[1] = mRoot.GetUI("junxian_xiaoguo2") as UELabel;
            prop[2] = mRoot.GetUI("junxian_xiaoguo3") as UELabel;
            prop[3] = mRoot.GetUI("junxian_xiaoguo4") as UELabel;
            name = mRoot.GetUI("junxian_name") as UELabel;
        }

        private void clearText()
        {
            for (int i = 0; i < prop.Length; i++)
            {
                prop[i].Text = string.Empty;
            }
        }

        public void setData(MilitaryRankEntity entity)
        {
            clearText();
            uint i = 0;
            string s;
            foreach (KeyValuePair<byte, int> item in entity.propList)
            {
                // Entries after the fourth are still iterated but nothing is written for them.
                if (i < prop.Length)
                {
                    // The text returned for the property key is used as the format pattern, and
                    // the value is passed as its first argument.
                    s = TextConstant.PropTypeToString(item.Key);
                    prop[i].Text = string.Format(s,item.Value);
                    i++;
                }
            }
            name.Text = entity.name;
        }

        public override void Dispose()
        {
            mRoot = null;
            name = null;
            if (prop != null)
            {
                for (int i = 0; i < prop.Length; i++)
                {
                    prop[i] = null;
                }
                prop = null;
            }
            base.Dispose();
        }

    }

}
