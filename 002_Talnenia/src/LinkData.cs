/*
 * Groups three lists of rich strings, item strings and weapon flags; the constructor creates all
 * three empty, so callers can add to them without null checks.
 */
using System.Collections.Generic;

 public class LinkData
    {
        #region Public Method
        public LinkData()
        {
            m_AbsList = new List<CommonUI.Display.Text.AttributedString>();
            m_ItemString = new List<string>();
            m_IsWeaponList = new List<bool>();
        }
        #endregion
        #region Public Member

        public List<CommonUI.Display.Text.AttributedString> m_AbsList;
        public List<string> m_ItemString;
        public List<bool> m_IsWeaponList;
        #endregion

    }
