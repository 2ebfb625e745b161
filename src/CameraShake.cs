using UnityEngine;

/// <summary>
/// Sits on the Main Camera. For a shake's duration in game time, the camera's local position
/// jitters by up to its power on each axis around where it rests, then comes back to rest. A new
/// shake replaces the one under way.
/// </summary>
public class CameraShake : MonoBehaviour
{
    Vector3 m_restPosition;
    float m_power;
    float m_timeLeft;

    // Use this for initialization
    void Start()
    {
        m_restPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_timeLeft <= 0)
            return;

        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft > 0)
            transform.localPosition = m_restPosition + new Vector3(Random.Range(-m_power, m_power), Random.Range(-m_power, m_power), Random.Range(-m_power, m_power));
        else
            StopShake();
    }

    public void ShakeCamera(float power, float duration)
    {
        m_power = power;
        m_timeLeft = duration;
    }

    public void StopShake()
    {
        m_timeLeft = 0;
        transform.localPosition = m_restPosition;
    }
}
