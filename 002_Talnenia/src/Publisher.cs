/*
 * Exposes the last-awakened component through static instance and draws its IP, Port and ID as a
 * label 120 pixels above the screen bottom.
 */
using UnityEngine;

public sealed class Publisher : MonoBehaviour
{
    public string ID = "201307291150";
    public string IP;
    public string Port;

    public static Publisher instance;

	void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, Screen.height - 120, Screen.width, 40), "[地址:] " + this.IP + " [端口:] " + this.Port + "[版本号:] " +  this.ID);
    }
}
