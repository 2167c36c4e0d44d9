using UnityEngine;
using UnityEngine.Video;

namespace DimensionDrive.Scenes.VideoControllers{
	/// <summary>
	/// Class used for activating and playing a video clip
	/// </summary>
	public class ManticoreVideoStandalone : IVideoBase
	{
		/// <summary>
		/// Must be assigned before OnStart. The VideoPlayer is read from this object there.
		/// </summary>
		public GameObject PlaybackGO;

		private VideoPlayer _videoPlayer;
		public string FileName { get; set; }

		/// <summary>
		/// returns a bool if the video clip is playing or not
		/// </summary>
		public bool IsPlaying()
		{
			// Throws if called before OnStart, because _videoPlayer is null until then.
			return _videoPlayer.isPlaying;
		}
		   
		/// <summary>
		/// Method for starting the video
		/// </summary>
		public void OnStart()
		{
            // All player settings are applied here, just before Play(), so values set in the
            // scene's component are overridden.
            _videoPlayer = PlaybackGO.GetComponent<VideoPlayer>();
            _videoPlayer.playOnAwake = false;
            _videoPlayer.renderMode = UnityEngine.Video.VideoRenderMode.CameraFarPlane;
            _videoPlayer.url = FileName;
            _videoPlayer.isLooping = false;
            _videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            _videoPlayer.EnableAudioTrack(0,true);
            // The audio is routed through the DDSoundManager object's AudioSource. That object
            // must exist in the scene.
            _videoPlayer.SetTargetAudioSource(0,GameObject.Find("DDSoundManager").GetComponent<AudioSource>());
			_videoPlayer.Play();
		}

		public AudioClip GetAudioClip()
		{
			return null;
		}
		/// <summary>
		/// Method used by the video clip on update 
		/// </summary>
		public void OnUpdate()
		{

		}

		/// <summary>
		///  Method for stopping the video
		/// </summary>
		public void OnStopVideo()
		{
			// Safe to call before OnStart, which is the case when a skip button is pressed before
			// the blinds open.
			if (_videoPlayer != null)
			{
				_videoPlayer.Stop();
			}
		}

		/// <summary>
		/// Method used by the video clip on prerender 
		/// </summary>
		public void OnPreRender()
		{
		}
	}
}
