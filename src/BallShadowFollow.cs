/*
 * Each physics step, copies the assigned ball's x and z onto the shadow, keeping the shadow's own
 * height.
 */
using UnityEngine;

public class BallShadowFollow : MonoBehaviour
{
	public GameObject ball;

	private void FixedUpdate()
	{
		if (ball != null)
		{
			transform.position = new Vector3(ball.transform.position.x,
				transform.position.y, ball.transform.position.z);
		}
		return;
	}
}
