/*
 * String choice lists for language, vibration, auto-restart and story skipping; each list is null
 * by default.
 */
using UnityEngine;

namespace DimensionDrive.Core.Configuration
{
	internal struct MenuGameOptions
	{
		public string[]	langOptions;
		public string[] vibrationOptions;
		public string[] autorestartOptions;
		public string[] skipStoryOptions;
	}
}
