/*
 * Each frame, compares the clock's total seconds with a list of scheduled times and starts the
 * train once when the clock reaches each entry. An entry re-arms when the clock is set back before
 * its time, so the train can run again when the clock passes that time once more.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScheduleController : MonoBehaviour 
{
	
	public TrainController m_trainController;
	
	public ClockController m_clocky;
	
	public ClockKeeper[] m_clockKeeper;
	
	public enum BarEventType
	{
		Train
		
		
	}
	
	[System.Serializable]
	public class ClockKeeper 
	{
		public BarEventType m_barEventType;
		public int m_hour;
		public int m_minute;
		public int m_second;
		
		public bool happened;
	}
	// Use this for initialization
	void Start () 
	{
		
		
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		foreach(ClockKeeper clockKeeper in m_clockKeeper)
		{
			
			// Converts the entry to seconds, e.g. 8:30:00 gives 8*3600 + 30*60 + 0 = 30600, which
			// is then compared with GetTotalSeconds.
			int eventTime = clockKeeper.m_hour*60*60 + clockKeeper.m_minute*60 + clockKeeper.m_second;
			
			// Fires once the clock reaches or has jumped past this second.
			if(eventTime <= m_clocky.GetTotalSeconds() && !clockKeeper.happened)
			{
				
				makeBarEventHappen(BarEventType.Train);
				clockKeeper.happened = true;
				
				
			}
			
			// Checked after the firing test, so an entry whose time is still ahead waits unfired
			// until the clock reaches it.
			if(m_clocky.GetTotalSeconds() < eventTime && clockKeeper.happened )
				clockKeeper.happened = false;
				
				
			
		}
			
		
		
		
		
		
	
	}
	
	void makeBarEventHappen(BarEventType barEvent)
	{
		switch(barEvent)
		{
			
		case BarEventType.Train:
			m_trainController.MakeTrainKGo();
				break;
		}
		
	}
}
