using System;
using Rewired;
using ObdaRex;
namespace DimensionDrive.Input {

/// <summary>
/// Wraps a button or axis command so it runs only for the Rewired event kind matching its
/// INPUT_TYPES value, and only while DDInputManager has input enabled.
/// </summary>
public class InputAction : CommandBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InputAction"/> class.
	/// </summary>
	/// <param name="_command">Command.</param>
	public InputAction(Action _command,INPUT_TYPES _type = INPUT_TYPES.ON_KEY_PRESSED, Action<float> _commandAxis = null ) : base(_command, _type,_commandAxis)
	{

		// Kept as a delegate so the same instance can be added to and removed from Rewired input
		// event handlers.
		inputEvent = new System.Action<InputActionEventData>(OnInputEvent);
	}

	/// <summary>
	/// Executes the command, or the axis command with the specified axis data.
	/// </summary>
	/// <param name="axisData">Axis data.</param>
	public override void Execute (float axisData)
	{
		// Every type except ON_KEY_PRESSED_AXIS runs the plain command and ignores the axis value;
		// a null command makes this a no-op.
		if(type != INPUT_TYPES.ON_KEY_PRESSED_AXIS) {
			if(command != null)
				command();
		}else {
			if(commandAxis != null)
				commandAxis(axisData);
		}
    }

	/// <summary>
	/// Raises the input event event.
	/// </summary>
	/// <param name="_iae">Iae.</param>
	public override void OnInputEvent(InputActionEventData _iae)
	{
		switch(type) {
			case INPUT_TYPES.ON_KEY_PRESSED:
				OnCheckKeyPressed(_iae);
				break;
			// Axis actions are gated on the pressed state just like ON_KEY_PRESSED, so the axis
			// command only runs while the button is held.
			case INPUT_TYPES.ON_KEY_PRESSED_AXIS:
				OnCheckKeyPressed(_iae);
				break;
			case INPUT_TYPES.ON_KEY_DOWN:
				OnCheckKeyDown(_iae);
				break;
			case INPUT_TYPES.ON_KEY_UP:
				OnCheckKeyUp(_iae);
				break;

		}
	}

	/// <summary>
	/// Raises the check key pressed event.
	/// </summary>
	/// <param name="_iae">Iae.</param>
	void OnCheckKeyPressed(InputActionEventData _iae) {
		// Tests the current frame's button state, so the command runs on every frame the button
		// is held.
		if(_iae.GetButton() && DDInputManager.Instance.isInputEnabled) {
			// The axis value is passed for every type, but only ON_KEY_PRESSED_AXIS commands read
			// it.
			Execute(_iae.GetAxis());
		}
	}

	/// <summary>
	/// Raises the check key down event.
	/// </summary>
	/// <param name="_iae">Iae.</param>
	void OnCheckKeyDown(InputActionEventData _iae) {
		if(_iae.GetButtonDown() && DDInputManager.Instance.isInputEnabled){
			Execute(_iae.GetAxis());
		}
	}

	/// <summary>
	/// Raises the check key up event.
	/// </summary>
	/// <param name="_iae">Iae.</param>
	void OnCheckKeyUp(InputActionEventData _iae) {
		// Release actions fire once on the frame the button goes up, if input is enabled at that
		// moment.
		if(_iae.GetButtonUp() && DDInputManager.Instance.isInputEnabled){
			Execute(_iae.GetAxis());
		}
	}

}
}
