/*
 * Scene singleton that fronts the platform input backend. OnEnable registers it with GameCore,
 * sets the player control IDs to 1 and 2 and creates an IOControllerPC, and every other member
 * forwards to that backend. Because the backend is only created in OnEnable, calls made before the
 * component is enabled reach a null backend.
 */
using UnityEngine;
using DimensionDrive.Input.IOControllers;
using DimensionDrive.Core;
using DimensionDrive.Core.Configuration;

using DimensionDrive.Input;
public class IOController : SingletonAsComponent<IOController> {

	private IIOControllerBase _controller;
	public static IOController Instance { 
		get 
		{ 
			return (IOController)SingletonInstance; 
		}

		set
		{
			SingletonInstance = value; 
		}  
	}
	
	public IOControllerPC GetPCController() {
		// The cast succeeds because OnEnable only ever assigns an IOControllerPC.
		return (IOControllerPC)_controller;
	}

	
	public bool IsKeyboardMain {
		get {
			return _controller.IsKeyboardMain();
		}
		set {
			_controller.SetIsKeyboardMain(value); 
		}
	}

	public int Player1ControlID { get; set; }
	public int Player2ControlID { get; set; }
	public ControllersDetection ControllerDetection{ get; set; }

	void OnEnable() {
		GameCore.Instance.inputController = this;
		Player1ControlID  = 1;
		Player2ControlID  = 2;
		
		// Each enable creates a new backend, so the previous one and anything set on it are
		// dropped.
		_controller = new IOControllerPC();
        
    }
	
	public void OnInitialize() {
        _controller.OnInitialize();
    }
	
	public bool IsControllerConnected(int playerNum) {
		return _controller.IsControllerConnected(playerNum); 
	}

    public bool IsLeftPressed(int playerNum)
    {
		return _controller.IsLeftPressed(playerNum); 
    }

    public bool IsRightPressed(int playerNum)
    {
		return _controller.IsRightPressed(playerNum); 
    }

	public void OnAssign2PControllers() {
		_controller.OnAssign2PControllers();
	}


	public bool IsAnyKeyPressed() {
		return _controller.IsAnyKeyPressed();
	} 


	public bool IsAnyJoystickButtonPressed() {
		return _controller.IsAnyJoystickButtonPressed();
	} 

	public void OnVibrateShort(int playerNum) {
		_controller.OnVibrateShort(playerNum); 
	}

	public void OnVibrateLong(int playerNum) {
		_controller.OnVibrateLong(playerNum); 
	}


	/// <summary>
	/// onFinished is passed through to the backend; ControllersDetection uses it to reset its
	/// recorded scene.
	/// </summary>
	public void OnShowOnShow2PWidget(System.Action onFinished,int numPlayers){
		_controller.OnShow2PWidget( onFinished,numPlayers); 
	}


}
