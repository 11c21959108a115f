/*
 * Tweens this object from moveFrom to moveTo after delay seconds. When isRepeat is set, it keeps
 * shuttling back and forth. StartAnimation first sends it toward moveFrom and then AnimationA
 * moves it to moveTo. RepeatAnimation then alternates AnimationB and AnimationA, each waiting for
 * the move itself plus a pause.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MoveOjbectScript : UnityEngine.MonoBehaviour
{
	public float delay;
	public float animationTime;

	public Vector3 moveFrom;

	public Vector3 moveTo;

	public bool isRepeat;

	public float repeatInterval1;

	public float repeatInterval2;

	public MoveOjbectScript()
	{
		animationTime = 1f;
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(StartAnimation());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator StartAnimation()
	{
		Hash args = new Hash();
		args["position"] = moveFrom;
		// No time or ease is given, so this first move uses iTween's defaults.
		iTween.MoveTo(gameObject, args);
		yield return new WaitForSeconds(delay * Time.timeScale);
		AnimationA();
		if (isRepeat) StartCoroutine_Auto(RepeatAnimation());
	}

	public virtual IEnumerator RepeatAnimation()
	{
		while (true)
		{
			// Each wait covers the move plus the pause. With animationTime 1 and repeatInterval1
			// 2, the object rests at moveTo for 2 seconds before heading back.
			yield return new WaitForSeconds((repeatInterval1 + animationTime) * Time.timeScale);
			AnimationB();
			yield return new WaitForSeconds((repeatInterval2 + animationTime) * Time.timeScale);
			AnimationA();
		}
	}

	public virtual void AnimationA()
	{
		Hash args = new Hash();
		args["position"] = moveTo;
		args["easeType"] = iTween.EaseType.easeInOutSine;
		args["time"] = animationTime * Time.timeScale;
		iTween.MoveTo(gameObject, args);
	}

	public virtual void AnimationB()
	{
		Hash args = new Hash();
		args["position"] = moveFrom;
		args["easeType"] = iTween.EaseType.easeInOutSine;
		args["time"] = animationTime * Time.timeScale;
		iTween.MoveTo(gameObject, args);
	}

	public virtual void Main()
	{
	}
}
