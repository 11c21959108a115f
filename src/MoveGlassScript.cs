using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class MoveGlassScript : UnityEngine.MonoBehaviour
{
	public GameObject glass;
	public Vector3 baseOffset;
	private Vector3 _offset;

	public MoveGlassScript()
	{
	}

	public virtual void Start()
	{
		// The glass's starting position relative to this object is captured once here, so moving
		// the glass elsewhere before Start shifts every later frame by the same amount.
		_offset = glass.transform.position - transform.position;
	}

	public virtual void Update()
	{
		glass.transform.position = transform.position + _offset + baseOffset;
	}

	public virtual void Main()
	{
	}
}
