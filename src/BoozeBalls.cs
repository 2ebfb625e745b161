using UnityEngine;

/// <summary>
/// Each ball reports a swallow failure and destroys itself after deathDelay seconds or once below y
/// 0. Without a sway it is only destroyed.
/// </summary>
public class BoozeBalls : MonoBehaviour
{
    public float timeBorn;
    public TheSwayy sway;
    public float deathDelay = 2;

	// Use this for initialization
	void Start () {
        timeBorn = Time.time;
	}

    // Update is called once per frame
	void Update () {
        if (Time.time > timeBorn + deathDelay || transform.position.y < 0)
        {
            if (sway != null)
            {
                sway.SwallowFailure();
            }
            Destroy(gameObject);
        }
	}
}
