/*
 * Holds a static reference to the scene's manager, spawns balls from a prefab and points the
 * shadow at each new one, and keeps the score. A score call raises the scorer's count and label,
 * intoxicates the other player through the scene's PlayerController, then either ends the game
 * once a side reaches five or spawns the next ball. Game over shows the winner and returns to the
 * title scene four seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public enum Player { PlayerOne, PlayerTwo };

	/// <summary>
	/// Static, so the menu's choice carries across the scene load; 1 makes PlayerTwo
	/// computer-controlled.
	/// </summary>
	public static int NumPlayers = 1;

	public GameObject ball;
	public GameObject activeBall;
	public GameObject ballShadow;

	public Text player1ScoreText, player2ScoreText;
	public Text pauseText, gameOverText;
	
	private int player1Score, player2Score;

	private void Awake()
	{
		// Set in Awake so the ball can reach the manager through GameManager.instance when it
		// scores.
		instance = this;
		return;
	}

	private void Start()
	{
		pauseText.enabled = false;

		// Place the first ball
		PlaceBall();

		return;
	}
	
	public void PlayerScored(Player player)
	{
		print(player + " Scored");

		// Update the score
		int playerIndex = 0;
		if (player == Player.PlayerOne)
		{
			player1Score++;
			player1ScoreText.text = "Score: " + player1Score;

			// Indexes of PlayerController.intoxication1/2
			playerIndex = 2;
		}
		else if (player == Player.PlayerTwo)
		{
			player2Score++;
			player2ScoreText.text = "Score: " + player2Score;

			playerIndex = 1;
		}
		else
		{
			Debug.LogError("Nobody scored?");
		}

		GameObject.FindGameObjectWithTag("PlayerController")
			.GetComponent<PlayerController>().IntoxicatePlayer(playerIndex);

		// Did anyone score five times? If so, game over
		if (player1Score >= 5)
		{
			GameOver(Player.PlayerOne);
		}
		else if (player2Score >= 5)
		{
			GameOver(Player.PlayerTwo);
		}
		else
		{
			// Place the next ball
			PlaceBall();
		}
		return;
	}

	private void GameOver(Player winner)
	{
		string playerName = string.Empty;
		if (winner == Player.PlayerOne)
		{
			playerName = "Player 1";
		}
		else if (winner == Player.PlayerTwo)
		{
			// In one-player mode the second side is the AI, so it is named Computer.
			playerName = NumPlayers == 2 ? "Player 2" : "Computer";
		}

		gameOverText.enabled = true;
		gameOverText.text = string.Format("{0} is Victorious!",
		                                  playerName);

		// Go back to main menu after a delay
		Invoke("GotoMainMenu", 4f);
	}

	private void GotoMainMenu()
	{
		Application.LoadLevel("titlescreen");
		return;
	}

	private void PlaceBall()
	{
		// Place a new ball at the prefab's position
		activeBall = (GameObject)Instantiate(ball);
		ballShadow.GetComponent<BallShadowFollow>().ball = activeBall;
		return;
	}

	public void Pause()
	{
		// Toggle paused
		Time.timeScale = 1f - Time.timeScale;
		pauseText.enabled = !pauseText.enabled;
		return;
	}
}
