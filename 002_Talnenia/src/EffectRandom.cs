/*
 * Adds a random offset per axis, drawn from that axis's min–max range, to the object's local
 * rotation once when it starts.
 */
using UnityEngine;

public class EffectRandom : MonoBehaviour
{
    public float Xmin;
    public float Xmax;
    public float Ymin;
    public float Ymax;
    public float Zmin;
    public float Zmax;


	// Use this for initialization
	void Start ()
    {
        float x = Random.Range(Xmin, Xmax);
        float y = Random.Range(Ymin, Ymax);
        float z = Random.Range(Zmin, Zmax);

        Vector3 Rotat = gameObject.transform.localEulerAngles;

        // With Ymin -15 and Ymax 15, a yaw of 90 ends between 75 and 105.
        Rotat.x += x;
        Rotat.y += y;
        Rotat.z += z;

        gameObject.transform.localEulerAngles = Rotat;
	}
	
}
