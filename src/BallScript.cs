/*
 * Drives one ball: it keeps a shadow object under the ball, plays collision sounds scaled by
 * impact speed and distance from the camera, reacts to the named objects it hits, and removes
 * itself with a shrink fade. Most gameplay reactions wait until Activate sets _enable. Once the
 * ball enters the glass, _isGlassin blocks fading, scoring and rest detection. Disappearance and
 * glass entry are reported to the InputManager on the main camera, which also supplies the
 * score-attack and delete-at-floor settings in Awake.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BallScript : MonoBehaviour
{
	public GameObject shadowPrefab;
	public GameObject[] lodObject;
	public GameObject luckyBall;
	private InputManager _inputManager;
	private Vector3 _listenerPosition;
	private GameObject _shadowObj;
	private int _ballId;
	private bool _enable;
	private bool _isGlassin;
	private float _hideTime;
	private bool _soundEnabled;
	/// <summary>
	/// Counts the contacts touching the ball right now: each collision enter adds one and each exit
	/// removes one, so a value above zero means the ball is resting on or pressing against
	/// something.
	/// </summary>
	private int _collisionStayCnt;
	private bool _isScoreAttack;
	private bool _deleteBallAtFloor;

	public BallScript()
	{
		// Holds three level-of-detail objects; ActivateLuckyBall, _Fadeout and Remove all index 0
		// to 2, so the array needs three filled entries.
		lodObject = new GameObject[3];
		_deleteBallAtFloor = true;
	}

	public virtual void Awake()
	{
		luckyBall.active = false;
		GameObject mainCamera = GameObject.Find("Main Camera");
		_inputManager = (InputManager)mainCamera.GetComponent("InputManager");
		// The camera position is read once and serves as the listener point for every collision
		// volume.
		_listenerPosition = mainCamera.transform.position;
		_shadowObj = (GameObject)Instantiate(shadowPrefab, gameObject.transform.position, shadowPrefab.transform.rotation);
		// A missing preference counts as sound enabled.
		_soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		if(_inputManager != null){
			_isScoreAttack = _inputManager.isScoreAttack;
			_deleteBallAtFloor = _inputManager.deleteBallAtFloor;
		}
	}

	public virtual void Update()
	{
		// å¹åãããªãã¸ã§ã¯ãããéé¢ã®ç¥ãæ¢ã
		if(_shadowObj != null) {
			RaycastHit hit = new RaycastHit();
			// The shadow ray hits only layer 9 colliders.
			int layerMask = 1 << 9;
			if(Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit, 3000.0f, layerMask)) {
				_shadowObj.transform.position = hit.point;
				Vector3 pos = _shadowObj.transform.position;
				// Lifting the shadow half a unit keeps it out of the surface, and setting its up
				// axis to the hit normal lays it flat on slopes.
				pos.y = pos.y + 0.5f;
				_shadowObj.transform.position = pos;
				_shadowObj.transform.up = hit.normal;
			}else{
				// With nothing below the ball, the shadow is parked 3000 units under it, out of
				// sight.
				_shadowObj.transform.position = gameObject.transform.position;
				Vector3 pos = _shadowObj.transform.position;
				pos.y = pos.y - 3000.0f;
				_shadowObj.transform.position = pos;
			}
		}

		// åæ­¢ç¶æ
		if(_isGlassin == false && _enable == true && _collisionStayCnt > 0)
		{
			// A squared speed under 0.25 is a speed under 0.5, so a slow, touching ball outside
			// the glass counts as stopped and is hidden; the return skips the glass clamp for this
			// frame.
			if(gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.25f){
				hideBall();
				return;
			}
		}
		
		// Glass æå¥å¾
		if(_isGlassin == true)
		{
			// After glass entry any upward speed is cut to zero, so the ball cannot bounce back
			// out.
			if(gameObject.GetComponent<Rigidbody>().velocity.y > 0)
			{
				Vector3 velocity = gameObject.GetComponent<Rigidbody>().velocity;
				velocity.y = 0;
				gameObject.GetComponent<Rigidbody>().velocity = velocity;
			}
		}

		
	}

	public virtual void  OnCollisionEnter( Collision coll )
	{
		GameObject obj = coll.gameObject;
		_collisionStayCnt += 1;

		// éåº¦ãåãã®éãå¤§ããè¡çªãã£ãæã«é³ãé³éãæ±ºãã
		float vol = coll.relativeVelocity.sqrMagnitude * 0.08f;
		// Loudness is the squared relative speed times 0.08, capped at 20: an impact at speed 10
		// gives 100 * 0.08 = 8.
		vol = (vol <= 20) ? vol : 20;
		// ã¤ã³ã¹ãã³ã¹ã®è·é¢ããè¿ãã¨é³ã®å¤§ãããä¸ãã
		float dis = Vector3.Distance(gameObject.transform.position, _listenerPosition);
		// Distance lowers the level by its square root, then the result is scaled by 0.08 and
		// clamped to 0..1: vol 8 at distance 16 gives (8 - 4) * 0.08 = 0.32.
		float power = (vol - Mathf.Sqrt(dis)) * 0.08f;
		power = (power >=0) ? power : 0;
		power = (power <= 1.0f) ? power : 1.0f;

		if(obj.name == "Floor")
		{
			// é³ãé³éãè²ããç»é¢ããè½ã¡ã¦ã£ãã®ã§éè½ã
			if(_deleteBallAtFloor) {
				hideBall();
			}
			// Floor hits play sound whether or not the ball is enabled, using a lower 0.01
			// threshold than other surfaces.
			GetComponent<AudioSource>().volume = power;
			if(_soundEnabled && power >= 0.01f)
				GetComponent<AudioSource>().Play();
		}
		else if(obj.name == "EvButton")
		{
			// ã¨ã¬ãã¼ã¿ã¼ã®ã¦ã§ã¤ãè¨­å®šå¤æ´
			GameObject evPole = obj.transform.parent.gameObject;
			if(evPole != null) {
				AirportElevatorScript script = (AirportElevatorScript)evPole.GetComponent("AirportElevatorScript");
				script.OpenDoor();
				script.SetAutoClose();
			}
		}
		else if(obj.name == "Glass")
		{
			// Each qualifying contact with the glass adds 100 points while the game is still
			// running.
			if(_enable == true && _isGlassin == false)
			{
				GameObject gui = GameObject.Find("GameUI");
				if(gui != null) {
					GameUIScript guiScript = (GameUIScript)gui.GetComponent("GameUIScript");
					if(guiScript.IsGameFinished() == false){
						guiScript.score += 100;
						guiScript.SetScoreLabel(guiScript.score);
						guiScript.PlayGlassHitSound();
					}
				}
			}
		}
		else if(obj.name == "GlassPoint")
		{
			if(_enable == true && _isGlassin == false)
			{
				// The flag is set before the coroutines start, so later contacts with the glass
				// point cannot trigger entry again.
				_isGlassin = true;
				StartCoroutine(GlassIn());
				if(_inputManager != null)
					StartCoroutine(_inputManager.OnGlassin(_ballId));
			}
		}
		else if(_enable == true)
		{
			// Objects whose names contain _s0 make no sound.
			if(obj.name.IndexOf("_s0") >= 0)
				power = 0;
			GetComponent<AudioSource>().volume = power;
			if(_soundEnabled && power >= 0.1f)
				GetComponent<AudioSource>().Play();
		}
	}

	public virtual void OnCollisionExit( Collision collisionInfo )
	{
		_collisionStayCnt -= 1;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.name == "dispose") {
			hideBall();
		}
	}

	public virtual void hideBall()
	{
		// The InputManager is notified first; Fadeout then applies its own checks.
		if(_inputManager != null)
			StartCoroutine(_inputManager.OnBallDisappeared());
		Fadeout();
	}

	public virtual IEnumerator Activate()
	{
		if(_enable == true) yield break;
		// _enable stays false during this short delay, so scoring, glass entry, rest detection and
		// non-floor sounds begin only afterwards.
		yield return new WaitForSeconds(0.1f*Time.timeScale);
		_enable = true;
	}
	
	public virtual void SetBallId(int ballId)
	{
		_ballId = ballId;
	}
	
	public virtual void ActivateLuckyBall()
	{
		luckyBall.active = true;
		for(int i = 0; i < 3; i++)
			lodObject[i].active = false;
	}
	
	public virtual IEnumerator GlassIn()
	{
		// Layer 1 balls fade away after 1.6 * timeScale seconds. All other balls stay, and their
		// rigidbody is put to sleep after 3 * timeScale seconds.
		if(gameObject.layer == 1) {
			yield return new WaitForSeconds(1.6f*Time.timeScale);
			StartCoroutine(_Fadeout(0.6f));
		}
		else {
			yield return new WaitForSeconds(3*Time.timeScale);
			gameObject.GetComponent<Rigidbody>().Sleep();
		}
	}
	
	public virtual IEnumerator _Fadeout(float time)
	{
		// Clearing _enable first stops Fadeout from starting a second fade and turns off the
		// enabled-only collision reactions during the animation.
		_enable = false;
		// æ¶ãã¢ãã¡ã¼ã·ã§ã³
		iTween.ScaleFrom(
			gameObject,
			new Hashtable() {
				{"x", 3.0f},
				{"y", 3.0f},
				{"z", 3.0f}
			}
		);
		// The ball grows to three times its size and shrinks to zero over the given time, while
		// the shadow fades from opaque to transparent.
		iTween.ScaleTo(
			gameObject,
			new Hashtable() {
				{"x", 0},
				{"y", 0},
				{"z", 0},
				{"time", time*Time.timeScale}
			}
		);
		// å½±ãæ¶å»
		if(_shadowObj != null) {
			iTween.FadeFrom(
				_shadowObj,
				new Hashtable() {
					{"alpha", 1.0f}
				}
			);
			iTween.FadeTo(
				_shadowObj,
				new Hashtable() {
					{"alpha", 0},
					{"time", time*Time.timeScale}
				}
			);
		}
		yield return new WaitForSeconds(time*Time.timeScale);

		if(_shadowObj != null) {
			Destroy(_shadowObj);
			_shadowObj = null;
		}
		for(int i = 0; i < 3; i++)
			Destroy(lodObject[i]);
		Destroy(luckyBall);
		// The ball is deactivated, not destroyed; Remove is the path that destroys it.
		gameObject.active = false;
	}
	
	public virtual void Fadeout()
	{
		if(_enable == false || _isGlassin) return;
		StartCoroutine(_Fadeout(0.6f));
	}

	/// <summary>
	/// Tears everything down at once, with no animation and no notice to the InputManager.
	/// </summary>
	public virtual void Remove()
	{
		if(_shadowObj != null) {
			Destroy(_shadowObj);
			_shadowObj = null;
		}
		for(int i = 0; i < 3; i++)
			Destroy(lodObject[i]);
		Destroy(luckyBall);
		Destroy(gameObject);
	}
}
