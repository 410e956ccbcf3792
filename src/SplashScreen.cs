/*
 * Shows the splash scene for eight seconds, then loads the title screen.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	private void Start()
	{
		Invoke("GoToMainMenu", 8f);
	}
	
	private void GoToMainMenu()
	{
		Application.LoadLevel("titlescreen");
		return;
	}
}
