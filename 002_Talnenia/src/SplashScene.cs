/*
 * On start, keeps its game object across scene loads and loads the "Logo" scene.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour {

	void Start ()
	{
	    Object.DontDestroyOnLoad(gameObject);
        Application.LoadLevel("Logo");
	}

    void Update()
    {


    }
}
