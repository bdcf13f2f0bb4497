/*
 * A single floating notification. Init records the start time on the unscaled real-time clock,
 * sets the text and makes the label fully transparent. Each Update then moves the element up
 * MOVE_SPEED local units per frame, sets its alpha from the elapsed time, and destroys the
 * GameObject once DESTROY_DELAY seconds have passed.
 */
using UnityEngine;

public class UINotifyElement : MonoBehaviour
{
    public UILabel label;

    public const float DESTROY_DELAY = 2.5f;
    public const float MOVE_SPEED = 5.0f;

    private float m_Timer;

    public void Init(string msg)
    {
        m_Timer = Time.realtimeSinceStartup;
        label.text = msg;
        Color label_color = label.color;
        label_color.a = 0.0f;
        label.color = label_color;
    }

    void Update()
    {
        // m_Timer stays 0 until Init runs, so an element that has not been set up neither moves
        // nor fades.
        if (m_Timer > 0.01f)
        {
            //move
            Vector3 posistion = gameObject.transform.localPosition;
            posistion.y += MOVE_SPEED;
            gameObject.transform.localPosition = posistion;

            //alpha
            Color label_color = label.color;
			// Alpha follows a curve over the element's life. Elapsed 0 gives 0.5 - 0.6*0.5 + 0.01
			// = 0.21, elapsed 1.25 gives the peak of 0.51, and elapsed 2.5 falls back to 0.21.
			label_color.a = 0.01f + Mathf.Abs(0.5f - 0.6f*Mathf.Abs((Time.realtimeSinceStartup - m_Timer - DESTROY_DELAY*0.5f) / DESTROY_DELAY)) ;
            label.color = label_color;

            if(Time.realtimeSinceStartup - m_Timer > DESTROY_DELAY)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
