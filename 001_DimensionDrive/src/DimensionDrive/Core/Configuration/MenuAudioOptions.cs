/*
 * Integer choice arrays for overall, music and sound-effect volume; each array is null in a
 * default struct.
 */
using UnityEngine;

namespace DimensionDrive.Core.Configuration
{
	internal struct MenuAudioOptions
	{
		public int[]	audioVolumeOptions;
		public int[]	musicVolumeOptions;
		public int[]	sfxVolumeOptions;
	}
}
