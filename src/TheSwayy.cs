/*
 * Scores wave, grasp and swallow actions and turns swallows into clock changes. Once the swallow
 * score reaches the threshold, each swallow pushes the clock forward. Below the threshold, each
 * swallow pulls the clock back by the weighted scores. Clock values are clamped to 30600–43200
 * seconds, and a forward jump that reaches 43200 triggers the end screen. When DrinkSpawn reports
 * a new drink, the scores reset and TheDrank's drink count rises, which scales later camera
 * shakes.
 */
using UnityEngine;

public class TheSwayy : MonoBehaviour 
{
	
	public ClockController clocky;
	public TheDeepThroat deepJuans;
	public TheDrank drenks;
	
	public UISystem datUI;
	
	public EndGameUI datEndGame;
	
	public DrinkSpawn drinkSpawn;
	
	private int keepDrinkCount;
	
	
	public int m_waveMultiplier = 100;
	public int m_graspMultiplier = 100;
	public int m_swallowMultiplier = 100;
	
	
	
	private int m_waveKFactor;
	private int m_graspKFactor;
	private int m_swallowKFactor;
	
	public int successThreshold = 10;
	
	
	
	
	void Start () 
	{
		ResetMeasures();
		
		// If the scene holds an EndGameUI, it replaces the assigned one; otherwise the inspector
		// value stays.
		if(GameObject.FindObjectOfType<EndGameUI>() )
		{
			datEndGame = GameObject.FindObjectOfType<EndGameUI>();
			
		}
			
		
	}
	
	
	public void ResetMeasures()
	{
		m_waveKFactor = 0;
		
			
		m_graspKFactor = 0;
			
		m_swallowKFactor = 0;	
			
	}
	
	
	void Update () 
	{
		// A rise in the spawner's count means a new drink, so all three scores restart from zero.
		if(drinkSpawn.drinksCount > keepDrinkCount)
		{
			ResetMeasures();
			drenks.numberOfDrinks++;

		}
		
		// Stored every frame so that each increase is seen only once, including after the count
		// falls.
		keepDrinkCount = drinkSpawn.drinksCount;
	}
	
	
	public void WaveSuccess()
	{
		m_waveKFactor ++;
			
		Debug.Log("Wave Score: " + m_waveKFactor);
			
	}
	
	public void GraspSuccess()
	{
		m_graspKFactor ++;		
		
		Debug.Log("Grasp Score: " + m_graspKFactor);
	}
	
	public void SwallowSuccess()
	{
		m_swallowKFactor ++;
		
		Debug.Log("Swallow Score: " + m_swallowKFactor);
		
		// Until the swallow score reaches successThreshold (10 by default), every swallow moves
		// the clock back instead of forward.
		if(m_swallowKFactor >= successThreshold)
		{
			IncreaseTime();
			
		}
		
		else
		{
			DecreaseTime();
		}
			
			
	}
	
	public void SwallowFailure()
	{
		// This can push the score below zero, and then DecreaseTime adds time for this term
		// instead of subtracting it.
		m_swallowKFactor --;
	}
	
	void IncreaseTime()
	{
		
		
		// Jumps ahead 1600 plus 10–49 seconds, e.g. 40000 becomes about 41630, while a start of
		// 41600 or more ends the game at 43200.
		int timeState = clocky.GetTotalSeconds() + 1600 + Random.Range(10,50);
		
		if(timeState >= 43200)
		{
			clocky.SetTime(43200);
			if(datEndGame != null)
				datEndGame.TriggerEndScreen();
			Debug.Log("END");
		}
		else
		{
			timeState = Mathf.Clamp(timeState, 30600, 43200);
			drenks.increaseTheDrank(m_swallowKFactor * 0.1f);
			clocky.SetTime(timeState);
		}
			
	}
	
	void DecreaseTime()
	{
		
		
		// Subtracts each score times its multiplier, e.g. swallow 3, grasp 2 and wave 1 with the
		// default multipliers of 100 take off 600 seconds before clamping.
		int timeState = clocky.GetTotalSeconds() + -m_swallowKFactor * m_swallowMultiplier + -m_graspKFactor * m_graspMultiplier + -m_waveKFactor * m_waveMultiplier;
		
		timeState = Mathf.Clamp(timeState, 30600, 43200);
		
		
		drenks.increaseTheDrank(m_swallowKFactor * 0.1f);
			
		clocky.SetTime(timeState);
			
	}
	
	
	/// <summary>
	/// Follows the same two paths as SwallowSuccess but with a threshold of 12 and a 3400-second
	/// jump. It passes the unscaled swallow score to TheDrank and checks drenks before each use.
	/// </summary>
	void swayy()
	{
		Debug.Log("Swayying");
		
		Debug.Log(clocky.GetTotalSeconds());
		
		int timeState = 0;
		//if soul is not swallowed, instead of +ing the time, -(subtract) it
		if(m_swallowKFactor >= 12)
		{
			timeState = clocky.GetTotalSeconds() + 3400 + Random.Range(10,50);
		
			if(timeState >= 43200)
			{
				clocky.SetTime(43200);
				if(datEndGame != null)
					datEndGame.TriggerEndScreen();
				Debug.Log("END");
			}
			else
			{
					timeState = Mathf.Clamp(timeState, 30600, 43200);
					if(drenks)
						drenks.increaseTheDrank(m_swallowKFactor);
					clocky.SetTime(timeState);
			}
		}
		
		else
		{
			timeState = clocky.GetTotalSeconds() + -m_swallowKFactor * m_swallowMultiplier + -m_graspKFactor * m_graspMultiplier + -m_waveKFactor * m_waveMultiplier;
			 	
			timeState = Mathf.Clamp(timeState, 30600, 43200);
			
			if(drenks)
				drenks.increaseTheDrank(m_swallowKFactor);
			
			clocky.SetTime(timeState);
		}
			
	}
	
}
