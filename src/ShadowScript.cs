/*
 * Keeps an assigned shadow on the ground below this object. Each frame it casts a ray straight
 * down against layer 9, places the shadow 0.5 above the hit, and tilts it to the surface normal.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class ShadowScript : UnityEngine.MonoBehaviour
{
	public GameObject shadow;

	public ShadowScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Nothing is updated while the shadow is missing or inactive.
		if (shadow != null && shadow.active)
		{
			RaycastHit hit;
			int layerMask = 1 << 9;
			if (Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit, 3000f, layerMask))
			{
				shadow.transform.position = hit.point;
				Vector3 pos = shadow.transform.position;
				pos.y = pos.y + 0.5f;
				shadow.transform.position = pos;
				shadow.transform.up = hit.normal;
			}
			else
			{
				shadow.transform.position = gameObject.transform.position;
				Vector3 pos = shadow.transform.position;
				// With no layer-9 ground within 3000 units, the shadow is dropped 3000 below this
				// object.
				pos.y = pos.y - 3000f;
				shadow.transform.position = pos;
			}
		}
	}

	public virtual void Main()
	{
	}
}
