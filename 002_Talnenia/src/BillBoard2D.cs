/*
 * Gives this object the rotation of a helper that sits ten units in front of the camera's screen
 * centre and is turned to face the camera. Its forward axis then points back along the camera's
 * view direction, whatever the object's own position.
 */
using UnityEngine;

public class BillBoard2D : MonoBehaviour
{
    public Camera m_Camera;

    // Use this for initialization
    void Start()
    {
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }
    }

    /// <summary>
    /// One helper object is shared by every BillBoard2D and created by the first one that needs it;
    /// each instance moves it again every frame.
    /// </summary>
    static GameObject obj = null;

    // Update is called once per frame
    void Update()
    {
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
            return;
        }
        else
        {
            if (obj == null)
                obj = new GameObject("BillBoard2D");
            if (m_Camera != null)
            {
                Ray ray = m_Camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            	obj.transform.position = ray.origin + ray.direction * 10; 	 
            	obj.transform.LookAt(m_Camera.transform.position, Vector3.up);
            	gameObject.transform.rotation = obj.transform.rotation; 
            }
        }
    }
}
