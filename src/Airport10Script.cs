/*
 * After a short wait at start, finds ConveyorStartPos and, if it exists, asks it to animate nine
 * suitcases along the conveyor.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Airport10Script : UnityEngine.MonoBehaviour
{
	public Airport10Script()
	{
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(StartConveyor());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator StartConveyor()
	{
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		GameObject conveyor = GameObject.Find("ConveyorStartPos");
		// When the scene has no conveyor object, the coroutine simply ends and nothing is sent.
		if (conveyor == null) yield break;
		int suitcaseNum = 9;
		conveyor.SendMessage("StartSuitcaseAnimation", suitcaseNum);
	}

	public virtual void Main()
	{
	}
}
