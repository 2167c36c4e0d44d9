/*
 * Input device contract: keyboard-versus-controller preference, initialization, per-player left
 * and right queries, two-player controller assignment through a widget with a finish callback,
 * any-key checks, short and long vibration, connection status and teardown.
 */
using DimensionDrive.Input;

namespace DimensionDrive.Input.IOControllers
{
	public interface IIOControllerBase
	{
		bool IsKeyboardMain();
		void SetIsKeyboardMain(bool isKeyboarMain);
		
		void OnInitialize();

		void OnShow2PWidget(System.Action onFinished, int playernum );

		bool IsLeftPressed(int playerNum);

		bool IsRightPressed(int playerNum);

		void OnAssign2PControllers();

		bool IsAnyKeyPressed ();

		bool IsAnyJoystickButtonPressed();

		void OnVibrateShort(int playerNum);
		
		void OnVibrateLong(int playerNum);
			
		void OnDestroy();

		bool IsControllerConnected(int playerNum);
	}
}
