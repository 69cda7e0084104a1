using UnityEngine;

/// <summary>
/// Fits the camera viewport to a 9:16 portrait area, centred, with bars on the spare edges.
/// </summary>
public class CameraAspect: MonoBehaviour {
	void Start () {
		float targetaspect = 9.0f / 16.0f;

	    // determine the game window's current aspect ratio
	    float windowaspect = (float)Screen.width / (float)Screen.height;

	    // current viewport height should be scaled by this amount
		float scaleheight = windowaspect / targetaspect;
		// Example: a 1080x1920 window gives scaleheight 1; 1080x2400 gives 0.5625/0.5625 =
		// 0.45/0.5625 = 0.8, so the view is 80% high, offset 0.1 top and bottom.
		Camera _camera = GetComponent<Camera>();

	    // if scaled height is less than current height, add letterbox
		if (scaleheight < 1.0f)
	    {
			Rect rect = _camera.rect;

			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			_camera.rect = rect;
	    }
	    else // add pillarbox
	    {
			// Example: a 1920x1080 window gives scaleheight about 3.16, so width is about 0.316
			// and x about 0.342.
			float scalewidth = 1.0f / scaleheight;

			Rect rect = _camera.rect;

			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;

			_camera.rect = rect;
	    }
	}
}
