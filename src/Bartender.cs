/*
 * Drives the bartender as a four-state machine that Update advances each frame: idling between
 * random spots, walking to the serve spot to face the player, waiting while a drink is made, or
 * facing the player after being flipped off. ArmController calls PlayerWaved and PointedAt, and
 * ControlMe forces the flipped-off state. Every real change of state passes through SetState,
 * which resets IdleTimer and tells the FaceSwapper. The one IdleTimer serves all states, counting
 * loiter, serve and drink time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bartender : MonoBehaviour 
{
    public enum BartenderState
    {
        Idle,
        HasAttention,
        MakingDrink,
        FlippedOff,
    }

    public BartenderState CurrentState;
    public ArmController ArmController;
    public FaceSwapper m_FaceSwapper;

    float IdleTimer;
    public float IdleMoveTime = 2.0f;
    public float IdleResetTime = 5.0f;
    public float IdleDrinkTime = 3.0f;

    public float speed = 10.0f;

    /// <summary>
    /// Needs at least one entry, because Start reads index 0 and MoveSomewhereElse picks among all
    /// entries.
    /// </summary>
    public List<Transform> MoveLocations;

    private Transform CurrentMoveLocation;
    private Vector3 CurrentMoveLook;
    public Transform ServeLocation;

    int CurrentIndex;
    bool FinishedMove;

    public DrinkSpawn DrinkSpawner;

    GameObject FetchObject;

	// Use this for initialization
	void Start () 
    {
        CurrentIndex = 0;
        CurrentMoveLocation = MoveLocations[CurrentIndex];
        CurrentMoveLook = Vector3.forward;

        // Unless another state was serialized, CurrentState is already Idle, so this call returns
        // early and FaceSwapper gets no call here.
        SetState(BartenderState.Idle);
    }
	
	// Update is called once per frame
	void Update () 
    {
        switch(CurrentState)
        {
            case BartenderState.Idle:

                transform.position = Vector3.MoveTowards(transform.position, CurrentMoveLocation.position, Time.deltaTime * speed);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(CurrentMoveLook, Vector3.up), Time.deltaTime * 360.0f);

                // Arrival uses a 0.3 unit tolerance. FinishedMove makes the random look direction
                // roll once per arrival, and the bartender turns towards it for IdleMoveTime
                // seconds before walking on.
                if (Vector3.Distance(transform.position, CurrentMoveLocation.position) < 0.3f)
                {
                    if (!FinishedMove)
                    {
                        CurrentMoveLook = new Vector3(Random.Range(-1.0f, 1.0f), 0.0f, Random.Range(-1.0f, 1.0f));
                        FinishedMove = true;
                    }

                    IdleTimer += Time.deltaTime;
                    if(IdleTimer > IdleMoveTime)
                    {
                        IdleTimer = 0.0f;
                        MoveSomewhereElse();
                    }
                }
                break;
            case BartenderState.HasAttention:

                var hasattentionlook = Camera.main.transform.position - transform.position;
                // Zeroing y keeps the bartender upright while it turns towards the camera.
                hasattentionlook.y = 0;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(hasattentionlook, Vector3.up), Time.deltaTime * 360.0f);

                transform.position = Vector3.MoveTowards(transform.position, ServeLocation.position, Time.deltaTime * speed);

                if (Vector3.Distance(transform.position, ServeLocation.position) < 0.3f)
                {
                    IdleTimer += Time.deltaTime;
                    if (IdleTimer > IdleResetTime)
                    {
                        IdleTimer = 0.0f;
                        SetState(BartenderState.Idle);
                        MoveSomewhereElse();
                    }

                    // Any deflection of the finger axis past 0.1 in either direction counts, but
                    // only once the bartender is at the serve spot.
                    if(Mathf.Abs(Input.GetAxis("FingersVertical")) > 0.1f)
                    {
                        DrinkSpawner.SpawnDrink();
                        SetState(BartenderState.MakingDrink);
                        IdleTimer = 0;
                    }
                }
                break;

            case BartenderState.MakingDrink:

                // MakingDrink does not move the bartender; it only waits IdleDrinkTime, 3 seconds
                // by default, before going back to Idle.
                IdleTimer += Time.deltaTime;
                if(IdleTimer > IdleDrinkTime)
                {
                    SetState(BartenderState.Idle);
                    IdleTimer = 0;
                    MoveSomewhereElse();
                }

                break;

            case BartenderState.FlippedOff:

                var flippedoff = Camera.main.transform.position - transform.position;
                flippedoff.y = 0;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flippedoff, Vector3.up), Time.deltaTime * 360.0f);

                transform.position = Vector3.MoveTowards(transform.position, ServeLocation.position, Time.deltaTime * speed);

                if (Vector3.Distance(transform.position, ServeLocation.position) < 0.3f)
                {
                    IdleTimer += Time.deltaTime;
                    if (IdleTimer > IdleResetTime)
                    {
                        IdleTimer = 0.0f;
                        SetState(BartenderState.Idle);
                        MoveSomewhereElse();
                    }
                }
                break;
        }
	}

    void MoveSomewhereElse()
    {
        // Rerolls until the index differs from the current one. With a single location the loop is
        // skipped and the same spot is used again.
        int newindex = Random.Range(0, MoveLocations.Count);

        while(newindex == CurrentIndex && MoveLocations.Count > 1)
        {
            newindex = Random.Range(0, MoveLocations.Count);
        }

        CurrentIndex = newindex;
        CurrentMoveLocation = MoveLocations[CurrentIndex];
        // The bartender faces its direction of travel while walking, and Idle replaces this with a
        // random look on arrival.
        CurrentMoveLook = CurrentMoveLocation.position - transform.position;
        FinishedMove = false;
    }

    public void PlayerWaved()
    {
        //see if he's in fucking front of you
        var playerlook = Camera.main.transform.position - transform.position;
        var ourlook = transform.forward;
        playerlook.y = 0;
        ourlook.y = 0;
        // Vector3.AngleBetween returns radians, so the 45 degree limit is converted. For example,
        // 0.5 radians (about 29 degrees) is under 0.785 and gets the bartender's attention, while
        // 1.0 does not.
        var angle = Vector3.AngleBetween(ourlook, playerlook);
        Debug.Log("Angle: " + angle);

        if (angle > 45 * Mathf.Deg2Rad)
            return;


        // This switches to HasAttention from any state, including MakingDrink and FlippedOff.
        SetState(BartenderState.HasAttention);
        IdleTimer = 0;
    }

    public bool PointedAt(GameObject PointingAt)
    {
        // A false return leaves ArmController's pointing timer running, so it tries again next
        // frame.
        if (CurrentState == BartenderState.HasAttention)
            return false;

        SetState(BartenderState.MakingDrink);
        FetchObject = PointingAt;

        return true;
    }

    public void SetState(BartenderState state)
    {
        // Calls with the current state are ignored, so IdleTimer resets and faces change only on a
        // real change.
        if (state == CurrentState)
            return;

        IdleTimer = 0;
        CurrentState = state;
        m_FaceSwapper.SetState(state);
    }
}
