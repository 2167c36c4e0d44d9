using UnityEngine;
using DimensionDrive.Core.Configuration;
using System.Collections;

/// <summary>
/// FPS overlay for debug builds that averages over each frequency window and tints the text by
/// framerate.
/// </summary>
[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS:MonoBehaviour {

	public Rect	startRect = new Rect(10, 10, 75, 50); // The rect the window is initially displayed at.
	public bool	updateColor = true; // Do you want the color to change if the FPS gets low
	public bool	allowDrag = true; // Do you want to allow the dragging of the FPS window
	
	public float	frequency = 0.5F; // The update frequency of the fps
	public int		nbDecimal = 1; // How many decimal do you want to display
	public bool		showQuality = false;
	public bool		showResolution = false;

	
	private float	accum = 0; // FPS accumulated over the interval
	private int		frames = 0; // Frames drawn over the interval
	private Color	color = Color.white; // The color of the GUI, depending of the FPS ( R < 10, Y < 30, G >= 30 )
	private string	sFPS = "";
	private GUIStyle style;
	
	void Start ()
	{
		// Removed outside debug builds before the sampling coroutine is started.
		if (!GameSettings.Instance.IsDebugBuild())
		{
			Destroy(this.gameObject);
			return;
		}
		
		StartCoroutine(FPS());

	}
	
	void Update()
	{		
		// Adds the instantaneous FPS scaled by timeScale, so a paused game (timeScale 0) adds 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

	}
	
	// Coroutine started every [frequency] seconds
	IEnumerator FPS() 
	{
		// Each pass averages the frames since the last pass. With 30 frames summing to 1800, it
		// shows 60.
		while(true)
		{		
			// Update the FPS
			float fps = accum/frames;
			// The precision is clamped to 0 to 10 digits, so nbDecimal 1 gives the format "f1".
			sFPS = fps.ToString("f" +  Mathf.Clamp( nbDecimal, 0, 10) );
			
			// Green at 30 and above, yellow above 10, red otherwise.
			color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.yellow : Color.red);
			
			accum = 0.0F; 
			frames = 0;
	
			yield return new WaitForSeconds( frequency );
		}
	}

	void OnGUI()
	{
		// Copy the default label skin, change the color and the alignement
		if ( style == null ) {
			style = new GUIStyle( GUI.skin.label );
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.MiddleCenter;
			style.richText = true;
			style.fontSize = 25;
			style.fontStyle = FontStyle.Bold;
		}
		
		GUI.color = updateColor ? color : Color.white;
		
		// Display the window to see it during the game
		startRect = GUI.Window(0, startRect, DoMyWindow, string.Empty);
	}

	void DoMyWindow( int windowID )
	{
		var resStr = string.Concat(Screen.currentResolution.width , "x" , Screen.currentResolution.height);
		// Only quality level 0 is labelled as handheld; every other level is labelled as dock.
		var _nVSync = QualitySettings.GetQualityLevel() == 0 ? "NXHandheld" : "NXDock";

		string _msg = sFPS + " FPS" + (showResolution ? "\n" + resStr : "") 
			+ (showQuality ? "\n" + _nVSync : "");

		GUI.Label( new Rect( 0f, 0f, startRect.width, startRect.height ), _msg, style );
		
		// Make the window draggable
		if (allowDrag) {
			// Drag area covers the whole window.
			GUI.DragWindow( new Rect( 0f, 0f, Screen.width, Screen.height ) );
		}
	}
}
