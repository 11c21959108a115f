/*
 * Spins this object about y in two 5-second half turns, forever. On a collision it swaps which of
 * two assigned objects is shown. Start hides @object[0] and starts RotateLoop. OnCollisionEnter
 * shows @object[0], hides @object[1], and sends noticeMessage to noticeObject when both are set.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Kairou02Script : UnityEngine.MonoBehaviour
{
	public GameObject[] @object;

	public GameObject noticeObject;

	public string noticeMessage;

	private bool _isRotateActive;

	public Kairou02Script()
	{
		@object = new GameObject[2];
		_isRotateActive = true;
	}

	public virtual void Start()
	{
		// Both @object slots must be assigned in the inspector; the constructor only sizes the
		// array to two.
		@object[0].active = false;
		StartCoroutine_Auto(RotateLoop());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator RotateLoop()
	{
		while (true)
		{
			Hash args = new Hash();
			args["rotation"] = new Vector3(0, 0, 0);
			iTween.RotateFrom(gameObject, args);
			Hash args2 = new Hash();
			args2["rotation"] = new Vector3(0, 179.9f, 0);
			args2["easeType"] = iTween.EaseType.linear;
			// Half turns take 5 seconds here. Each ends at 179.9 or 359.9 so the target differs
			// from the snapped start angle.
			args2["time"] = 5f * Time.timeScale;
			args2["looptype"] = "none";
			iTween.RotateTo(gameObject, args2);
			yield return new WaitForSeconds(5f * Time.timeScale);
			if (!_isRotateActive) break;
			Hash args3 = new Hash();
			args3["rotation"] = new Vector3(0, 180f, 0);
			iTween.RotateFrom(gameObject, args3);
			Hash args4 = new Hash();
			args4["rotation"] = new Vector3(0, 359.9f, 0);
			args4["easeType"] = iTween.EaseType.linear;
			args4["time"] = 5f * Time.timeScale;
			args4["looptype"] = "none";
			iTween.RotateTo(gameObject, args4);
			yield return new WaitForSeconds(5f * Time.timeScale);
			if (!_isRotateActive) break;
		}
	}

	public virtual void OnCollisionEnter(Collision coll)
	{
		@object[0].active = true;
		@object[1].active = false;
		// Every collision repeats the swap and resends the message. noticeObject needs a
		// parameterless method with that name.
		if (noticeObject != null && noticeMessage != null) noticeObject.SendMessage(noticeMessage);
	}

	public virtual void Main()
	{
	}
}
