/*
 * Sets up an editor-mode PVE battle: the unit template for userId becomes a player-typed clone
 * that is handed to template selection and returned as the actor, while the result, setting and
 * weapon hooks do nothing.
 */
using System;
using CommonAI.Zone;

public class BattleEditorPVE : BattleInit
{
    UnitInfo actor;
    public BattleEditorPVE(int sceneID, int sceneGrade = 1)
        : base(sceneID, sceneGrade)
    {
        BattleAPI.Type = BattleType.Editor;
    }

    public override UnitInfo Init()
    {
        UnitInfo unit = BattleTemplate.Templates.Templates.getUnit(this.userId);
        if (unit != null)
        {
            unit = unit.Clone() as UnitInfo;
            unit.UType = UnitInfo.UnitType.PLAYER;
        }
        // Runs even when no unit template exists, and then receives null.
        BattleTemplate.Templates.SelectTemplates(unit);
        actor = unit;
        return unit;
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
    }

    public override void InitBySetting()
    {
    }

    public override string InitWeapon()
    {
        return string.Empty;
    }
}
