/*
 * Eases a camera toward the character's position plus initOffsetToPlayer each frame with
 * SmoothDamp, cameraSmoothing being roughly the seconds it takes to catch up. Init must run first;
 * it snaps the camera onto the character, so the camera then glides out to the offset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform mainCameraTransform;
    private Vector3 cameraVelocity = Vector3.zero;

    public Transform character;

    public Vector3 initOffsetToPlayer = new Vector3(10.0f, 15.0f, -10.0f);

    public float cameraSmoothing = 0.1f;
    public float cameraPreview = 2.0f;

    public void Init(Transform t, GameObject cam)
    {
        character = t;
        Vector3 charactorPos = t.position;
        mainCameraTransform = cam.transform;
        mainCameraTransform.position = charactorPos;
    }

    private void Update()
    {
        if (character == null)
        {
            return;
        }

        Vector3 preVec = character.position + initOffsetToPlayer + (Vector3.zero) * cameraPreview;
        mainCameraTransform.position = Vector3.SmoothDamp(mainCameraTransform.position, preVec, ref cameraVelocity, cameraSmoothing);
    }
}
