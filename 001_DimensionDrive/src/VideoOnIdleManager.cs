/*
 * Idle watcher. Start begins a 30-second Timer coroutine, and any key or joystick button press
 * seen by IOController restarts it. When the timer runs out, the main-menu music fades and the
 * flow moves to video playback.
 */
using System.Collections;
using DimensionDrive.Audio;
using ObdaRex;

public class VideoOnIdleManager : TAGameObject{
	static float IDLE_TIME = 30;
	IEnumerator timerCoroutine;

	// Use this for initialization
	void Start () {
		isActive = true;
		timerCoroutine = new Timer(IDLE_TIME, false, OnTimerEnded).Start();
        StartCoroutine(timerCoroutine);
	}

	// Update is called once per frame
	void Update () {
		if(!isActive)
			return;

		if(IOController.Instance.IsAnyKeyPressed() || IOController.Instance.IsAnyJoystickButtonPressed()){
			// StopAllCoroutines cancels every coroutine on this component, not just the timer,
			// before a fresh countdown starts.
			StopAllCoroutines();
			timerCoroutine = new Timer(IDLE_TIME, false, OnTimerEnded).Start();
            StartCoroutine(timerCoroutine);
		}
    }

	void OnTimerEnded()
	{
		DDSoundManager.Instance.FadeOutMainMenu();
		EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_TO_VIDEO_PLAY, string.Empty));	
	}
}
