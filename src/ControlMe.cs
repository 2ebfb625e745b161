/*
 * Turns one pair of input axes into a smoothed rotation for one arm joint, chosen by the
 * serialized joint value. The elbow and wrist rotate in world space, the hand and fingers in local
 * space. The hand reads the elbow axes, and the disabled flag set by ControlsManager decides which
 * of the two responds. The finger joints can also switch the bartender to its flipped-off state.
 */
using UnityEngine;

public class ControlMe : MonoBehaviour {

	public bool disabled;
	public float movementSpeed;
	string horizontal;
	string vertical;

	public enum LimbJoint {Elbow, Wrist, Hand, Fingers};
	[SerializeField]
	private LimbJoint joint;
	public bool isolate;
	public bool isThumb;

    public Bartender TheBartender;


	Vector3 Movement;
	Vector3 HandPosition;

	// Use this for initialization
	void Start () {
		if(joint == LimbJoint.Elbow)
		{
			horizontal = "ElbowHorizontal";
			vertical = "ElbowVertical";
		}
		else if (joint == LimbJoint.Wrist) 
		{
			horizontal = "WristHorizontal";
			vertical = "WristVertical";
		}
		else if (joint == LimbJoint.Hand) 
		{
			horizontal = "ElbowHorizontal";
			vertical = "ElbowVertical";
		}
		else {
			horizontal = "RudeThrow";
			vertical = "FingersVertical";
		}
	}
	
	// Update is called once per frame
	void Update () {
		Movement.x = Input.GetAxis(horizontal); 
		Movement.y = Input.GetAxis(vertical);

		if(joint == LimbJoint.Hand)
		{
			// While disabled, the hand keeps its last pose from HandPosition, except while
			// RudeThrow is positive, when it turns to a fixed pose.
			if(disabled)
				if(Input.GetAxis("RudeThrow") > 0)
				{			
					Quaternion newRot = Quaternion.Euler (-180, 0, 25);
					transform.localRotation = Quaternion.Slerp (transform.localRotation, newRot, Time.deltaTime * 10); 
				}
				else
				{
					Quaternion newRot = Quaternion.Euler (HandPosition);
					transform.localRotation = Quaternion.Slerp (transform.localRotation, newRot, Time.deltaTime * 10); 
				}
			else
			{
				// Full horizontal deflection gives a 180 degree turn about x, and full vertical
				// deflection a 90 degree turn about y.
				HandPosition = new Vector3(-Movement.x * 180, Movement.y * 90, 0);
				Quaternion newRot = Quaternion.Euler (HandPosition);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, newRot, Time.deltaTime * 10); 
			}
		} 
		else if(joint != LimbJoint.Fingers)
		{
			// A disabled elbow or wrist keeps its current rotation.
			if(disabled)
				return;
			Quaternion newRot = Quaternion.Euler (-Movement.y * 90, 0, -Movement.x * 90);
			// Slerp by Time.deltaTime * 10 covers that fraction of the remaining turn each frame,
			// about a sixth at 60 frames a second.
			transform.rotation = Quaternion.Slerp (transform.rotation, newRot, Time.deltaTime * 10); 
		}
		else
		{
			// For the finger joints the horizontal axis is RudeThrow. When isolate is off, any
			// positive value sets the bartender to FlippedOff on every frame it is held.
			if(!isolate && Input.GetAxis(horizontal) > 0)
			{
				TheBartender.SetState(Bartender.BartenderState.FlippedOff);
				Quaternion newRot = Quaternion.Euler (-Movement.x * 90, 0, 0);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, newRot, Time.deltaTime * 10); 
			}
			else
			{
				// Thumbs ignore the vertical axis, so they ease back towards zero.
				if(isThumb)
					Movement.y = 0;
				Quaternion newRot = Quaternion.Euler (-Movement.y * 90, 0, 0);
				transform.localRotation = Quaternion.Slerp (transform.localRotation, newRot, Time.deltaTime * 10);
			}
		
		}
	}
}
