/*
 * Switches between a loading camera and a CG camera, both found by name, by toggling which one is
 * active. It also keeps a snapshot of the CG camera's local position and rotation so the camera
 * can be restored later. FindComponent must run first, and FindCamCG must run before ReSetCamCGTf,
 * or the restore writes zero vectors.
 */
using UnityEngine;

public class CamController : MonoBehaviour {

    public GameObject mCamLoading;
    public GameObject mCamCG;

    Vector3 mtfCamCGPosition;
    Vector3 mtfCamCGEulerAngles;

    public void FindComponent()
    {
        mCamLoading = GameObject.Find("CamLoading");
        mCamCG = GameObject.Find("CamCG");
    }

    public void Clear()
    {
        mCamLoading = null;
        mCamCG = null;
    }

    public void FindCamCG()
    {
        OpenCamLoad();

        // The snapshot is taken after the CG camera is deactivated, and ReSetCamCGTf writes these
        // values back.
        mtfCamCGPosition = CloneVec(mCamCG.transform.localPosition);
        mtfCamCGEulerAngles = CloneVec(mCamCG.transform.localEulerAngles);
    }

    public void OpenCamLoad()
    {
        mCamLoading.SetActive(true);
        mCamCG.SetActive(false);
    }

    public LoginCamAnim GetLoginCamAnim()
    {
        LoginCamAnim loginCamAnim = null;
        loginCamAnim = mCamCG.GetComponent<LoginCamAnim>();

        return loginCamAnim;                
    }
    public void OpenCamCG()
    {
        mCamLoading.SetActive(false);
        mCamCG.SetActive(true);
    }

    public void OnDestroy()
    {
        Clear();
    }

    Vector3 CloneVec(Vector3 vec)
    {
        return new Vector3(vec.x, vec.y, vec.z);
    }


    public void ReSetCamCGTf()
    {
        mCamCG.transform.localPosition = CloneVec(mtfCamCGPosition);
        mCamCG.transform.localEulerAngles = CloneVec(mtfCamCGEulerAngles);
    }
}
