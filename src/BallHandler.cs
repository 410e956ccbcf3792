using UnityEngine;

public class BallHandler : MonoBehaviour
{
	public float ballSpeed = 500f;
	public float xMin;
	public float yMax;
	public AudioClip clipBounce;
	public AudioClip clipPing;
	public AudioClip clipPong;

	private bool isInPlay;
	private bool isInScoringAnimation;

	private Collider otherCup;

	private void Start()
	{
		// Kinematic keeps the ball frozen at its spawn point until InitSpeed runs 1.5 seconds
		// later.
		rigidbody.isKinematic = true;
		Invoke("InitSpeed", 1.5f);
	}
	private void InitSpeed()
	{
		isInPlay = true;
		rigidbody.isKinematic = false;
		// Sends the ball toward either side at random, with a random sideways push of up to
		// ballSpeed either way.
		rigidbody.AddForce(Choose(ballSpeed, -ballSpeed), 0f,
			Random.Range(-ballSpeed, ballSpeed));
	}

	private float Choose(float num1, float num2)
	{
		// Helper method, randomly select a float
		return (Random.Range(0f, 1f) < 0.5f) ? num1 : num2;
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "PlayerOne")
		{
			// PlayerOne's paddle always pushes the ball toward +x, PlayerTwo's toward -x.
			rigidbody.AddForce(ballSpeed, 0f, 0f);
			GetComponent<AudioSource>().PlayOneShot(clipPing);
		}
		else if (other.gameObject.tag == "PlayerTwo")
		{
			rigidbody.AddForce(-ballSpeed, 0f, 0f);
			GetComponent<AudioSource>().PlayOneShot(clipPong);
		}
		else if (other.gameObject.tag == "Ground")
		{
			GetComponent<AudioSource>().PlayOneShot(clipBounce);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// The first cup entered is the one scored; later triggers in the wait are ignored.
		if (isInScoringAnimation)
		{
			return;
		}

		// If the ball hits a player's cup, the other player just scored
		switch (other.gameObject.tag)
		{
		case "CupPlayerOne":
			isInPlay = false;
			isInScoringAnimation = true;
			rigidbody.velocity = Vector3.zero;
			otherCup = other;

			// Wait a bit before doing anything
			Invoke("TriggerScore", 2.5f);
			break;
		case "CupPlayerTwo":
			isInPlay = false;
			isInScoringAnimation = true;
			rigidbody.velocity = Vector3.zero;
			otherCup = other;

			// Wait a bit before doing anything
			Invoke("TriggerScore", 2.5f);
			break;
		}
	}

	private void FixedUpdate()
	{
		if (isInPlay)
		{
			// Moving in the x-axis, can't go too slow
			float xVelocity = rigidbody.velocity.x;
			if (Mathf.Abs(xVelocity) < xMin)
			{
				// Mathf.Sign returns 1 for zero, so a ball with no x speed is pushed toward +x.
				rigidbody.AddForce(xMin * Mathf.Sign(xVelocity), 0f, 0f);
			}

			// Just can't go too high
			if (rigidbody.velocity.y > yMax)
			{
				// Only upward speed is capped; falling speed is left alone.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, yMax,
					rigidbody.velocity.z);
			}
		}
	}

	private void TriggerScore()
	{
		// A hit on PlayerOne's cup scores for PlayerTwo, and the reverse.
		switch (otherCup.gameObject.tag)
		{
		case "CupPlayerOne":
			GameManager.instance.PlayerScored(GameManager.Player.PlayerTwo);
			// Removes the cup's parent object, so each cup can score only once.
			Destroy(otherCup.gameObject.transform.parent.gameObject);
			break;
		case "CupPlayerTwo":
			GameManager.instance.PlayerScored(GameManager.Player.PlayerOne);
			Destroy(otherCup.gameObject.transform.parent.gameObject);
			break;
		}

		// Destroy itself
		Destroy(this.gameObject);
		return;
	}
}
