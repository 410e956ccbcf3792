/*
 * Moves both paddles each physics step. It first adds a random drunken drift to both, then applies
 * player one's axes, then either player two's axes or, in one-player mode, a simple AI that chases
 * the ball, and finally clamps both to the play area. Intoxication levels rise by a fixed amount
 * per cup through IntoxicatePlayer, which GameManager calls when the other side scores. Higher
 * levels make the random sway grow faster.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public float speed = 15f;
	public float maxRotation = 45f;
	public float maxSway = 0.006f;
	public GameObject PlayerOne;
    public GameObject PlayerTwo;

	public GameObject Ball;

	/// <summary>
	/// Added to a player's intoxication on each cup; that level is the half-width of the random
	/// range drawn from each step, so after three cups the draws fall in [-0.3, 0.3].
	/// </summary>
	private float cupIntoxValue = 0.1f;

	private float intoxication1;
	private float currentSwayRotation1;
	private float currentSwayMagnitude1;

	private float intoxication2;
	private float currentSwayRotation2;
	private float currentSwayMagnitude2;

	/// <summary>
	/// Clamps z to [-9, 9] and y to [3, 13] independently; x is left alone, as nothing in this
	/// class moves paddles along x.
	/// </summary>
	private void StayInBounds(GameObject gameObject)
	{
		// Don't go out of bounds
		if (gameObject.transform.position.z < -9)
		{
			gameObject.transform.position = new Vector3(
				gameObject.transform.position.x,
				gameObject.transform.position.y,
				-9);
		}
        else if (gameObject.transform.position.z > 9)
        {
            gameObject.transform.position = new Vector3(
                gameObject.transform.position.x,
                gameObject.transform.position.y,
                9);
        }
        if (gameObject.transform.position.y < 3)
        {
            gameObject.transform.position = new Vector3(
                gameObject.transform.position.x,
                3,
                gameObject.transform.position.z);
        }
        else if (gameObject.transform.position.y > 13)
        {
            gameObject.transform.position = new Vector3(
                gameObject.transform.position.x,
                13,
                gameObject.transform.position.z);
        }
	}

	private void FixedUpdate()
	{
		// Runs before input, so StayInBounds at the end also corrects any drift past the edges.
		this.ApplyIntoxication();

		// The vertical axis moves along world y and the horizontal along z; at speed 15 a fully
		// held axis covers 15 units per second.
		Vector3 movement = new Vector3(0,
                                       Input.GetAxis("VerticalPlayer1"),
		                               Input.GetAxis("HorizontalPlayer1"))
							* Time.deltaTime * speed;
        PlayerOne.transform.Translate(movement, Space.World);

		// Rotation is set outright from the axis values rather than accumulated, so releasing the
		// stick returns the paddle to level; full deflection gives maxRotation degrees.
		float yRot = Input.GetAxis("YawPlayer1") * maxRotation;
		float xRot = Input.GetAxis("PitchPlayer1") * maxRotation;
        PlayerOne.transform.rotation = Quaternion.Euler(0f, yRot, xRot);

		StayInBounds(PlayerOne);

		if (GameManager.NumPlayers == 2)
		{
			//2 player mode
			movement = new Vector3(0,
                                   Input.GetAxis("VerticalPlayer2"),
			                       Input.GetAxis("HorizontalPlayer2"))
						* Time.deltaTime * speed;
            PlayerTwo.transform.Translate(movement, Space.World);

			yRot = Input.GetAxis("YawPlayer2") * maxRotation;
			xRot = Input.GetAxis("PitchPlayer2") * maxRotation;
            PlayerTwo.transform.rotation = Quaternion.Euler(0f, yRot, xRot);
		}
		else
		{
			//1 player AI mode

			// Only follow the active ball if it's in their lane
			float z = 0f, y = 0f;
			// With no ball, or with the ball at or past PlayerTwo's x, the target stays at y 0, z
			// 0, so the AI drifts back to the centre, with y then clamped up to 3.
			if (GameManager.instance.activeBall != null)
			{
				if (GameManager.instance.activeBall.transform.position.x <
				    PlayerTwo.transform.position.x)
				{
					y = GameManager.instance.activeBall.transform.position.y;
					z = GameManager.instance.activeBall.transform.position.z;
				}
			}

			float yFinal = y - PlayerTwo.transform.position.y;
			float zFinal = z - PlayerTwo.transform.position.z;

			// Moves one twelfth of the remaining gap each step, an easing chase: a 12-unit gap
			// closes by 1 unit, then by 11/12 of a unit, and so on.
			PlayerTwo.transform.Translate(new Vector3(0, yFinal/12f, zFinal/12f), Space.World);
		}
		
		// Don't go out of bounds
        StayInBounds(PlayerTwo);
	}


	/// <summary>
	/// The sway angle takes a random walk in steps up to 0.9 times the intoxication level. The
	/// magnitude walks in steps up to 0.02 times that level and is clamped to plus or minus
	/// maxSway. Each paddle is then nudged by a unit y-z vector at that angle times the magnitude,
	/// and a negative magnitude reverses the direction. At zero intoxication both values stay zero,
	/// so there is no sway.
	/// </summary>
	public void ApplyIntoxication()
	{
		//player 1
		float swayRotationChange1 = UnityEngine.Random.Range(-intoxication1, intoxication1);
		float swayMagnitudeChange1 = UnityEngine.Random.Range(-intoxication1, intoxication1);

		//player 2
		float swayRotationChange2 = UnityEngine.Random.Range(-intoxication2, intoxication2);
		float swayMagnitudeChange2 = UnityEngine.Random.Range(-intoxication2, intoxication2);

		currentSwayRotation1 += swayRotationChange1 * 0.9f;
		currentSwayMagnitude1 += swayMagnitudeChange1 * 0.02f;

		currentSwayRotation2 += swayRotationChange2 * 0.9f;
		currentSwayMagnitude2 += swayMagnitudeChange2 * 0.02f;

		currentSwayMagnitude1 = Mathf.Clamp(currentSwayMagnitude1, -maxSway, maxSway);
		currentSwayMagnitude2 = Mathf.Clamp(currentSwayMagnitude2, -maxSway, maxSway);

		PlayerOne.transform.Translate(new Vector3(
			0f,
			Mathf.Sin(currentSwayRotation1),
			Mathf.Cos(currentSwayRotation1)).normalized
			* currentSwayMagnitude1, Space.World);

		PlayerTwo.transform.Translate(new Vector3(
			0f,
			Mathf.Sin(currentSwayRotation2),
			Mathf.Cos(currentSwayRotation2)).normalized
			* currentSwayMagnitude2, Space.World);
	}


	/// <summary>
	/// Index 1 raises player one's level and 2 raises player two's; any other value changes
	/// nothing.
	/// </summary>
	public void IntoxicatePlayer(int playerIndex)
	{
		if (playerIndex == 1) 
		{
			intoxication1 += cupIntoxValue;
		}
		else if (playerIndex == 2) 
		{
			intoxication2 += cupIntoxValue;
		}
	}
}
