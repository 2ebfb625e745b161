/*
 * Switches input between entries 0 and 2 of controllables, so the array needs at least three
 * entries. Holding ElbowToHand disables 0 and enables 2, HandToElbow does the reverse, and the
 * flags stay as they are after release. BackToMenu loads the MainMenu scene.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour {

	public ControlMe[] controllables;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
            if (Input.GetButton("ElbowToHand"))
            {
                controllables[0].disabled = true;
                controllables[2].disabled = false;
            }
            else if (Input.GetButton("HandToElbow"))
            {
                controllables[0].disabled = false;
                controllables[2].disabled = true;
            }
		if (Input.GetButton ("BackToMenu")) {
			Application.LoadLevel("MainMenu");
		}

	}
}
