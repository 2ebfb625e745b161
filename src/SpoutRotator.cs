/*
 * Spins the object two degrees per frame about its up axis.
 */
using UnityEngine;

public class SpoutRotator : MonoBehaviour 
{
	
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		this.transform.Rotate(Vector3.up * 2.0f);
	}
}
