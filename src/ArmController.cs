/*
 * Casts a ray along the forearm each frame to detect pointing at drinks, and measures wrist
 * movement while the arm is raised; each of these becomes a call on the bartender. A pointing ray
 * must keep hitting a drink-layer object for half a second before Bartender.PointedAt is tried. A
 * wave needs the arm held up and enough wrist motion before the sway object and
 * Bartender.PlayerWaved are told.
 */
using UnityEngine;

public class ArmController : MonoBehaviour
{
    public Transform ShoulderTransform;
    public Transform ElbowTransform;
    public Transform HandTransform;

    public bool IsWaving;
    float LastWristFlexion;
    public float WaveTimer;

    public Bartender TheBartender;

    private GameObject PointingAt;
    private float PointingAtTimer;
    TheSwayy sway;
    // Use this for initialization
    void Start()
    {        
        sway = GameObject.FindObjectOfType<TheSwayy>();
    }

    // Update is called once per frame
    void Update()
    {
        var direction = ElbowTransform.up;
        RaycastHit hit;
        // Only colliders on the layer named "Drink" can be hit, and the ray reaches at most 100
        // units.
        var mask = 1 << LayerMask.NameToLayer("Drink");

        var hasHit = Physics.Raycast(ElbowTransform.position, direction, out hit, 100f, mask);
        PointingAt = hasHit ? hit.collider.gameObject : null;

        if (PointingAt != null)
        {
            PointingAtTimer += Time.deltaTime;

            // The timer is not tied to one object, so sliding from one drink to another keeps it
            // counting. A true return resets it so the bartender is not asked again every frame.
            if (PointingAtTimer > 0.5f)
            {
                if (TheBartender.PointedAt(PointingAt))
                {
                    PointingAt = null;
                    PointingAtTimer = 0f;
                }
            }
        }
        else
        {
            PointingAtTimer = 0f;
        }

        var newwristflexion = Input.GetAxis("WristHorizontal");

        // Transform.up has unit length, so a y above 0.4 means the forearm points roughly more
        // than 24 degrees above horizontal.
        if (direction.y > 0.4f)
        {
            // Adds the absolute change of the wrist axis since the last frame. A full sweep from
            // -1 to 1 adds 2, so the third sweep brings the total to 6 and passes the threshold of
            // 5.
            WaveTimer += Mathf.Abs(newwristflexion - LastWristFlexion);
            bool triggertime = WaveTimer > 5;
            if (!IsWaving && triggertime)
            {
                sway.WaveSuccess();
                TheBartender.PlayerWaved();
                WaveTimer = 0;
            }

            Debug.DrawLine(ElbowTransform.position, ElbowTransform.position + direction * 10, Color.green);
        }
        else
        {
            WaveTimer = 0;
            Debug.DrawLine(ElbowTransform.position, ElbowTransform.position + direction * 10, Color.blue);
        }

        LastWristFlexion = newwristflexion;
    }
}
