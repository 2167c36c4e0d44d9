/*
 * Alternates two movie textures, taken from objects found by name, forever, switching to the other
 * one whenever the current one stops. A single AudioSource is pointed at the active movie's audio.
 * Any key pressed in a frame raises FLOW_TO_MAIN_MENU. Start throws if either named object is
 * missing or inactive, because GameObject.Find then returns null.
 */
using UnityEngine;
using DimensionDrive.Scene;
using DimensionDrive.Input;
using ObdaRex;
using EventType = ObdaRex.EventType;

public class MoviePlaySceneManager : TAGameObject {

    GameObject clip1;
    GameObject clip2;

    MovieTexture movieClip1;
    MovieTexture movieClip2;
    /// <summary>
    /// True while the first movie is the active one; CheckCurrentClip flips it on each switch.
    /// </summary>
    bool isPlayingClip1;
    AudioSource audioSource;


    // Use this for initialization
    void Start ()
    {
        DDInputManager.Instance.CleanUpInput();

        clip1 = GameObject.Find("movie_show_1_4");
        clip2 = GameObject.Find("movie_show_2_4");

        audioSource = GetComponent<AudioSource>();
        Renderer r = clip1.GetComponent<Renderer>();
        movieClip1 = r.material.mainTexture as MovieTexture;
        // Looping is turned off on both movies so that isPlaying turns false at the end, which is
        // what triggers a switch.
        movieClip1.loop = false;

        r = clip2.GetComponent<Renderer>();
        movieClip2 = r.material.mainTexture as MovieTexture;
        movieClip2.loop = false;

        clip2.SetActive(false);

        audioSource.clip = movieClip1.audioClip;
        movieClip1.Play();
        audioSource.Play();

        isPlayingClip1 = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        CheckCurrentClip();


        if (Input.anyKeyDown )
        {
            // Raised on every frame with a new key press, so repeated presses raise the event
            // again.
            EventManager.Instance.RaiseEvent(new EventType(Globals.FLOW_TO_MAIN_MENU, string.Empty));
        }

    }

    /// <summary>
    /// Trace: movie 1 ends, so its object is hidden, movie 2's object is shown, movie 1 is stopped,
    /// and movie 2 plays with its audio. When movie 2 ends, the mirror steps return to movie 1.
    /// </summary>
    void CheckCurrentClip()
    {
        if (isPlayingClip1)
        {
            if (!movieClip1.isPlaying)
            {
                isPlayingClip1 = false;
                clip1.SetActive(false);
                clip2.SetActive(true);
                movieClip1.Stop();

                audioSource.clip = movieClip2.audioClip;
                movieClip2.Play();
                audioSource.Play();
            }
        }
        else
        {
            if (!movieClip2.isPlaying)
            {
                isPlayingClip1 = true;
                clip1.SetActive(true);
                clip2.SetActive(false);
                movieClip2.Stop();

                audioSource.clip = movieClip1.audioClip;
                movieClip1.Play();
                audioSource.Play();
            }
        }

      
    }
}
