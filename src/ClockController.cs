/*
 * Runs an analogue clock. Each frame it adds frame time to a seconds counter, breaks the counter
 * into hours, minutes and seconds, and sets the three hands from them. About once a second it
 * plays the next clip from a shuffled list of tick sounds, and it reshuffles at the start of each
 * pass. The SetTime overloads replace the counter, and the Get methods read the breakdown stored
 * by the latest frame.
 */
using UnityEngine;

public class ClockController : MonoBehaviour {
	public int m_hour;
	public int m_minutes;
	public int m_seconds;

	public Transform hourhHand;
	public Transform minuteHand;
	public Transform secondHand;

	const float hoursToDegrees = 360.0f / 12.0f;
	const float minutesToDegrees = 360.0f / 60.0f;
	const float secondsToDegrees = 360.0f / 60.0f;

    string m_timeString;

	private float theTimeInSeconds;

	public AudioClip[] tickTock;

	float timeKeeper;
	int tickTockCount;

	AudioSource m_audioSource;

    System.TimeSpan time;
	// Use this for initialization
	void Start () {
		time = new System.TimeSpan();
		m_audioSource = GetComponent<AudioSource>();

		SetTime();


	}
	
	// Update is called once per frame
	void Update () {
		timeKeeper += Time.deltaTime;
		// The timer is set back to 0 rather than reduced by 1, so the leftover fraction of each
		// second is dropped.
		if(timeKeeper >= 1)
		{
			TickTockSound();
			timeKeeper = 0;
		}
        
		ClockUpdate();
	}

	public void SetTime()
	{
		// For example, 8:30:00 gives 8*3600 + 30*60 = 30600 seconds.
		theTimeInSeconds = m_hour * 60 * 60 + m_minutes * 60 + m_seconds;
	}

	public void SetTime(int hour, int min, int sec)
	{
		timeKeeper = 0;
		// Zeroing the count makes the next tick reshuffle the clips.
		tickTockCount = 0;

		theTimeInSeconds = hour * 60 * 60 + min * 60 + sec;
	}

	public void SetTime(int totalSeconds)
	{		
		theTimeInSeconds = totalSeconds	;

	}

	public int GetTotalSeconds()
	{
		return (int)theTimeInSeconds;
	}

	public int GetTimeSeconds()
	{
		return time.Seconds;
	}

	public int GetTimeMinutes()
	{
		return time.Minutes;
	}

	public int GetTimeHours()
	{
		return time.Hours;
	}

    void ClockUpdate()
    {
        //here we should add the time diference pretty simple
        theTimeInSeconds += Time.deltaTime;
        time = System.TimeSpan.FromSeconds(theTimeInSeconds);
        //well we have our minutes/hours/secs as ints so lets make this fucker rotate...
        System.DateTime dt = System.DateTime.Parse( time.ToString(@"hh\:mm\:ss"));
        hourhHand.localRotation = Quaternion.Euler(0, 0, dt.Hour * -hoursToDegrees );
        minuteHand.localRotation = Quaternion.Euler(0, 0, dt.Minute * -minutesToDegrees );
        secondHand.localRotation = Quaternion.Euler(0, 0, dt.Second * -secondsToDegrees );
        
    }

	void TickTockSound()
	{
		if(tickTockCount == 0)
			MessTheTickTockArray(tickTock);
		m_audioSource.PlayOneShot(tickTock[tickTockCount]);
		tickTockCount++;
		if(tickTockCount == tickTock.Length)
			tickTockCount = 0;
	}

	static void MessTheTickTockArray(AudioClip[] TickTockArray)
	{
		 // Swaps each slot, from the last down to index 1, with a random earlier slot, because the
		 // integer Random.Range excludes its upper bound.
		 for (int i = TickTockArray.Length-1; i > 0; i--)
		{
			int j = Random.Range(0,i);
			AudioClip temp = TickTockArray[i];
			TickTockArray[i] = TickTockArray[j];
			TickTockArray[j] = temp;
		}	
	
	}
}
