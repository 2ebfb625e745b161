/*
 * Every turnDelay seconds, moves the second point of the LineRenderer to a new random spot 100
 * units ahead in z.
 */
using UnityEngine;

public class LineRendererRotator : MonoBehaviour
{
	public float timeBorn;
	float timeKeeper;
	public float speed = 5f;
	public float smooth = 5f;
	public float turnDelay = 2f;

	// Use this for initialization
	void Start ()
	{
		timeBorn = Time.time;


	}
	
	// Update is called once per frame
	void Update ()
	{
		timeKeeper += Time.deltaTime;

		LineRenderer line = GetComponent<LineRenderer>();
		if (timeKeeper > turnDelay)
		{
			// Point 2 = random area
			Vector3 newVec = Vector3.Slerp(new Vector3(Random.Range(-50, 50),Random.Range(0,-35), 100),new Vector3(Random.Range(-50, 50),Random.Range(0,-35), 100),Time.deltaTime * speed);
						
			// The blend factor Time.deltaTime * speed is small, so the point lands near the first
			// of the two random vectors.
			line.SetPosition(1,newVec);
			
			timeKeeper = 0;
		}
	}
}
