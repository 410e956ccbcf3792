// The host's part: builds the scenes' objects in code, with blank placeholders for art and sound,
// runs the stand-in engine's loop, and turns typed lines into time, keys, buttons and contacts.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		MonoBehaviour buttons = null;
		Application.levels["splash"] = () => new GameObject("Splash").AddComponent<SplashScreen>();
		Application.levels["titlescreen"] = () => buttons = new GameObject("Menu").AddComponent<MainMenuButton>();
		Application.levels["scene1"] = () => buttons = BuildTable();
		Application.LoadLevel("splash");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words.Length > 1 ? words[0] : "")
			{
			case "wait":
				Time.Run(float.Parse(words[1]));
				break;
			case "key":
				Input.axes[words[1]] = float.Parse(words[2]);
				break;
			case "click":
				// The buttons call the open scene's public methods.
				buttons?.GetType().GetMethod(words[1])?.Invoke(buttons, null);
				break;
			case "hit":
				Hit(words[1]);
				break;
			}
			Console.WriteLine(State());
		}
		return;
	}

	private static GameManager BuildTable()
	{
		GameObject ball = new GameObject("Ball", false) { tag = "Ball" };
		ball.transform.position = new Vector3(0f, 8f, 0f);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		BallHandler handler = ball.AddComponent<BallHandler>();
		handler.xMin = 5f;
		handler.yMax = 10f;
		handler.clipBounce = new AudioClip { name = "bounce" };
		handler.clipPing = new AudioClip { name = "ping" };
		handler.clipPong = new AudioClip { name = "pong" };

		PlayerController players = new GameObject("Players") { tag = "PlayerController" }.AddComponent<PlayerController>();
		players.PlayerOne = Solid("PlayerOne", -15f, 5f);
		players.PlayerTwo = Solid("PlayerTwo", 15f, 5f);
		Solid("Ground", 0f, 0f);
		for (int i = 0; i < 12; i++)
		{
			// Six cups a side, each a parent object with a child trigger.
			GameObject cup = Solid(i < 6 ? "CupPlayerOne" : "CupPlayerTwo", i < 6 ? -12f : 12f, 0f);
			cup.GetComponent<Collider>().isTrigger = true;
			cup.transform.parent = new GameObject("Cup").transform;
		}

		GameObject shadow = new GameObject("BallShadow");
		shadow.AddComponent<BallShadowFollow>();

		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.ball = ball;
		manager.ballShadow = shadow;
		manager.player1ScoreText = Label("Score: 0", true);
		manager.player2ScoreText = Label("Score: 0", true);
		manager.pauseText = Label("Paused", false);
		manager.gameOverText = Label("", false);
		return manager;
	}

	private static GameObject Solid(string tag, float x, float y)
	{
		GameObject solid = new GameObject(tag) { tag = tag };
		solid.transform.position = new Vector3(x, y, 0f);
		solid.AddComponent<Collider>();
		return solid;
	}

	private static Text Label(string text, bool shown)
	{
		Text label = new GameObject(text).AddComponent<Text>();
		label.text = text;
		label.enabled = shown;
		return label;
	}

	// The ball in play touches the object with that tag: a trigger, or else a collision.
	private static void Hit(string tag)
	{
		GameObject ball = GameObject.FindGameObjectWithTag("Ball"), other = GameObject.FindGameObjectWithTag(tag);
		Collider collider = other?.GetComponent<Collider>();
		if (ball == null || collider == null)
		{
			return;
		}
		if (collider.isTrigger)
		{
			ball.SendMessage("OnTriggerEnter", collider);
		}
		else
		{
			ball.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
		}
		return;
	}

	// The scene's name, the texts shown, and where the ball, its shadow and both paddles are.
	private static string State()
	{
		string state = Application.loadedLevelName;
		if (state != "scene1")
		{
			return state;
		}
		GameManager manager = GameManager.instance;
		foreach (Text text in new[] { manager.player1ScoreText, manager.player2ScoreText, manager.pauseText, manager.gameOverText })
		{
			state += text.enabled ? " | " + text.text : "";
		}
		return state + " | ball " + Where(GameObject.FindGameObjectWithTag("Ball")) + " | shadow " + Where(manager.ballShadow)
			+ " | paddles " + Where(GameObject.FindGameObjectWithTag("PlayerOne")) + " " + Where(GameObject.FindGameObjectWithTag("PlayerTwo"));
	}

	private static string Where(GameObject gameObject) => gameObject == null ? "none" : gameObject.transform.position.ToString();
}
