/*
 * Base for input commands. It holds a plain callback, an axis callback taking a float, and an
 * input type. Subclasses decide how Execute and Rewired input events invoke these callbacks.
 */
using System;
using DimensionDrive.Core.GameLogic;
using UnityEngine.UI;

namespace DimensionDrive.Input
{
	public abstract class CommandBase 
	{
		protected System.Action command;
		protected System.Action<float> commandAxis;
		protected INPUT_TYPES type;
		public System.Action<Rewired.InputActionEventData> inputEvent;
		public CommandBase(System.Action _command, INPUT_TYPES _type, System.Action<float> cmdAxis)
		{
			command = _command;
			commandAxis = cmdAxis;
			type = _type;
		}
		public abstract void Execute(float axisData);
		public abstract void OnInputEvent(Rewired.InputActionEventData _iae);
		
		/// <summary>
		/// Replaces instead of adding, so any delegates already subscribed are dropped. The type
		/// defaults to a key press.
		/// </summary>
		public void SetCommand(System.Action _newCmd, INPUT_TYPES _type = INPUT_TYPES.ON_KEY_PRESSED)
		{
			command = null;			
			
			command =   _newCmd;
			type =  _type;
		}

		/// <summary>
		/// Replaces the axis callback in the same way and switches the type, by default to the axis
		/// key press.
		/// </summary>
		public void SetCommandAxis(System.Action<float> _newCmd, INPUT_TYPES _type = INPUT_TYPES.ON_KEY_PRESSED_AXIS)
		{			
			commandAxis = null;			
			
			commandAxis =   _newCmd;
			type =  _type;
		}
		
		
		/// <summary>
		/// Removes one subscription; removing a delegate that is not subscribed leaves the callback
		/// as it is.
		/// </summary>
		public void RemoveCommand(System.Action _oldCmd)
		{
			command -= _oldCmd;			
		}

		public void RemoveCommandAxis(System.Action<float> _oldCmd)
		{
			commandAxis -= _oldCmd;
		}

		/// <summary>
		/// The type and inputEvent are kept.
		/// </summary>
		public void Clear()
		{
			command = null;		
			commandAxis = null;		
		}
	}
}
