/*
 * Spins the object about z and cycles a circular colored bar through four stages.
 */
using UnityEngine;

public class CircularColoredBarSpinner : MonoBehaviour
{
	public float speed = 1f;
	CircularColoredBar coloredBar;
	float time;

	void Awake()
	{
		coloredBar = GetComponent<CircularColoredBar>();
	}

	void Update()
	{
		time += Time.deltaTime * speed;

		transform.Rotate(0f, 0f, speed * Time.deltaTime * 60f);

		float value1 = 0, value2 = 0, value3 = 0;

		// Stages fill the values in turn, then value1 drains; e.g. time 2.5 gives 1, 1, 0.5.
		if(time >= 0 && time < 1f)
			value1 = time;
		else if(time >= 1f && time < 2f)
		{
			value1 = 1f;
			value2 = time - 1f;
		}
		else if (time >= 2f && time < 3f)
		{
			value1 = 1f;
			value2 = 1f;

			value3 = time - 2f;
		}
		else if (time >= 3f && time < 4f)
		{
			value1 = 1 - (time - 3f);
		}
		else
		{
			// Past four, time resets and this frame all values stay zero.
			time = 0;
		}

		// Values are inverted, so a filled stage is passed as 0.
		coloredBar.Set(0, 1f - value1, 1f - value2, 1f - value3);
	}
}
