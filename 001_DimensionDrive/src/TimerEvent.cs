/*
 * Raises a configured event after timeToEvent seconds, either repeatedly or once; a single
 * non-repeating raise destroys the object. A time of zero or less, or an empty event name, starts
 * nothing.
 */
using UnityEngine;
using ObdaRex;
using EventType = ObdaRex.EventType;

public class TimerEvent: TAGameObject
{
	public float timeToEvent;
	public string eventToRaise;
	public string eventData;
	public bool repeat;
	
	private Timer timer;
	
	void Start()
	{
		if ( timeToEvent > 0 && eventToRaise != string.Empty )
		{
			timer = new Timer(timeToEvent,repeat,OnTimerEnds);
			StartCoroutine( timer.Start() );
		}
	}
	
	void OnTimerEnds()
	{
		EventManager.Instance.RaiseEvent( new EventType(eventToRaise,eventData) );
		
		if ( !repeat )
			Destroy(this.gameObject);
	}
}
