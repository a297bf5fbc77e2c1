/*
 * Debug behaviour: R deletes every PlayerPrefs key, and E logs the duration of the next
 * DialogTimes entry, wrapping count back to 0 past the end.
 */
using UnityEngine;

public class test : MonoBehaviour
{
	public enum TestType { Wolf, Squirrel, Mushroom, Damage, Crush, Spring, Play, Exit }

	public TestType Type;
	public int count;
	public DialogTimes[] _times;

	private AudioController _audio;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			PlayerPrefs.DeleteAll();
		}
		else if (Input.GetKeyDown(KeyCode.E))
		{
			Play();
		}
	}

	public void Play()
	{
		if (count >= _times.Length)
		{
			count = 0;
		}

		// StartTime 2 and EndTime 5 with count 0 logs "Wolf = 0 time is 3".
		Debug.Log(string.Concat(Type, " = ", count, " time is ", (_times[count].EndTime - _times[count].StartTime).ToString()));
		count++;
	}
}
