/*
 * ForSuperBall clears the elevator script's close delay on the first target, waits about 0.8
 * seconds, then calls OpenDoor and SetAutoClose.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SBAppend18 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend18()
	{
        targetObjects = new GameObject[1];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator ForSuperBall()
	{
		AirportElevatorScript elevatorScript = (AirportElevatorScript) targetObjects[0].GetComponent("AirportElevatorScript");
		// The delay is zeroed before the wait, so it is already in effect when OpenDoor runs.
		elevatorScript.closeDelay = 0;
		
		yield return new WaitForSeconds(0.8f * Time.timeScale);
		
		elevatorScript.OpenDoor();
		// SetAutoClose comes after OpenDoor, with the door already opened.
		elevatorScript.SetAutoClose();
	}

}
