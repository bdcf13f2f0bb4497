/*
 * Keeps a fixed ring of EFFECTCOUNT copies of one effect: the given instance fills slot 0 and
 * ObjectPool spawns the rest. Clear recycles every slot and drops the array.
 */
using UnityEngine;
using CommonLang;
using CommonAI;

public class EffectPool
{
	public string EffectName { get; private set; }
    // 池子中相同Effect的个数
    public static int EFFECTCOUNT = 1;

    private UnitEffectMono[] mEffects;          // 拿到一定数量的动作Effect，节省资源
    private int mEffectIndex = 0;

    public EffectPool(string name, UnitEffectMono effect)
    {
        EffectName = name;
        mEffectIndex = 0;

        // The size is read at construction, so EFFECTCOUNT must be at least 1, and later changes
        // affect only pools built afterwards.
        mEffects = new UnitEffectMono[EFFECTCOUNT];
        mEffects[0] = effect;
                
        for (int i = 1; i < mEffects.Length; i++)
        {
            mEffects[i] = ObjectPool.Spawn<UnitEffectMono>(effect);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < mEffects.Length; i++)
        {
            ObjectPool.Recycle(mEffects[i]);
        }

        mEffects = null;
    }

    public GameObject GetEffect()
    {
        // Next slot after mEffectIndex, wrapping to 0: with EFFECTCOUNT 3, index 2 gives 0.
        int i = mEffectIndex + 1;
        if (i > EFFECTCOUNT - 1)
        {
            i = 0;
        }

        if (mEffects != null && mEffects[i] != null)
        {
        }

        return null;
    }
}
