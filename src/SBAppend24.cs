/*
 * ForSuperBall applies negative Z-axis torque to two rigidbodies in turn: the first after one
 * second, the second one second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SBAppend24 : MonoBehaviour {
	public GameObject[] targetObjects;

    public SBAppend24()
	{
        targetObjects = new GameObject[2];
    }

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator ForSuperBall()
	{
		yield return new WaitForSeconds(1f * Time.timeScale);
		
		targetObjects[0].GetComponent<Rigidbody>().AddTorque(0f, 0f, -2250f);
		
		// This wait starts after the first torque, so the second target moves about two seconds
		// after the coroutine begins.
		yield return new WaitForSeconds(1f * Time.timeScale);
		targetObjects[1].GetComponent<Rigidbody>().AddTorque(0f, 0f, -2250f);
	}

}
