/*
 * Keeps an inspector-set array of target objects, one slot by default, and calls StartVisible once
 * when the component starts.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class ForestReduceScript : UnityEngine.MonoBehaviour
{
	public GameObject[] targetObjects;

	public ForestReduceScript()
	{
		targetObjects = new GameObject[1];
	}

	public virtual void Start()
	{
		StartVisible();
	}

	public virtual void Update()
	{
	}

	public virtual void StartVisible()
	{
	}

	public virtual void Main()
	{
	}
}
