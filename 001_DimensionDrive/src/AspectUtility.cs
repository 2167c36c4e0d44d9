using UnityEngine;

/**
	Utility class for dealing with different aspect ratios.
 */
public class AspectUtility : MonoBehaviour {

	public float wantedAspectRatio = 16f/9f; // use 16:9 as standard.
	public bool createBackCam;
	
	private float camWidth;
	private float camX;
	private Camera cam;
	private Camera backgroundCam;
	
	void Awake()
	{
		cam = GetComponent<Camera>();
		if (!cam)
			cam = Camera.main;
		if (!cam) { // still no camera -> error
			Debug.LogError("No camera available");
			return;
		}
		camWidth = cam.rect.width;
		camX = cam.rect.xMin;
		SetCamera ();
	}
	
	public void SetCamera ()
	{
		// determine the game window's current aspect ratio
		float windowaspect = (float)Screen.width / (float)Screen.height;
		
		// The aspects are compared after truncating to two decimals, so 1.7777 and 1.78 both count
		// as 1.77 and close ratios match.
		if(((int)(windowaspect*100))/100f == ((int)(wantedAspectRatio*100))/100f)
		{
			cam.rect = new Rect(camX, 0, camWidth, 1.0f);
			
			// Destroy background camera if existing
			if(backgroundCam) {
				Destroy (backgroundCam.gameObject);
			}
			return;
		}
		
		// OTHERWISE...
		
		// if the window is wider than wanted, add pillarbox
		if (windowaspect > wantedAspectRatio)
		{
			// Pillarbox: for example, 21:9 (2.333) against 16:9 (1.778) gives width 0.238, split
			// evenly on both sides.
			float width = 1.0f - wantedAspectRatio/windowaspect;      
			cam.rect = new Rect(width/2 + camX, 0, camWidth - width, 1);
		}
		else // add letterbox
		{
			// Letterbox: for example, 4:3 (1.333) against 16:9 gives height 0.25, with 0.125 top
			// and bottom.
			float height =  1.0f - windowaspect/wantedAspectRatio;
			cam.rect = new Rect(camX, height/2.0f, camWidth, 1 - height);
		}
		
		// Create background camera if needed
		if(!backgroundCam && createBackCam) {
			backgroundCam = new GameObject ("AspectRatioCam", typeof(Camera)).GetComponent<Camera>();
            // The lowest depth and an empty culling mask make this camera draw only black behind
            // the bars.
            backgroundCam.depth = int.MinValue;
			backgroundCam.clearFlags = CameraClearFlags.SolidColor;
			backgroundCam.backgroundColor = Color.black;
			backgroundCam.cullingMask = 0;
		}
	}
}
