/*
 * When the scene starts, this waits 0.1 seconds multiplied by Time.timeScale, then asks the
 * ConveyorStartPos object to start nine suitcases moving.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Airport05Script : UnityEngine.MonoBehaviour
{
	public Airport05Script()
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
		int suitcaseNum = 9;
		// The receiving AirportConveyorScript holds ten suitcases and ten waits, so any count up
		// to ten is valid.
		conveyor.SendMessage("StartSuitcaseAnimation", suitcaseNum);
	}

	public virtual void Main()
	{
	}
}
