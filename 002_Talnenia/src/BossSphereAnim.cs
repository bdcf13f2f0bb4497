/*
 * Plays two child effects and the object's default animation clip together. Start collects
 * LoginUnitEffect components from this object and its children. PlayBossSphereAnim then plays
 * entries 0 and 1, so it needs Start to have run and at least two such components.
 */
using UnityEngine;
[RequireComponent(typeof(Animation))]
public class BossSphereAnim : MonoBehaviour
{
    LoginUnitEffect[] mShuiJingQiuEffect;

    void Start()
    {
        mShuiJingQiuEffect = gameObject.GetComponentsInChildren<LoginUnitEffect>();
    }

    public void PlayBossSphereAnim()
    {
        PlayShuiJingQiu();
        PlayShuiJingQiu_PoSui();
        PlaySphere();

    }

    private void PlayShuiJingQiu()
    {
        mShuiJingQiuEffect[0].Play();
    }

    private void PlayShuiJingQiu_PoSui()
    {
        mShuiJingQiuEffect[1].Play();
    }

    private void PlaySphere()
    {
        Animation anim = gameObject.GetComponent<Animation>();
        if (anim == null)
            return;
        // Stopping first makes a repeated call restart the clip from its beginning.
        if (anim.isPlaying)
            anim.Stop();

        anim.Play();
    }
    private void OnDestory()
    {
        if (mShuiJingQiuEffect != null)
        {
            for (int i = 0; i < mShuiJingQiuEffect.Length; i++)
            {
                mShuiJingQiuEffect[i] = null;
            }
        }

        mShuiJingQiuEffect = null;

    }
}
