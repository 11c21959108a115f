/*
 * ForSuperBall is a coroutine. It sets the close delay of the elevator script on the first target
 * to zero, waits briefly, then opens that elevator's door.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SBAppend12 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend12()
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
		elevatorScript.closeDelay = 0;
		
		// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the pause near 0.1
		// real seconds at any nonzero time scale.
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		
		elevatorScript.OpenDoor();
	}

}
