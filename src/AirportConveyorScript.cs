/*
 * Animates a baggage conveyor. Awake finds the two belt objects and ten suitcases by name. Update
 * swaps both belts to the next of three materials every half second. StartSuitcaseAnimation
 * staggers the suitcases onto the looping ConveyorPath using a fixed table of waits.
 */
using Boo.Lang;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AirportConveyorScript : UnityEngine.MonoBehaviour
{
	public Material[] texBelt1;

	public Material[] texBelt2;

	private GameObject objConveyor1;

	private GameObject objConveyor2;

	/// <summary>
	/// Slot used in texBelt1 and texBelt2. It starts at 0, counts down and wraps to 2, so the order
	/// is 0, 2, 1, 0.
	/// </summary>
	private int index;

	/// <summary>
	/// Starts at 0, so the first Update applies a material right away.
	/// </summary>
	private float checkInterval;

	private GameObject[] suitcase;

	public AirportConveyorScript()
	{
		texBelt1 = new Material[3];
		texBelt2 = new Material[3];
		suitcase = new GameObject[10];
	}

	public virtual void Awake()
	{
		objConveyor1 = GameObject.Find("AIR-BELT01");
		objConveyor2 = GameObject.Find("AIR-BELT02");
		suitcase[0] = GameObject.Find("suitcase01");
		suitcase[1] = GameObject.Find("suitcase02");
		suitcase[2] = GameObject.Find("suitcase03");
		suitcase[3] = GameObject.Find("suitcase04");
		suitcase[4] = GameObject.Find("suitcase05");
		suitcase[5] = GameObject.Find("suitcase06");
		suitcase[6] = GameObject.Find("suitcase07");
		suitcase[7] = GameObject.Find("suitcase08");
		suitcase[8] = GameObject.Find("suitcase09");
		suitcase[9] = GameObject.Find("suitcase10");
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		checkInterval -= Time.deltaTime;
		if (!(checkInterval > 0))
		{
			MoveConveyor();
			checkInterval = 0.5f;
		}
	}

	public virtual IEnumerator StartSuitcaseAnimation(int suitcaseNum)
	{
		float[] interval = new float[]
		{
			0f,
			4.3f,
			1.7f,
			4.1f,
			3.9f,
			2.6f,
			5.4f,
			2f,
			2f,
			1.8f
		};
		int i = 0;
		// suitcaseNum must be at most 10, the length of both interval and suitcase.
		while (i < suitcaseNum)
		{
			// Each entry is the gap before suitcase i sets off. Suitcase 0 leaves at once and
			// suitcase 1 follows 4.3 seconds later at timeScale 1.
			yield return new WaitForSeconds(interval[i] * Time.timeScale);
			Hash args = new Hash();
			args["path"] = iTweenPath.GetPath("ConveyorPath");
			args["movetopath"] = true;
			args["looktime"] = 1f;
			args["easeType"] = iTween.EaseType.linear;
			// Every suitcase loops the whole path in the same time, so the waits above fix how far
			// apart they ride.
			args["time"] = 32f * Time.timeScale;
			args["looptype"] = "loop";
			args["orienttopath"] = true;
			iTween.MoveTo(suitcase[i], args);
			i++;
		}
	}

	public virtual void MoveConveyor()
	{
		// Both belts use the same index, so each texture array needs at least three entries.
		objConveyor1.GetComponent<Renderer>().material = texBelt1[index];
		objConveyor2.GetComponent<Renderer>().material = texBelt2[index];
		index--;
		if (index < 0) index = 2;
	}

	public virtual void Main()
	{
	}
}
