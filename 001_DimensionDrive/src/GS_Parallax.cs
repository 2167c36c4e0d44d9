/*
 * Scrolls a background layer with one of the background cameras, at a speed reduced by the layer's
 * multiplier. When the player respawns, it snaps back to a saved position.
 */
using UnityEngine;
using DimensionDrive.Cameras;


public class GS_Parallax : ObdaRex.TAGameObject
{
	GameObject bgCamGO;
	CameraBgScroll targetScript;
	Vector3 dir = new Vector3(0, 1, 0);
	public float layerSpeedMultiplier = 1;
	float targetSpeed;
	Vector3 respawnPoint;

    void Start()
	{
		respawnPoint = transform.position;

		ObdaRex.EventManager.Instance.AddEventListener(Globals.PLAYER_RESPAWN_ENDED, new ObdaRex.OnEvent(OnEvent));
		ObdaRex.EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, new ObdaRex.OnEvent(OnEvent));

		// Objects left of x = 1000 follow the left background camera; all others follow the right
		// one.
		if (transform.position.x < 1000f)
		{
			bgCamGO = CameraManager.Instance.LeftBGCameraGO;
		}
		else
		{
			bgCamGO = CameraManager.Instance.RightBGCameraGO;
		}

		if (bgCamGO != null)
		{

			targetScript = bgCamGO.GetComponent<CameraBgScroll>();
			targetSpeed = targetScript.scrollSpeed;
			dir = targetScript.directionVector;
		}



	}

	void Update()
	{
		// This is 1 - layerSpeedMultiplier. A multiplier of 1 keeps the layer still, and 0.25
		// moves it at 0.75 of the camera's speed. Without a camera, targetSpeed stays 0.
		float multiplier = layerSpeedMultiplier * -1f + 1f;

		Vector3 direction = targetSpeed * dir * Time.deltaTime * multiplier;

		transform.Translate(direction, Space.World);
	}

	void OnEvent(ObdaRex.EventType _e)
	{
		if (_e.type == Globals.NEW_RESPAWN_POS)
			OnNewRespawnPoint();
		else if (_e.type == Globals.PLAYER_RESPAWN_ENDED)
			OnRespawnEnded();
	}
	/// <summary>
	/// The current position becomes the point restored when the respawn ends.
	/// </summary>
	void OnNewRespawnPoint()
	{
		respawnPoint = this.transform.position;
	}
	void OnRespawnEnded()
	{
		this.transform.position = respawnPoint;
	}
}
