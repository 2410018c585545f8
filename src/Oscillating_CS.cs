/*
 * Sways the object around its local origin with two sine waves of amplitude 0.35 on x and y.
 */
using UnityEngine;
using DG.Tweening;

public class Oscillating_CS : MonoBehaviour
{
	Vector3 speed = new Vector3(1f, 0f, 0f);
	float yPeriod = 1.5f;
	float xPeriod = 3.7f;

	void Start()
	{

		InvokeRepeating("NewRandomPos", 0f, 0.3f);
	}

	Vector3 nextPos;

	float timeElapsedX = 0;
	float timeElapsedY = 0;

	public void NewRandomPos()
	{
		nextPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), transform.position.z);
	}


	void Update()
	{
		// Adding π/period per second makes one full cycle last twice the period, for example 7.4 s
		// on x and 3 s on y.
		timeElapsedX += Time.deltaTime * Mathf.PI / xPeriod;
		timeElapsedY += Time.deltaTime * Mathf.PI / yPeriod;

		transform.localPosition = new Vector3(0.35f * Mathf.Sin(timeElapsedX), 0.35f * Mathf.Sin(timeElapsedY), 0);
	}
}
