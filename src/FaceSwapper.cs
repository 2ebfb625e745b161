/*
 * Shows a bartender face by setting the main texture of the mesh's first material. SetState
 * narrows SpriteData to the entries for the new state and shows one of them at once. After the
 * shown entry's HowLong has passed, Update picks again at random from the same set, which can
 * repeat the same face.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaceSwapper : MonoBehaviour {

    [System.Serializable]
    public class SpriteInfo
    {
        public Texture TheSprite;
        public Bartender.BartenderState ShowWhen;
        public float HowLong = 5;
    }

    public List<SpriteInfo> SpriteData;
    public List<SpriteInfo> AvailableOptions;
    public SpriteInfo currentlyShowing;

    public SpriteRenderer renderMan;

    public MeshRenderer MeshRenderer;

    public float TimeShown;
	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
        float howlong = currentlyShowing.HowLong;

        // A duration of zero or less falls back to 5 seconds.
        if (howlong <= 0)
            howlong = 5;

        if (currentlyShowing != null && Time.time > TimeShown + howlong)
        {
            ShowFace();
        }
	}

    private void ShowFace()
    {
        // If a state has no entries, the previous face stays on screen.
        if (AvailableOptions.Count == 0)
            return;

        currentlyShowing = AvailableOptions[Random.Range(0, AvailableOptions.Count)];
        MeshRenderer.materials[0].SetTexture("_MainTex", currentlyShowing.TheSprite);
        TimeShown = Time.time;
    }

    public void SetState(Bartender.BartenderState state)
    {
        AvailableOptions.Clear();
        foreach(var info in SpriteData)
        {
            if(info.ShowWhen == state)
            {
                AvailableOptions.Add(info);
            }
        }

        ShowFace();
    }
}
