using UnityEngine;

public class CameraRayTracing : MonoBehaviour
{
    private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Integer halves of the pixel size aim the ray at the screen centre, or half a pixel off
        // it.
        Ray ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth / 2, cam.pixelHeight / 2, 0.0f));
        // Debug rays last one frame, so this redraws every Update.
        Debug.DrawRay(ray.origin, ray.direction * 10.0f, Color.yellow);
    }
}
