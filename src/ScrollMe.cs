/*
 * Slides a material's main texture sideways at a steady rate, making it appear to scroll.
 */
using UnityEngine;

public class ScrollMe : MonoBehaviour 
{
	public Material toScroll;
	
	private float offset;
	
	public float animationRate = 10.0f;
	
	void Start () 
	{
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaled by frame time, so the default rate adds 10 per second.
		offset += Time.deltaTime * animationRate;
		
		Vector2 offsetCoords = new Vector2(offset,0.0f);
		toScroll.SetTextureOffset("_MainTex",offsetCoords);
		
	}
}
