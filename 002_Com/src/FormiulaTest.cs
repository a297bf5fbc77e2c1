/*
 * Debug tool that plots number sequences on a LineRenderer and labels each point with a TextMesh.
 * Start creates 100 hidden label copies. R plots i² − (i−1) + Base and E plots 3i for i from 1 to
 * 20, clearing earlier points first. Each AddPoint redraws every point and its label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FormiulaTest : MonoBehaviour
{
	public float GemRequireFactor;
	public float GemRequireBase;

	public int Plus;
	public int Base;

	public LineRenderer Line;
	public GameObject Text;

	public PowerupType[] Powerups;

	private List<Vector2> _pointsList = new List<Vector2>();
	private List<GameObject> _textList = new List<GameObject>();

	private void Awake()
	{
	}

	private void Start()
	{
		CreateTextList();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F))
		{
			TestStruct();
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			ClearDate();

			int value = 1;

			for (int i = 1; i < 21; i++)
			{
				// The value is i² − i + 1 before Base, so i=1 gives 1 and i=3 gives 9 − 2 = 7.
				value = Mathf.FloorToInt((Mathf.Pow(i, 2) - (i-1)));
				value += Base;

				AddPoint(i, value);
			}
		}

		if (Input.GetKeyDown(KeyCode.E))
		{
			ClearDate();

			int value = Mathf.FloorToInt(GemRequireBase);

			for (int i = 1; i < 21; i++)
			{
				// i=20 plots y=60.
				value = Mathf.FloorToInt(3 * i) ; 

				AddPoint(i, value);
			}
		}

		if(Input.GetKeyDown(KeyCode.T))
		{

		}
	}

	private void AddPoint(float X, float Y)
	{
		_pointsList.Add(new Vector2(X, Y));
		// The whole diagram is redrawn on every add, so 20 points mean 1+2+…+20 position writes.
		ShowDiagram();
	}

	private void ClearDate()
	{
		_pointsList.Clear();
		ShowDiagram();

		foreach(GameObject item in _textList)
		{
			item.SetActive(false);
		}
	}

	private void ShowDiagram()
	{
		float endHigth = 0;
		float addApercent = 0;

		for (int i = 0; i < _pointsList.Count; i++)
		{
			// Points fill line indices 0 to Count−1. positionCount is not changed here, so it
			// comes from the component settings.
			Line.SetPosition(i, _pointsList[i]);

			if (i != 0)
			{
				// Percent change from the previous point: going from 3 to 7 gives 4 / 0.03 ≈
				// 133.3.
				float onePercent = _pointsList[i - 1].y;
				onePercent /= 100;
				float sum = _pointsList[i].y - _pointsList[i - 1].y;
				addApercent = sum / onePercent;
			}

			endHigth += addApercent;

			endHigth = _pointsList[i].y*5;

			// The label uses a 1-based index, for example " ( 3 ) 0 + 7" when Plus is 0.
			ShowText(i, _pointsList[i], string.Concat(" ( ", (i + 1).ToString(),  " ) ", Plus, " + ", _pointsList[i].y.ToString()));
		}
	}

	private void CreateTextList()
	{
		// 100 labels cap how many points can be shown, because ShowText indexes this list by point
		// index.
		for(int i=0;i<100;i++)
		{
			GameObject label = Instantiate(Text);
			_textList.Add(label);
			label.SetActive(false);
		}
	}

	private void ShowText(int Index, Vector3 Pos, string Text)
	{
		GameObject label = _textList[Index];
		// The label is shifted by −1 on z, off the plane of the line.
		Pos.z -= 1;

		label.transform.position = Pos;
		label.GetComponent<TextMesh>().text =Text;
		label.SetActive(true);
	}

	private void Calling()
	{
		Debug.Log("Call");
	}

	private void TestStruct()
	{
		
	}
}
