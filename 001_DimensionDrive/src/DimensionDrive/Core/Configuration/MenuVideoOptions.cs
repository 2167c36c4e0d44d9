/*
 * Choice lists for video menus: Unity Resolution entries, and string options for quality, full
 * screen, vsync and anti-aliasing.
 */
using UnityEngine;

namespace DimensionDrive.Core.Configuration
{
	internal struct MenuVideoOptions
	{
		public Resolution[]	resolutionOptions;
		public string[]		videoQualityOptions;
		public string[]		fullScreenOptions;
		public string[]		vsyncOptions;
		public string[]		AntiAliasingOptions;
	}
}
