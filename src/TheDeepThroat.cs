/*
 * Tells the linked TheSwayy about a swallow whenever a collider tagged Liquid enters this trigger.
 */
using UnityEngine;

public class TheDeepThroat : MonoBehaviour 
{
	
	
	public TheSwayy sway;
	
	
	void Start () 
	{
	
	}
	
	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.tag == "Liquid")
		{
			sway.SwallowSuccess();	
		}
		
	}
}
