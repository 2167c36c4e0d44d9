/*
 * Level report HUD element that can be told to enable itself.
 */
using UnityEngine;

namespace DimensionDrive.UI.HUDLevelReport
{
	public interface IHUDLevelReportElement
	{
		void OnEnableElement();
	}
}
