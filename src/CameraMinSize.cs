/*
 * Keeps the camera's view at least as wide as the reference aspect shows it: Start records the
 * starting orthographic size or field of view, and every LateUpdate enlarges it on narrower
 * screens, never below the start value.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraMinSize : MonoBehaviour{
    
	float cameraStartSize;
    public Vector2 referenceResolution = new Vector2(1280, 720);
    
    void Start(){
        Camera camera = GetComponent<Camera>();
		if(camera.orthographic) {
			cameraStartSize = camera.orthographicSize;
		} else {
			cameraStartSize = camera.fieldOfView;
		}
        
        MaintainSize();
    }
    
    void LateUpdate(){
        MaintainSize();
    }
    
    void MaintainSize(){
        Camera camera = GetComponent<Camera>();
		if(camera.orthographic) {
			float referenceOrthographicWidth = cameraStartSize * referenceResolution.x / referenceResolution.y;
			
			float requiredWidth = Mathf.Max(referenceOrthographicWidth, cameraStartSize * camera.aspect);
			// Example: start size 5 at 1280x720 gives width 8.89; at 4:3 (aspect 1.33) size
			// becomes 6.67, while wider screens keep 5.
			float requiredSize = requiredWidth / camera.aspect;
			
			camera.orthographicSize = Mathf.Max(cameraStartSize, requiredSize);
		} else {
			float desiredAspectRatio = referenceResolution.x / referenceResolution.y;

			// The starting vertical angle becomes a horizontal angle at the reference aspect, then
			// is turned back to vertical at the current aspect.
			float fovWidth = 2.0f * Mathf.Atan(Mathf.Tan(cameraStartSize * Mathf.Deg2Rad * 0.5f) * desiredAspectRatio) * Mathf.Rad2Deg;
			float fovHeight = 2.0f * Mathf.Atan(Mathf.Tan(fovWidth * Mathf.Deg2Rad * 0.5f) * (1.0f / camera.aspect)) * Mathf.Rad2Deg;

			camera.fieldOfView = Mathf.Max(fovHeight, cameraStartSize);
		}
    }
}
