/*
 * Counts frames per Update and, once more than one real-time second has elapsed, stores the count
 * in static fps; F1 toggles the label drawn in OnGUI.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour 
{ 
    private int frame;
    private double frameStartTime; 
    public static float fps;

    private bool bShow = false;

    void Start()
    {
        frameStartTime = Time.realtimeSinceStartup;

        bShow = true;
    }

    void Update() 
    { 
        frame++; 
        // Real time ignores Time.timeScale; fps is a raw frame count over a window just above one
        // second.
        if (Time.realtimeSinceStartup - frameStartTime > 1) 
        { 
            fps = frame; 
            frame = 0; 
            frameStartTime = Time.realtimeSinceStartup; 
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            if (bShow == true)
            {
                bShow = false;
            }
            else
            {
                bShow = true;
            }
        }
    }

    void OnGUI()
    {
        if (bShow == true)
        {
            GUI.Label(new Rect(0, Screen.height - 20, 200, 20), "FPS : " + fps.ToString("f2"));
        }

    }
}
