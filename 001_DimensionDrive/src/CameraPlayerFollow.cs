/*
 * Moves this object along world X after player one while that player's side flag matches this
 * component's, and otherwise eases it back to the X it had in Awake. It stays idle until the
 * level-loaded event hands over the player data, then unsubscribes so that handover runs once.
 */
using UnityEngine;
using ObdaRex;
using DimensionDrive.Cameras;

public class CameraPlayerFollow : TAGameObject
{
	
	// Properties: 
	public float playerMovementScaleFactor;
	public float returnScaleFactor;
	public float playerDeltaThreshold;
	public float cameraSeparation;

	// Private
	private Vector3 lastPlayerPos;
	private Vector3 playerDelta;
	private Vector3 cameraMovement;
	private float defaultCameraPositionX;
    public bool isLeftSide=true;
    PlayerData playerData;
	void Awake()
	{
		isActive=false;
		myTransform = transform;
		defaultCameraPositionX = myTransform.position.x;
		lastPlayerPos = new Vector3();
		playerDelta.y = 0;
		playerDelta.z = 0;
        cameraMovement = new Vector3();
        //4 prevent it from scrolling too fast:
        if (playerMovementScaleFactor > 100)
        {
            playerMovementScaleFactor = 100;
        }
        if (playerMovementScaleFactor < 0)
        {
            playerMovementScaleFactor = 0;
        }

		EventManager.Instance.AddEventListener(Globals.ON_LEVEL_HAS_LOADED, OnEvent);
	}
	 

    private void OnEvent(ObdaRex.EventType evt)
	{
		playerData = GameCore.Instance.player1;
		EventManager.Instance.RemoveEventListener(Globals.ON_LEVEL_HAS_LOADED, OnEvent);
		isActive=true;
	}

	
	// Update is called once per frame
	void Update()
	{
		if(!isActive) return;
		if(playerData.isLeftSide == isLeftSide)
		{
			// On the first active frame lastPlayerPos is still the zero vector, so this delta is
			// the player's whole X position.
			playerDelta.x = (GameCore.Instance.player1.playerTransform.position.x) - lastPlayerPos.x;
			// Deltas beyond the threshold are pulled toward zero by cameraSeparation: with
			// threshold 5 and separation 10, a delta of 12 becomes 2 and -12 becomes -2.
			if(playerDelta.x > playerDeltaThreshold)
			{
				playerDelta.x = playerDelta.x - cameraSeparation;
			}
			else if(playerDelta.x < -playerDeltaThreshold)
			{
				playerDelta.x = playerDelta.x + cameraSeparation;
			}
			cameraMovement = playerDelta * playerMovementScaleFactor * Time.deltaTime;
			myTransform.Translate(cameraMovement,Space.World);
		}
		else
		{
			if(myTransform.position.x != defaultCameraPositionX)
			{
				// Each frame covers a share of the remaining gap, so the return slows as it nears
				// the default X.
				myTransform.Translate((defaultCameraPositionX - myTransform.position.x) * Time.deltaTime * returnScaleFactor,0,0);
			}
		}
		lastPlayerPos = GameCore.Instance.player1.playerTransform.position;
	}
}
