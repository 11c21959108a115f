/*
 * Destroys its own game object when it collides with an object named exactly Floor, and ignores
 * collisions with anything else.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class ForestObjScript : UnityEngine.MonoBehaviour
{
	public ForestObjScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.name == "Floor") UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
