/*
 * Each test feeds a script of typed commands to Program.Main, which runs until the input ends. The
 * test then checks the console lines it collected and the engine's static state, which is left
 * exactly as the last command left it. Each Play call rebuilds the scene by loading the splash
 * again. Engine statics such as the step count and pending invokes carry over between calls within
 * one test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test runs the example's Main on typed commands, then reads what it printed and the scene.
public class GameTests
{
	/// <summary>
	/// Eight seconds on the splash is 400 fixed steps of 0.02 s, after which the title screen is
	/// open and its buttons can be clicked.
	/// </summary>
	private const string Title = "wait 8\n", OnePlayer = Title + "click StartOnePlayer\n", TwoPlayers = Title + "click StartTwoPlayer\n";
	/// <summary>
	/// Output from every Play call in one test builds up in this one writer, so a later call's
	/// lines still include the earlier calls' lines.
	/// </summary>
	private readonly StringWriter output = new StringWriter();

	private string[] Play(string commands)
	{
		// The axes dictionary is static; without clearing it, keys typed in an earlier Play would
		// keep steering paddles.
		Input.axes.Clear();
		Console.SetIn(new StringReader(commands));
		Console.SetOut(output);
		Program.Main();
		// Each command adds one state line, and every sound played adds its clip name as a line of
		// its own.
		return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Several cups share a tag, so this returns the first match still in the scene.
	/// </summary>
	private static GameObject Find(string tag) => GameObject.FindGameObjectWithTag(tag);
	private static Vector3 At(string tag) => Find(tag).transform.position;
	private static Rigidbody Ball() => Find("Ball").GetComponent<Rigidbody>();

	[Fact]
	public void SplashLoadsTitleAfterEightSeconds()
	{
		Assert.Equal(new[] { "splash", "titlescreen" }, Play("wait 7.98\nwait 0.02\n"));
	}

	[Fact]
	public void TitleButtonsSetPlayersAndLoadTable()
	{
		foreach ((string button, int players) in new[] { ("StartTwoPlayer", 2), ("StartOnePlayer", 1) })
		{
			Assert.StartsWith("scene1 |", Play(Title + "click " + button + "\n")[^1]);
			Assert.Equal(players, GameManager.NumPlayers);
		}
	}

	[Fact]
	public void ServeWaitsThenPushesAlongX()
	{
		string[] lines = Play(TwoPlayers + "wait 1.5\nwait 0.1\n");
		// lines[^2] is the state after the 1.5 s wait (75 steps): the ball has not yet left its
		// start point.
		Assert.Contains("ball (0, 8, 0)", lines[^2]);
		Vector3 velocity = Ball().velocity;
		Assert.Equal(10f, Mathf.Abs(velocity.x), 3);
		Assert.InRange(velocity.z, -10f, 10f);
		Assert.Equal(Mathf.Sign(velocity.x), Mathf.Sign(At("Ball").x));
	}

	[Fact]
	public void PaddlesPushTheBallAwayAndContactsSound()
	{
		Assert.Contains("ping", Play(TwoPlayers + "wait 0.1\nhit PlayerOne\n"));
		Assert.Equal(10f, Ball().velocity.x, 3);
		string[] lines = Play(TwoPlayers + "wait 0.1\nhit PlayerTwo\nhit Ground\n");
		Assert.Equal(-10f, Ball().velocity.x, 3);
		Assert.Contains("pong", lines);
		Assert.Contains("bounce", lines);
	}

	[Fact]
	public void SlowBallIsPushedOnAndRiseIsCapped()
	{
		Play(TwoPlayers + "wait 1.6\n");
		Rigidbody ball = Ball();
		ball.velocity = new Vector3(0f, 30f, 0f);
		Time.Run(0.02f);
		// One step is expected to move the x speed 0.1 further in its direction: 0 becomes 0.1 and
		// -1 becomes -1.1. Rising y speed is capped at 10, while falling y speed is left alone.
		Assert.Equal(0.1f, ball.velocity.x, 3);
		Assert.Equal(10f, ball.velocity.y);
		ball.velocity = new Vector3(-1f, -30f, 0f);
		Time.Run(0.02f);
		Assert.Equal(-1.1f, ball.velocity.x, 3);
		Assert.Equal(-30f, ball.velocity.y);
	}

	[Theory]
	[InlineData("CupPlayerOne", "Score: 0 Score: 1")]
	[InlineData("CupPlayerTwo", "Score: 1 Score: 0")]
	public void CupScoresForTheOtherSideAfterTheWait(string cupTag, string scores)
	{
		Play(TwoPlayers + "wait 1.6\nhit " + cupTag + "\n");
		GameObject cup = Find(cupTag), ball = Find("Ball");
		// After 2.48 s (124 steps) the cup and ball must still exist; both must be gone on the
		// 125th step. Here == treats a destroyed object as null.
		Time.Run(2.48f);
		Assert.True(cup != null && ball != null);
		Time.Run(0.02f);
		GameManager manager = GameManager.instance;
		Assert.Equal(scores, manager.player1ScoreText.text + " " + manager.player2ScoreText.text);
		Assert.True(cup == null && ball == null && Find(cupTag) != null);
		Assert.Equal(new Vector3(0f, 8f, 0f), At("Ball"));
	}

	[Fact]
	public void OtherTriggerInTheWaitStillScoresTheCup()
	{
		Play(TwoPlayers + "wait 1.6\nhit CupPlayerOne\nhit CupPlayerTwo\n");
		GameObject cup = Find("CupPlayerOne"), ball = Find("Ball");
		Collider other = new GameObject("Net") { tag = "Net" }.AddComponent<Collider>();
		other.isTrigger = true;
		ball.SendMessage("OnTriggerEnter", other);
		Time.Run(2.5f);
		Assert.Equal("Score: 1", GameManager.instance.player2ScoreText.text);
		Assert.True(cup == null && Find("Ball") != null);
	}

	[Theory]
	[InlineData(TwoPlayers, "CupPlayerTwo", "Player 1 is Victorious!")]
	[InlineData(OnePlayer, "CupPlayerOne", "Computer is Victorious!")]
	[InlineData(TwoPlayers, "CupPlayerOne", "Player 2 is Victorious!")]
	public void FivePointsWinThenTitle(string start, string cupTag, string message)
	{
		string round = "wait 1.6\nhit " + cupTag + "\nwait 2.5\n";
		string[] lines = Play(start + string.Concat(Enumerable.Repeat(round, 5)) + "wait 3.98\nwait 0.02\n");
		// The winner's message must appear between other shown texts on exactly two state lines.
		// The title screen must load 4 s later.
		Assert.Equal(2, lines.Count(l => l.Contains(" | " + message + " | ")));
		Assert.Equal("titlescreen", lines[^1]);
	}

	[Fact]
	public void ShadowFollowsXAndZOnly()
	{
		Play(TwoPlayers + "wait 1.7\nhit CupPlayerOne\nwait 0.1\n");
		Vector3 ball = At("Ball");
		Assert.NotEqual(0f, ball.x);
		Assert.Equal(new Vector3(ball.x, 0f, ball.z), GameManager.instance.ballShadow.transform.position);
	}

	[Fact]
	public void KeysMoveAndTurnPaddlesWithinBounds()
	{
		Play(TwoPlayers + "key VerticalPlayer1 1\nkey HorizontalPlayer1 -1\nkey YawPlayer1 1\nkey PitchPlayer1 -0.5\n"
			+ "key VerticalPlayer2 -1\nkey HorizontalPlayer2 1\nwait 1\n");
		// After 50 steps, PlayerOne is expected to have moved from (-15, 5, 0) to (-15, 13, -9),
		// and PlayerTwo from (15, 5, 0) to (15, 3, 9).
		Assert.Equal(new Vector3(-15f, 13f, -9f), At("PlayerOne"));
		Assert.Equal(new Vector3(0f, 45f, -22.5f), Find("PlayerOne").transform.rotation.eulerAngles);
		Assert.Equal(new Vector3(15f, 3f, 9f), At("PlayerTwo"));
		Play(OnePlayer + "key HorizontalPlayer2 1\nwait 1\n");
		// With one player, PlayerTwo's horizontal key must leave its z at 0.
		Assert.Equal(0f, At("PlayerTwo").z);
	}

	[Fact]
	public void ComputerClosesATwelfthOfTheGapWhileTheBallIsShort()
	{
		Play(OnePlayer + "wait 0.02\n");
		// The first step closes a twelfth of the 3-unit gap to the ball's height of 8: 5 + 3/12 =
		// 5.25. The second expected value, 5.25 - 5.25/12 = 4.8125, is a twelfth of the gap to 0.
		Assert.Equal(new Vector3(15f, 5.25f, 0f), At("PlayerTwo"));
		Find("Ball").transform.position = new Vector3(16f, 8f, 6f);
		Time.Run(0.02f);
		Assert.Equal(new Vector3(15f, 4.8125f, 0f), At("PlayerTwo"));
	}

	[Fact]
	public void ScoredOnSideSwaysAtMostMaxSwayAStep()
	{
		Play(TwoPlayers + "wait 1.6\nhit CupPlayerTwo\nwait 2.5\n");
		Vector3 one = At("PlayerOne"), start = At("PlayerTwo"), two = start;
		for (int i = 0; i < 50; i++)
		{
			Time.Run(0.02f);
			Vector3 now = At("PlayerTwo");
			Assert.Equal(15f, now.x);
			Assert.InRange(now.y - two.y, -0.006f, 0.006f);
			Assert.InRange(now.z - two.z, -0.006f, 0.006f);
			two = now;
		}
		Assert.NotEqual(start, two);
		Assert.Equal(one, At("PlayerOne"));
	}

	[Fact]
	public void PauseStopsTheGameUntilPressedAgain()
	{
		string[] lines = Play(TwoPlayers + "wait 1.6\nclick Pause\nwait 1\nclick Pause\nwait 0.1\n");
		// From the end, the lines are: after the first click, after the 1 s wait, after the second
		// click, and after the 0.1 s wait. While timeScale is 0, Run does nothing, so the first
		// two lines must match.
		Assert.Contains(" | Paused | ", lines[^4]);
		Assert.Equal(lines[^4], lines[^3]);
		Assert.DoesNotContain("Paused", lines[^1]);
		Assert.NotEqual(lines[^3], lines[^1]);
		Assert.Equal(1f, Time.timeScale);
	}
}
