/*
 * Input action codes, read alongside the gaps in their numbering.
 */
namespace DimensionDrive.Input
{
	public enum INPUT_ACTIONS
	{
		LEFT_P,
		RIGHT_P,

		LEFT_R,
		RIGHT_R,

		UP_P,
		UP_R,

		DOWN_P,
		DOWN_R,

		FIRE,
		FIRE_UP,

		/// <summary>
		/// The explicit 16 leaves 10 to 15 unused after FIRE_UP (9).
		/// </summary>
		JUMP=16,
		JUMP_UP,

		DASH,
		DASH_UP,
	
		REVERSE_DOWN,
		REVERSE_UP,
	
		PAUSE,
		BACK,
		ESCAPE,
		ENTER,

		/// <summary>
		/// The explicit 32 leaves 26 to 31 unused after ENTER (25); the basic actions then take 34
		/// to 41.
		/// </summary>
		RESTART_UP=32,
		DELETE,

		//Basic ACTIONS
		LEFT_A_P=34,
		RIGHT_A_P,

		LEFT_A_R,
		RIGHT_A_R,

		UP_A_P,
		UP_A_R,

		DOWN_A_P,
		DOWN_A_R
	}
}
