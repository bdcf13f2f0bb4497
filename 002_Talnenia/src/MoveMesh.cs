/*
 * Snaps the object to the ground every frame with a downward raycast against groundLayers. A
 * second routine tilts its up axis toward the averaged ground normal. Both move the object to
 * layer 2, Unity's Ignore Raycast layer, while casting and restore the old layer afterwards.
 */
using UnityEngine;

/// <summary>
/// Agent Floating是为了让物体能够粘贴在地上，而且会按照地形做一些旋转
/// </summary>
public class MoveMesh : MonoBehaviour
{
    public LayerMask groundLayers; // 要碰撞的物件

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        AdjustHeight();
    }

    /// <summary>
    /// 调整高度
    /// </summary>
    private void AdjustHeight()
    {
        int oldLayer = gameObject.layer;         //暂存当前物件的Layer
        gameObject.layer = 2;                    //如果在Scene中的Raycast只想射Terrain时请先将Agent本身的Layer给暂时改成Ignore Layer
        Vector3 targetUpDir = transform.up;      //将本身的上方向保存起来
        float adjustDegree = Mathf.Clamp01(Time.deltaTime * 5f);          //Quaternion.Angle返回的是绝对值，角度介于0~180之间(如果没想通的话，可以想：无论左旋或右旋180都是翻转，即180)

        //上下移动的Code
        float targetHeight = 0;
        RaycastHit hit;
        //会以MonsterAgent的position为原点在往上5尺的地方往下射，射程10尺，射向为自已的下方向
        if (Physics.Raycast(transform.position + transform.up * 5f, transform.up * -1f, out hit, 10f, groundLayers.value))
        {
            // 直接调整到碰撞点的高度
            targetHeight = hit.point.y;
            // The ray starts 5 units above along up and reaches 10, so ground from 5 above to 5
            // below the object is found. Only y changes, and with no hit the position stays.
            Vector3 pos = transform.position;
            pos.y = targetHeight;
            transform.position = pos;
        }

        gameObject.layer = oldLayer;
    }

    private void AdjustToGravity()
    {
        int oldLayer = gameObject.layer;         //暂存当前物件的Layer
        gameObject.layer = 2;                    //如果在Scene中的Raycast只想射Terrain时请先将Agent本身的Layer给暂时改成Ignore Layer
        Vector3 targetUpDir = transform.up;      //将本身的上方向保存起来
        float adjustDegree = Mathf.Clamp01(Time.deltaTime * 5f);          //Quaternion.Angle返回的是绝对值，角度介于0~180之间(如果没想通的话，可以想：无论左旋或右旋180都是翻转，即180)

        RaycastHit hit;
        Vector3 raycastNormal = Vector3.zero;
        // Eight rays start one unit up, on a ring of radius 0.5 at 45 degree steps around up, each
        // reaching 3 units downward; missed rays add nothing.
        for (int i = 0; i < 8; i++)
        {
            Vector3 raycastStartCenter = transform.position + transform.up + Quaternion.AngleAxis(360 * i / 8f, transform.up) * (transform.right * 0.5f);
            Debug.DrawLine(raycastStartCenter, transform.up * -2f, Color.yellow);
            if (Physics.Raycast(raycastStartCenter, transform.up * -2f, out hit, 3f, groundLayers.value))
            {
                raycastNormal += hit.normal;
            }
        }
        raycastNormal = (targetUpDir + raycastNormal).normalized;                    //会以八个方向的Normal做平均
        // adjustDegree is deltaTime times 5 clamped to 1, so at 0.02 seconds per frame a tenth of
        // the normal is blended in and the tilt eases over several frames.
        Vector3 targetDir = (targetUpDir + raycastNormal * adjustDegree).normalized; //逐渐的调整到目标方向
        float slerpDegree = Vector3.Angle(targetUpDir, targetDir);					//计算两向量间旋转的度数是多少，这可以是用来判定是否需要继续Floating还是停止
        if (slerpDegree > .01)														//如果小于某个临界值(0.01)，可以不用再调整直接结束
        {
            Vector3 axis = Vector3.Cross(targetUpDir, targetDir).normalized;		//计算出垂直与两向量平面的向量，做为旋转轴
            Quaternion rotation = Quaternion.AngleAxis(slerpDegree, axis);			//将两向量间旋转的度数让四元数在绕上面算出来的轴进行旋转
            transform.rotation = rotation * transform.rotation;						//最后把旋转的结果乘回自已身上
        }

        gameObject.layer = oldLayer;
    }
}
