/*
 * Plays a unit's death and, once told to, fades its model out and destroys it. Init finds the
 * model's first skinned mesh and its material. doDead starts the timer and must come before
 * setDestory, since it clears isDestory. After the wait, Update does nothing until setDestory
 * switches the material to a transparent shader. It then fades alpha over one second and calls
 * DoDestory.
 */
using UnityEngine;

public class UnitDead : MonoBehaviour
{
    private Color c;
    private bool isColor;
    private Shader OldS;

    private UnitCell unit;
    private bool start;
    private float timeCount;
    private float timeWait;
    private float alphaTime = 1.0f;
    private bool isDestory;

    private GameObject mGo;
    private SkinnedMeshRenderer mSmr;
    private Material mMa;
    
    private void Start()
    {
    }

    private void Update()
    {
        if (start)
        {
            timeCount += Time.deltaTime;
            if (timeCount < timeWait)
            {
                return;
            }

            if (isDestory)
            {
                if (isColor)
                {
                    // alphaTime starts at 1, so the fade lasts one second: at 0.02 seconds per
                    // frame, about 50 frames.
                    alphaTime -= Time.deltaTime;
                    if (alphaTime > 0 &&  mGo != null)
                    {
                        c.a = alphaTime;
                        if (mMa != null)
                        {
                            mMa.SetColor("_clrBase", c);
                        }
                    }
                    else
                    {
                        DoDestory();
                    }
                }
                else
                {
                    // Without the transparent shader or a material, the object is destroyed right
                    // after the wait, with no fade.
                    DoDestory();
                }
            }
        }
    }

    public void Init(GameObject go)
    {
        mGo = go;
        if (mGo != null)
        {
            ABLoadGoMono mono = mGo.GetComponent<ABLoadGoMono>();
            if(mono != null)
            {
                if (mono.mSkinnedMeshRenderers != null && mono.mSkinnedMeshRenderers.Length > 0)
                {
                    mSmr = mono.mSkinnedMeshRenderers[0];
                }
            }

            if (mSmr)
            {
                mMa = mSmr.renderer.material;
                OldS = mMa.shader;
                // A material left transparent is switched to the opaque shader, and that shader
                // becomes the one restored on destroy.
                if(OldS.name == "iPhone/SimpleTransparent")
                {
                    OldS = Shader.Find("iPhone/SimpleColor");
                    if (OldS != null)
                    {
                        mMa.shader = OldS;
                    }
                }
            }
        }
    }

    public void doDead(UnitCell unit,float wait)
    {
        this.unit = unit;
        start = true;
        alphaTime = 1f;
        timeCount = 0f;
        timeWait = wait;
        isDestory = false;
        unit.doDeadEffect();
    }

    public void setDestory()
    {
        isDestory = true;

        Shader s = Shader.Find("iPhone/SimpleTransparent");
        if (s != null && mGo != null && mMa != null)
        {
            OldS = mMa.shader;
            mMa.shader = s;
            c = mMa.GetColor("_clrBase");
            isColor = true;
        }        
    }

    private void DoDestory()
    {
        // Alpha and the saved shader are restored on the material before the model goes to
        // BattlePool.Destroy.
        c.a = 1f;
        if (mGo != null)
        {
            if (mMa != null)
            {
                mMa.SetColor("_clrBase", c);
                mMa.shader = OldS;
            }
            BattlePool.Destroy(mGo);
        }
        BattlePool.Destroy(gameObject);
    }
}
