/*
 * Menu button handlers set the static player count on GameManager, then load the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour
{
	public void StartOnePlayer()
	{
		GameManager.NumPlayers = 1;
		this.GoToGame();
		return;
	}

	public void StartTwoPlayer()
	{
		GameManager.NumPlayers = 2;
		this.GoToGame();
		return;
	}

	public void GoToGame()
	{
		// Load the level
		Application.LoadLevel("scene1");

		return;
	}
}
