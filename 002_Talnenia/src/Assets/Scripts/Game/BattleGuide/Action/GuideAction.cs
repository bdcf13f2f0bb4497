/*
 * Base class for guide story actions; it carries the list of tutorial entries that subclasses fill
 * and that Dispose releases.
 */
using CommonUI.UI;
using System.Collections.Generic;
using UnityEngine;
using CommonUI;
using CommonUI.Editor.UI;

namespace Assets.Scripts.Game.BattleGuide.Action
{
	/// <summary>
	/// 指引动作
	/// </summary>
	public class GuideAction:StoryAction
	{
		public List<UETutoialSystem.TutoialData> tutoialData;
		public GuideAction()
		{
		}
		
		/// <summary>
		/// Disposes each entry, then clears the list, so a second call finds null and does nothing.
		/// </summary>
		public virtual void Dispose()
		{
            if (tutoialData != null)
            {
                for (int i = 0; i < tutoialData.Count; i++)
                {
                    tutoialData[i].Dispose();
                    tutoialData[i] = null;
                }
                tutoialData = null;
            }
		}
	}
}
