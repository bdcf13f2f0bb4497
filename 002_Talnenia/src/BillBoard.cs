/*
 * Turns this object every frame so its forward axis points at a camera: the one assigned, or else
 * the main camera.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    public Camera m_Camera;

    private Transform transCamera;

    // Use this for initialization
    void Start()
    {
        if (m_Camera == null)
        {
            m_Camera = Camera.main;
        }
        if (m_Camera != null)
        {
            transCamera = m_Camera.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If Start found no camera, the main camera is cached here, and turning begins on the next
        // frame.
        if (transCamera == null && Camera.main != null)
        {
            transCamera = Camera.main.transform;
            return;
        }

        if (transCamera != null)
        {
            transform.LookAt(transCamera);
        }
    }
}
