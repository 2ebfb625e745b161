using UnityEngine;

public class LiquidCounter : MonoBehaviour {

	public GlassController m_Glass;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each Liquid-tagged collider entering raises the glass liquid level, and each one leaving
	/// lowers it.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Liquid")
		{
			m_Glass.moreLiquid();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Liquid")
		{
			m_Glass.lessLiquid();
		}
	}
}
