/*
 * Resolves a task row's language texts and splits its guide and target lists, once per instance.
 */
using UnityEngine;
using System;

public class TaskCsv : TaskCsvRaw
{
    public string taskNameLang;

    public string taskDescLang;

    public string taskTraceLang;

    public string[] taskTargetArray;

    public string[] taskGuideArray;

    bool canInit = true;
    public void init()
    {
        if (canInit)
        {
            taskNameLang = ItemManager.getInstance.getLanguageText(taskName);

            taskDescLang = ItemManager.getInstance.getLanguageText(taskDesc);

            // A trace id of 0 or below leaves taskTraceLang null.
            if (taskTrace > 0)
            {
                taskTraceLang = ItemManager.getInstance.getLanguageText(taskTrace);
            }

            // Null or empty guide and target text leave their arrays null, not empty.
            if (taskGuide != null && taskGuide.Length > 0)
            {
                taskGuideArray = taskGuide.Split(',');
            }

            if (taskTarget != null && taskTarget.Length > 0)
            {
                taskTargetArray = taskTarget.Split(',');
            }
        }
        canInit = false;
    }
}
