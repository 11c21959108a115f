/*
 * Lifts this object from a fixed low height into place, then spins it about y in half turns.
 * StartVisible puts it at the low y, waits delay, and tweens it to y 151 over 4 seconds. It then
 * starts RotateLoop, which sweeps 0 to 179.9 and then 180 to 359.9 degrees, 6 seconds each, and
 * checks _isRotateActive after each half.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Kairou01Script : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Seconds to hold at the low height before rising, scaled by Time.timeScale; 0 unless set in
	/// the inspector.
	/// </summary>
	public float delay;

	private bool _isRotateActive;

	public Kairou01Script()
	{
		_isRotateActive = true;
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(StartVisible());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator StartVisible()
	{
		Vector3 position = gameObject.transform.position;
		Vector3 current = gameObject.transform.position;
		current.y = -40.01173f;
		gameObject.transform.position = current;
		position.y = -40.01173f;
		Hash args = new Hash();
		args["position"] = position;
		iTween.MoveFrom(gameObject, args);
		yield return new WaitForSeconds(delay * Time.timeScale);
		// Only y changes, so x and z stay where the object was placed in the scene.
		position.y = 151;
		Hash args2 = new Hash();
		args2["position"] = position;
		args2["easeType"] = iTween.EaseType.easeInOutSine;
		args2["time"] = 4f * Time.timeScale;
		iTween.MoveTo(gameObject, args2);
		yield return new WaitForSeconds(4f * Time.timeScale);
		// Starts after the 4-second rise so the rotation does not overlap the lift tween.
		StartCoroutine_Auto(RotateLoop());
	}

	public virtual IEnumerator RotateLoop()
	{
		while (true)
		{
			Hash args = new Hash();
			args["rotation"] = new Vector3(0, 0, 0);
			// Each half turn first snaps to its start angle with RotateFrom, then RotateTo sweeps
			// linearly. The targets stop just short of 180 and 360 so the end angle never equals
			// the start.
			iTween.RotateFrom(gameObject, args);
			Hash args2 = new Hash();
			args2["rotation"] = new Vector3(0, 179.9f, 0);
			args2["easeType"] = iTween.EaseType.linear;
			args2["time"] = 6f * Time.timeScale;
			args2["looptype"] = "none";
			iTween.RotateTo(gameObject, args2);
			yield return new WaitForSeconds(6f * Time.timeScale);
			// The flag is checked only between half turns, so clearing it lets the current half
			// turn finish.
			if (!_isRotateActive) break;
			Hash args3 = new Hash();
			args3["rotation"] = new Vector3(0, 180f, 0);
			iTween.RotateFrom(gameObject, args3);
			Hash args4 = new Hash();
			args4["rotation"] = new Vector3(0, 359.9f, 0);
			args4["easeType"] = iTween.EaseType.linear;
			args4["time"] = 6f * Time.timeScale;
			args4["looptype"] = "none";
			iTween.RotateTo(gameObject, args4);
			yield return new WaitForSeconds(6f * Time.timeScale);
			if (!_isRotateActive) break;
		}
	}

	public virtual void Main()
	{
	}
}
