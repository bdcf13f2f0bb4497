/*
 * Plays story effects and sounds through FieldManager.
 */
using CommonAI.Zone;
using UnityEngine;

public class BattleStoryEffect
{
    private FieldManager mFieldMgr;

    public BattleStoryEffect(FieldManager mgr)
    {
        mFieldMgr = mgr;
    }

    public void Clear()
    {
        mFieldMgr = null;
    }

    public void PlayEffect(string name, float x, float y, float d)
    {
        Vector3 pos = mFieldMgr.GetU3DPosByUnitCell(x, y);
        LaunchEffect le = new LaunchEffect();
        le.Name = name;
        // Converts radians to degrees plus 90. eulerAngles keeps the result in 0 to 360, so d = π
        // and d = −π both give 270.
        Vector3 direc = Quaternion.Euler(0, d * 180 / Mathf.PI + 90, 0).eulerAngles;
        mFieldMgr.PlayBuildDeadEffect(le, pos, direc);
    }

    public void PlaySound(string name)
    {
        mFieldMgr.PlaySound(name);
    }
}
