/*
 * Drives one ball's shot toward the glass. StartAnimation shows the sub-objects, places the ball
 * at the start of a path, grows it, waits, then tweens it along the path, naming OnGlassin as the
 * tween's oncomplete. OnGlassin then either parks the ball above the glass or pushes it away,
 * hides three sub-objects and starts the InputManager's OnGlassin. Once _isGlassin is set, Update
 * removes upward velocity every frame. Awake must run first so that _inputManager is found.
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class BallScript2 : MonoBehaviour {
	public GameObject[] subObjects = new GameObject[4];
	public float delay = 1.0f;
	public float moveTime = 3.0f;
	public float curveLevel = 1.0f;
	public bool sleepInGlass = false;
	
	private GameObject _ball;
	private InputManager _inputManager;

	private bool _isGlassin;
	private bool _soundEnabled;

	public void Awake()	{
		GameObject camera = GameObject.Find( "Main Camera" );
		_inputManager = (InputManager)camera.GetComponent( "InputManager"	);
		 _soundEnabled = PlayerPrefs.GetInt("SoundEnabled",  1) == 1;
	}

	public void Update()	{
		if(_isGlassin)	{
			// Only a positive y velocity is zeroed, so the ball can still fall and slide but
			// cannot rise.
			if(this.gameObject.GetComponent< Rigidbody >().velocity.y>0)		{
				Vector3 gv = this.gameObject.GetComponent< Rigidbody >().velocity;
				gv.y = 0;
				this.gameObject.GetComponent< Rigidbody >().velocity = gv;
			}
		}
	}

	public void OnCollisionEnter(Collision coll) {	}

	public IEnumerator OnGlassin() {
		_isGlassin = true;
		
		if(sleepInGlass)	{
			GameObject glassPoint = InputManager.GetGlassObject();
	
			// animation
			iTween.MoveTo(
				this.gameObject,
				new Hash {
			    	{ "y", glassPoint.transform.position.y+2.8f },
				    { "time", 0.3f },
				    { "easetype", "easeInQuad" },
				    { "ignoretimescale", true }
				}
			);
		
			// Scaled waits are multiplied by timeScale so they last about the written real
			// seconds: at timeScale 7 this waits 2.1 scaled seconds, matching the 0.3 s tween that
			// ignores time scale.
			yield return new WaitForSeconds(0.3f * Time.timeScale);
			// Snaps the ball to its rest point 2.5 above the glass, just below the tween's 2.8
			// target.
			this.gameObject.transform.position = glassPoint.transform.position + new Vector3(0.0f, 2.5f, 0.0f);
		
			// turn off physics
			this.gameObject.GetComponent< Rigidbody >().mass = 1000;
			this.gameObject.GetComponent< Rigidbody >().Sleep();
		}
		else	{
			// When the ball does not rest in the glass, it is woken and pushed along +x and +z
			// instead.
			this.gameObject.GetComponent< Rigidbody >().WakeUp();
			this.gameObject.GetComponent< Rigidbody >().AddForce(500, 0, 500);	
		}
		
		// subObjects[0] stays visible.
		subObjects[1].active = false;
		subObjects[2].active = false;
		subObjects[3].active = false;
		
		// go to next ball
		StartCoroutine(_inputManager.OnGlassin(1));

		// After about three real seconds, the body is put to sleep in either branch.
		yield return new WaitForSeconds(3.0f * Time.timeScale);
		this.gameObject.GetComponent< Rigidbody >().Sleep();
	}

	public IEnumerator StartAnimation() {
		// The array needs four non-null entries.
		for(int i = 0; i < 4; i++)
			subObjects[i].active = true;

		this.gameObject.GetComponent< Rigidbody >().Sleep();
		
		GameObject pathObject;
		pathObject = GameObject.Find("SuperBallPath");
		Vector3[] path;
		
		if(pathObject != null) {
			// A SuperBallPath object in the scene replaces the computed spline.
			path = iTweenPath.GetPath("SuperBallPath");
			this.gameObject.transform.position = path[0];
			
		} else	{
			// calculate spline path
			GameObject camera;
			GameObject glassPoint;
	
			camera = GameObject.Find("Main Camera");
			glassPoint = InputManager.GetGlassObject();
		
			RaycastHit hit;
			// The ray aims from the camera toward a point 10 units below the glass and hits only
			// layer 8.
			Ray ray = new Ray(camera.transform.position, glassPoint.transform.position-camera.transform.position-new Vector3(0,10,0));
			int screenLayerMask = 1 << 8;
			Vector3 startPoint;
			if(!Physics.Raycast(ray, out hit, Mathf.Infinity, screenLayerMask)	)
				startPoint = camera.transform.position; 
			else	
				startPoint = camera.transform.position*0.5f + hit.point*0.5f;
		
		
			// Example with curveLevel 1, start y 20 and end y 10, so diff is 10: the inner points'
			// y values are 22.7, 20.5 and 16.5, which arcs the path above the straight line.
			path = new Vector3[5];
			path[0] = startPoint;
			path[4] = glassPoint.transform.position + new Vector3(0,6.0f,0.0f);
			float diff = path[0].y-path[4].y;
		
			path[1] = path[0]*0.6f + path[4]*0.4f + new Vector3(0,diff*0.67f*curveLevel, 0.0f);
			path[2] = path[0]*0.3f + path[4]*0.7f + new Vector3(0,diff*0.75f*curveLevel, 0.0f);
			path[3] = path[0]*0.1f + path[4]*0.9f + new Vector3(0,diff*0.55f*curveLevel, 0.0f);
		
			// set start point
			this.gameObject.transform.position = startPoint;
		}

		// animation
		iTween.ScaleFrom(
			this.gameObject,
			new Hash {
		    	{ "x", 0.0f },
			    { "y", 0.0f },
			    { "z", 0.0f }
			}
		);
	
		// Grows the ball from zero to 1.5 over one real second.
		iTween.ScaleTo(
			this.gameObject,
			new Hash {
		    	{ "x", 1.5f },
			    { "y", 1.5f },
			    { "z", 1.5f },
			    { "time", 1.0f*Time.timeScale }
			}
		);

		// Waits out the growth, then the extra delay.
		yield return new WaitForSeconds(1.0f*Time.timeScale);
		yield return new WaitForSeconds(delay*Time.timeScale);
		

		GameObject gameUI;
		GameUIScript gameUIScript;

		gameUI = GameObject.Find( "GameUI" );
		if(gameUI!= null) {
			gameUIScript = (GameUIScript)gameUI.GetComponent( "GameUIScript"	);
			gameUIScript.SetBallNoLabel(0);
		}

		// movetopath false skips a move to the path start, since the ball is already at path[0].
		iTween.MoveTo(
			this.gameObject,
			new Hash {
				{ "path", path },
				{ "movetopath", false },
			    { "easeType", iTween.EaseType.easeInOutSine },
		    	{ "oncomplete", "OnGlassin" },
			    { "time", moveTime*Time.timeScale },
			    { "orienttopath", false }
			}
		);
	}
}
