/*
 * Tracks a drunkenness level that drinks raise and time slowly lowers, and shakes the main camera
 * in proportion to it.
 */
using UnityEngine;

public class TheDrank : MonoBehaviour 
{
	
	private float alcoholicBloat;
	private float timeKeeper;

	public float theLiver = 10.0f;
	
	public float numberOfDrinks = 8.0f;
	
	public float bloatDuration = 0.1f;
	
	
	void Start () 
	{
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	
		timeKeeper += Time.deltaTime;
		
		// Every theLiver seconds (10 by default), the level drops by 0.1 and never goes below
		// zero.
		if(timeKeeper >= theLiver)
		{
			alcoholicBloat -= 0.1f;
			alcoholicBloat = Mathf.Clamp(alcoholicBloat, 0.0f, 1000.0f);
			timeKeeper = 0.0f;
		}
	}
	
	public void increaseTheDrank(float alcohol)
	{
		
		
		alcoholicBloat += alcohol * 0.001f;
		
		// Strength and length both scale with the drink count, e.g. bloat 0.05 and 8 drinks give
		// strength 0.4 for 0.8 seconds.
		Camera.main.GetComponent<CameraShake>().ShakeCamera(alcoholicBloat * numberOfDrinks,bloatDuration * numberOfDrinks);
	}
}
