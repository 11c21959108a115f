/*
 * Drives a pair of elevator doors with iTween. If closeDelay is positive, Start snaps the doors
 * open at z of -70 and 70 and closes them after that delay. Otherwise they count as closed.
 * OpenDoor and CloseDoor slide both doors between those positions and (0,0,0). Both check
 * isOpened, so calling either one twice does nothing. SetAutoClose arms a FixedUpdate counter that
 * later calls CloseDoor.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AirportElevatorScript : UnityEngine.MonoBehaviour
{
	public float closeDelay;

	private GameObject objDoor1;

	private GameObject objDoor2;

	/// <summary>
	/// Zero means no auto-close is pending. Any other value counts physics steps since
	/// SetAutoClose.
	/// </summary>
	private int timer;

	private int frameRate;

	private bool isOpened;

	public AirportElevatorScript()
	{
		closeDelay = 2f;
		frameRate = 60;
	}

	public virtual void Awake()
	{
		objDoor1 = GameObject.Find("EvDoor01");
		objDoor2 = GameObject.Find("EvDoor02");
	}

	public virtual IEnumerator Start()
	{
		// A closeDelay of zero or less skips the opening pose entirely.
		if (!(closeDelay <= 0))
		{
			isOpened = true;
			Vector3 door1Pos = objDoor1.transform.position;
			door1Pos.z = -70;
			objDoor1.transform.position = door1Pos;
			Vector3 door2Pos = objDoor2.transform.position;
			door2Pos.z = 70;
			objDoor2.transform.position = door2Pos;
			yield return new WaitForSeconds(closeDelay * Time.timeScale);
			CloseDoor();
		}
		else isOpened = false;
	}

	public virtual void FixedUpdate()
	{
		if (timer == 0) return;
		timer++;
		int closeTime = UnityScript.Lang.UnityBuiltins.parseInt(15 * Time.timeScale);
		// Both sides are cut to whole numbers. With a 0.02 fixed step and timeScale 1, closeTime
		// is 15 and the doors close when timer reaches 750.
		if (UnityScript.Lang.UnityBuiltins.parseInt(timer * Time.fixedDeltaTime) == closeTime)
		{
			CloseDoor();
			timer = 0;
		}
	}

	public virtual void CloseDoor()
	{
		Debug.Log("CloseF");
		// isOpened flips as soon as the tweens start, not when the doors arrive, so a second call
		// during the motion is ignored.
		if (!isOpened) return;
		Debug.Log("Close");
		Hash args = new Hash();
		args["position"] = new Vector3(0, 0, 0);
		args["movetopath"] = false;
		args["easeType"] = iTween.EaseType.easeInOutSine;
		args["time"] = 2f * Time.timeScale;
		iTween.MoveTo(objDoor1, args);
		Hash args2 = new Hash();
		args2["position"] = new Vector3(0, 0, 0);
		args2["movetopath"] = false;
		args2["easeType"] = iTween.EaseType.easeInOutSine;
		args2["time"] = 2f * Time.timeScale;
		iTween.MoveTo(objDoor2, args2);
		isOpened = false;
	}

	public virtual void OpenDoor()
	{
		if (isOpened) return;
		Debug.Log("Open");
		Hash args = new Hash();
		args["position"] = new Vector3(0, 0, -70f);
		args["movetopath"] = false;
		args["easeType"] = iTween.EaseType.easeInOutSine;
		args["time"] = 2f * Time.timeScale;
		iTween.MoveTo(objDoor1, args);
		Hash args2 = new Hash();
		args2["position"] = new Vector3(0, 0, 70f);
		args2["movetopath"] = false;
		args2["easeType"] = iTween.EaseType.easeInOutSine;
		args2["time"] = 2f * Time.timeScale;
		iTween.MoveTo(objDoor2, args2);
		isOpened = true;
		// Needs an AudioSource on this object; the sound plays only when the doors actually start
		// opening.
		gameObject.GetComponent<AudioSource>().Play();
	}

	public virtual void SetAutoClose()
	{
		// Calling this again while a close is pending restarts the count.
		timer = 1;
	}

	public virtual void Main()
	{
	}
}
