/*
 * Keeps the camera's parent object at a fixed offset from a character, easing it there each frame
 * with SmoothDamp. Start caches the parent for Update. Init sets the offset, angle and starting
 * position, and UpdateOff lets callers move the rig and rebase the offset.
 */
using UnityEngine;

public class CameraLookMono : MonoBehaviour
{
    public Transform character;
    public Vector3 initOffsetToPlayer = new Vector3(10, 15, -10);
    private Vector3 cameraVelocity;
	private float cameraSmoothing = 0.1f;
    private float cameraPreview = 2f;

	ActorCamera ac;
	GameObject parent;

    void Start()
    {
		parent = gameObject.transform.parent.gameObject;
    }

	public void Init(Transform t,GameObject cam)
	{
		// A zero CAMERAPOS is treated as unset, so the field's default offset (10, 15, -10) stays.
		if(BattleAPI.CAMERAPOS != Vector3.zero )
		{
			gameObject.transform.parent.localPosition = BattleAPI.CAMERAPOS;
			initOffsetToPlayer = BattleAPI.CAMERAPOS; 
		}

		if(cam != null)
		{
			ac = cam.GetComponentInParent<ActorCamera>();
			if(ac != null && ac.GetAng(BattleAPI.CAMERALV) != Vector3.zero)
			{
				gameObject.transform.parent.transform.eulerAngles = ac.GetAng(BattleAPI.CAMERALV);
			}

		}


		character = t;
		gameObject.transform.parent.position = character.position + initOffsetToPlayer;
	}

	public void Uninit()
	{
		character = null;

	}

    void Update()
    {
        if (character == null)
        {
            return;
        }
        
		///偏移摄像机
		Vector3 desiredPosition = character.position + initOffsetToPlayer;
		// cameraVelocity carries over between frames; a smoothing time of 0.1 means the rig closes
		// most of the gap within about a tenth of a second.
		parent.transform.position =Vector3.SmoothDamp(parent.transform.position,desiredPosition,ref cameraVelocity,cameraSmoothing);
 

	}


	public void SetLv(byte lv)
	{
		initOffsetToPlayer = BattleAPI.CAMERAPOS;
	}

	public void UpdateOff(Vector3 pos,Vector3 Ang)
	{
		parent.transform.localPosition = pos;
		// Requires Init first, since character is read here.
		initOffsetToPlayer = pos - character.position;

		gameObject.transform.parent.localEulerAngles = Ang;
	}


}
