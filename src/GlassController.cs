/*
 * Simulates a glass that fills by spawning liquid balls at the pour point and spills them from the
 * spill point when tipped. Start begins a pour, and Update spawns balls until count reaches
 * m_amountOfBoozeBalls; it also runs the tilt check whenever count is above zero. Poured balls are
 * tracked, and once none of them remain, the sway object's ResetMeasures is called every frame.
 * The liquid mesh height changes through moreLiquid and lessLiquid, which LiquidCounter calls from
 * its trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlassController : MonoBehaviour {

	public Transform m_pourHeight;
	public Transform m_fakeLiquid;
	public Transform m_SpillPoint;
	public float m_pourRate = 0.1f;
	public GameObject m_boozeBall;
	public int m_amountOfBoozeBalls;
	public float m_liquidGrowthScale;

	private float m_liquidScaleY;

    private List<GameObject> keepBoozeBalls;

	private float timeKeeper;
	private int count;
	private bool shouldPour;
    TheSwayy sway;
	// Use this for initialization
	void Start () {
		timeKeeper = 0.0f;
		// pourBooze creates the tracking list, so it must run before the first Update.
		pourBooze();
        sway = GameObject.FindObjectOfType<TheSwayy>();
	}
	
	// Update is called once per frame
	void Update () {
		timeKeeper += Time.deltaTime;
		// Balls come at most one per frame and at least m_pourRate seconds apart. With 0.1 seconds
		// and 20 balls, the pour takes about two seconds.
		if(timeKeeper > m_pourRate && shouldPour )  
		{
			Debug.Log("pouring");
            GameObject ball = Instantiate (m_boozeBall, m_pourHeight.transform.position, Quaternion.identity) as GameObject;
            keepBoozeBalls.Add(ball);
			timeKeeper = 0.0f;
			count++;
		}
		if(count >= m_amountOfBoozeBalls)
		{
			shouldPour = false;
		}
		if(count > 0)
		{
			EmptyGlass();
		}
        // Walking backwards lets RemoveAt run without skipping entries, and destroyed balls
        // compare equal to null.
        for (int i = keepBoozeBalls.Count - 1; i > -1; i--)
        {
            if (keepBoozeBalls[i] == null)
            {
                keepBoozeBalls.RemoveAt(i);
            }
        }

        if (keepBoozeBalls.Count <= 0)
        {
            sway.ResetMeasures();
        }
	}

    public void pourBooze()
    {
        keepBoozeBalls = new List<GameObject>();
        shouldPour = true;
    }

	public void moreLiquid()
	{
		m_liquidScaleY += m_liquidGrowthScale;
		m_fakeLiquid.localScale = new Vector3(m_fakeLiquid.localScale.x, m_liquidScaleY, m_fakeLiquid.localScale.z);
		Debug.Log(m_liquidScaleY);
	}
	
	public void lessLiquid()
	{
		m_liquidScaleY -= m_liquidGrowthScale;
		m_fakeLiquid.localScale = new Vector3(m_fakeLiquid.localScale.x, m_liquidScaleY, m_fakeLiquid.localScale.z);
        Debug.Log(m_liquidScaleY);
	}

	public void EmptyGlass()
	{
		Vector3 angles = transform.rotation.eulerAngles;
		// DeltaAngle(angle, 0) is the signed step back to 0; over 90 either way spills. For example,
		// z of 100 gives -100 and z of 260 gives 100, and both spill.
		if(Mathf.Abs(Mathf.DeltaAngle(angles.x, 0)) > 90 || Mathf.Abs(Mathf.DeltaAngle(angles.z, 0)) > 90)
		{
			GameObject ball = Instantiate(m_boozeBall, m_SpillPoint.transform.position, Quaternion.identity) as GameObject;
            // Spilled balls get the sway reference, so BoozeBalls reports SwallowFailure when they
            // expire; poured balls are not given it here.
            ball.GetComponent<BoozeBalls>().sway = sway;
			// One ball spills on each frame the glass stays tipped, until count reaches zero.
			count--;
			lessLiquid();
		}
	}
}
