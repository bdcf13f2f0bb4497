/*
 * Shows one randomly chosen background from mGoBgList and returns its name, which UIGameLoading
 * stores as mLoadingBgName.
 */
using UnityEngine;

/// <summary>
/// 加载过程中的背景图片
/// </summary>
public class UILoadingBg : MonoBehaviour
{
    /// <summary>
    /// 图片列表
    /// </summary>
    public UITexture[] mGoBgList;

    public void Start()
    {

    }
    private void OnDestory()
    {
        if (mGoBgList != null)
        {
            for (int i = 0; i < mGoBgList.Length; i++)
            {
                mGoBgList[i] = null;
            }
        }
        mGoBgList = null;
    }
    /// <summary>
    /// 随机显示一张图片
    /// </summary>
    /// <returns></returns>
    public string RandomShowBg()
    {
        // Random.Range with int arguments excludes the maximum, so num is a valid index; with 3
        // entries it is 0, 1 or 2.
        int num = Random.Range(0, mGoBgList.Length);
        for (int i = 0; i < mGoBgList.Length; i++)
        {
            if (num == i)
            {
                // Only the chosen texture stays enabled; all the others are disabled.
                mGoBgList[i].enabled = true;
            }
            else
            {
                mGoBgList[i].enabled = false;
            }
        }

        return mGoBgList[num].name;
    }
}
