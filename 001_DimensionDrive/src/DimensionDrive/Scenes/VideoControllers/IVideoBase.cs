/*
 * Internal video player contract: audio clip access, start, per-frame update, stop, playing status
 * and a pre-render hook.
 */
using UnityEngine;

namespace DimensionDrive.Scenes.VideoControllers
{
	internal interface IVideoBase
	{
		AudioClip GetAudioClip ();
		
		void OnStart ();
		
		void OnUpdate ();
		
		void OnStopVideo ();
		
		bool IsPlaying ();

		void OnPreRender();
	}
}
