/*
 * Tutorial contract: OnInit takes a finish callback and OnStartTutorial starts the tutorial.
 */
using System;

namespace DimensionDrive.Tutorial
{
	public interface ITutorial
	{
		void OnInit(Action onFinish);
		void OnStartTutorial();
	}
}
