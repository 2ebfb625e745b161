/*
 * Handles main menu buttons: loading the Main scene, showing or hiding the credits panel, and
 * quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISystem : MonoBehaviour 
{
	
	public Camera MenuCamera;
	
	public GameObject CreditsScreen;
	
	public GameObject DefaultButton, CreditsButton;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	public void StartGame ()
	{
		Application.LoadLevel("Main");
		
	}
	
	public void ShowCredits ()
	{
		CreditsScreen.SetActive(true);
		
		// Moves keyboard or controller focus to the credits button so that navigation works inside
		// the panel that was just shown.
		EventSystem.current.SetSelectedGameObject(CreditsButton);
	}
	
		
		
	public void ReturnToMenu ()
	{
		CreditsScreen.SetActive(false);
		
		// Returns focus to the default menu button once the credits panel is hidden.
		EventSystem.current.SetSelectedGameObject(DefaultButton);
	}
		
		
		
	public void QuitGame ()
	{
		
		// Has no effect when running inside the editor.
		Application.Quit();
	}
		
		
}
