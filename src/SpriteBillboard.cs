using UnityEngine;

public class SpriteBillboard : MonoBehaviour
{

    public Camera targetCamera;

    // Use this for initialization
    void Start()
    {
        // Camera.main is null without a MainCamera-tagged camera; Update then does nothing.
        targetCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (targetCamera != null && this.enabled)
        {
            Vector3 targetPosition = targetCamera.transform.position;
            // Unlike FollowCamera, this turns fully toward the camera, including tilt.
            transform.LookAt(targetPosition);
        }
    }
}
