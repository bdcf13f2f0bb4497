/*
 * Owns a cutscene's ImitateUnit and ImitateSpell objects. Units are kept in a map keyed by the
 * story's id, so animation, skill and move commands reach their unit by that id and do nothing for
 * unknown ids. Each frame, Update advances the units and then the spells, unloading every spell
 * whose Update returns true. ClearUnit empties both collections and keeps the object usable. Clear
 * also drops the collections and the field manager.
 */
using UnityEngine;
using CommonLang;
using CommonAI.Zone;

public class BattleStoryUnit
{
    private FieldManager mFieldMgr;
    private HashMap<int, ImitateUnit> mUnits;

    private System.Collections.Generic.List<ImitateSpell> mSpells;
    private System.Collections.Generic.List<ImitateSpell> mSpellsRemove;

    public BattleStoryUnit(FieldManager mgr)
    {
        mFieldMgr = mgr;
        mUnits = new HashMap<int, ImitateUnit>();
        mSpells = new System.Collections.Generic.List<ImitateSpell>();
        mSpellsRemove = new System.Collections.Generic.List<ImitateSpell>();
    }

    public void Update()
    {
        UpdateUnit();
        UpdateSpell();
    }

    public void Clear()
    {
        mFieldMgr = null;
        foreach (ImitateUnit iu in mUnits.Values)
        {
            iu.UnitUnload();
        }
        mUnits.Clear();
        mUnits = null;
        foreach (ImitateSpell spell in mSpells)
        {
            spell.UnitUnload();
        }
        mSpells.Clear();
        mSpells = null;
    }

    public void AddUnit(int unitId, float x, float y, float d, int id, BattleStory.ActionFinished bsaf)
    {
        ImitateUnit iu = new ImitateUnit(mFieldMgr, this, id, bsaf);
        iu.UnitLoad(unitId, x, y, d);
        mUnits.Put(id, iu);
    }

    public void DeleteUnit(int id)
    {
        ImitateUnit iu;
        if (mUnits.TryGetValue(id, out iu))
        {
            iu.UnitUnload();
        }
        mUnits.RemoveByKey(id);
    }

    public void UpdateUnit()
    {
        foreach (ImitateUnit iu in mUnits.Values)
        {
            iu.Update();
        }
    }

    public ImitateUnit getMonster(int id)
    {
        ImitateUnit iu = null;
        mUnits.TryGetValue(id, out iu);
        return iu;
    }

    public void PlayAnimation(int id, string name)
    {
        ImitateUnit iu;
        if (mUnits.TryGetValue(id, out iu))
        {
            iu.DoAction(name, WrapMode.Once);
        }
    }

    public void DoSkill(int id, int skill)
    {
        ImitateUnit iu;
        if (mUnits.TryGetValue(id, out iu))
        {
            iu.DoSkill(skill);
        }
    }

    public void MoveTo(int id, float x, float y, float time)
    {
        ImitateUnit iu;
        if (mUnits.TryGetValue(id, out iu))
        {
            iu.DoMove(x, y, time);
        }
    }

    public void AddSpell(LaunchSpell spell, Transform unit)
    {
        // A spell whose SpellID has no template is dropped. PInGaming spells get a zero direction,
        // Direct spells fan out from the unit's facing, and other position types add nothing.
        SpellTemplate spellT = BattleTemplate.Templates.Templates.getSpell(spell.SpellID);
        if (spellT != null)
        {
            switch (spell.PType)
            {
                case LaunchSpell.PosType.PInGaming:
                    mSpells.Add(new ImitateSpell(mFieldMgr, this, spell, spellT, unit, Vector3.zero));
                    break;
                case LaunchSpell.PosType.Direct:
                    int count = spell.Count;
                    float totalAngle = spell.Angle;
                    Vector3 direction = unit.forward;
                    // A count of 0 or less creates no spell.
                    if (count == 1)
                    {
                        mSpells.Add(new ImitateSpell(mFieldMgr, this, spell, spellT, unit, direction));
                    }
                    else if (count > 1)
                    {
                        // Spreads count spells evenly across Angle radians centred on the facing:
                        // count 3 with Angle π/2 gives a step of π/4 and turns of −45°, 0° and
                        // 45°.
                        float splitAngle = totalAngle / (count - 1);
                        for (int i = 0; i < count; i++)
                        {
                            float rAngle = (splitAngle * i - totalAngle / 2) * 180 / Mathf.PI;
                            // The unit is turned only to read its forward vector and is turned
                            // straight back, so its facing is unchanged.
                            unit.Rotate(0, rAngle, 0);
                            direction = unit.forward;
                            unit.Rotate(0, -rAngle, 0);
                            mSpells.Add(new ImitateSpell(mFieldMgr, this, spell, spellT, unit, direction));
                        }
                    }
                    break;
            }
        }
    }

    public void UpdateSpell()
    {
        foreach (ImitateSpell spell in mSpells)
        {
            if (spell.Update())
            {
                mSpellsRemove.Add(spell);
            }
        }
        // Finished spells are collected first and removed after the loop, because removing from
        // mSpells inside its foreach would throw.
        foreach (ImitateSpell spell in mSpellsRemove)
        {
            spell.UnitUnload();
            mSpells.Remove(spell);
        }
        mSpellsRemove.Clear();
    }

    public void ClearUnit()
    {
        foreach (ImitateUnit iu in mUnits.Values)
        {
            iu.UnitUnload();
        }
        mUnits.Clear();
        foreach (ImitateSpell spell in mSpells)
        {
            spell.UnitUnload();
        }
        mSpells.Clear();
    }
}
