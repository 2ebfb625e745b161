/*
 * On its first trigger contact with anything not tagged Liquid and not named Drink_Beer, reports
 * GraspSuccess to the sway object and parents itself to the touching object, so it follows that
 * object. Later contacts are ignored.
 */
using UnityEngine;

public class MelvelorPickMeUp : MonoBehaviour {

    public bool PickUpAble;
    public bool DunBeenTouched;
    public Transform TouchedBy;
    private TheSwayy sway;
	// Use this for initialization
	void Start () {
        sway = GameObject.FindObjectOfType<TheSwayy>();
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.gameObject.tag == "Liquid" || col.gameObject.name == "Drink_Beer")
		{
			return;
		}
        if (!DunBeenTouched)
        {
            DunBeenTouched = true;
            sway.GraspSuccess();
            TouchedBy = col.gameObject.transform;
            this.transform.parent = TouchedBy;
        }
	}
}
