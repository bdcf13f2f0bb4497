/*
 * Sets up an editor-mode networked battle: LoadTemplate loads the scene data for sceneID and
 * copies its selected template list into Res, while Init returns no unit and the result and
 * setting hooks do nothing.
 */
using System;
using System.Collections.Generic;

public class BattleEditorPVP : BattleInit
{
    public BattleEditorPVP(int sceneID, int sceneGrade = 1)
        : base(sceneID, sceneGrade)
    {
        BattleAPI.Type = BattleType.Editor;
    }

    public override void LoadTemplate()
    {
        LoadSceneData = BattleTemplate.Templates.LoadScene(sceneID);
        Res = new List<string>(BattleTemplate.Templates.SelectTemplates(LoadSceneData));
    }

    public override CommonAI.Zone.UnitInfo Init()
    {
        return null;
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
    }

    public override void InitBySetting()
    {
    }
}
