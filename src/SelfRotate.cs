/*
 * Spins about the y axis at 10*Speed degrees per second, 30 by default.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
	public int Speed = 3;

	void Update ()
	{
		this.transform.Rotate (0.0f, Time.deltaTime * 10.0f * Speed, 0.0f);
	}
}
