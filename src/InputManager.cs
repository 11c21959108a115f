/*
 * Runs one stage of a ball-throwing game: it plays an intro camera move, turns touch or mouse
 * drags and accelerometer samples into a physics throw, and reacts to glass-in and lost-ball
 * callbacks with scoring, progress saving and the result window. Awake sets the stage number and
 * UI, then InitGame starts an iTween camera move whose completion calls OnGameStarted.
 * OnGameStarted sets _gameStatus to 1, and from then on FixedUpdate forwards input to TouchProc.
 * TouchProc holds a ball under the finger and, on release, throws it using the stronger of a tilt
 * estimate and a swipe estimate. OnGlassin, OnBallDisappeared and OnScoreAttackTimeout are not
 * called from this class. WaitForSeconds counts scaled time, so waits are multiplied by
 * Time.timeScale to last their stated real seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Set to true by CreateDummyBall; being static, it is shared by all instances and nothing in
	/// this class resets it.
	/// </summary>
	[System.NonSerialized]
	public static bool isBallLoaded;

	/// <summary>
	/// Switches to score-attack rules: balls spawn without a ball limit, the glass moves, glass-ins
	/// score by combo, and no stage clear is saved.
	/// </summary>
	public bool isScoreAttack;

	public GameObject ballOBJ;

	public Color ballColor = new Color(1f, 0.753f, 0.404f, 1f);

	/// <summary>
	/// Balls left to throw; each accepted throw lowers it, but never below zero. It is forced to 1
	/// in sniper mode and to 0 on the Ending scene or a score-attack timeout.
	/// </summary>
	public int ballNo;

	/// <summary>
	/// Multiplies whichever speed estimate wins before the 350 threshold check, so values below 1
	/// make throws harder to trigger.
	/// </summary>
	public float throwPower = 1f;

	public GameObject superBall;

	/// <summary>
	/// Subtracted from the throw angles in degrees: x from the pitch and y from the yaw.
	/// </summary>
	public Vector3 cameraRotation;

	public float cameraMoveTime = 3.2f;

	public bool isLookTarget;

	public bool deleteBallAtFloor = true;

	public float fogDensity;

	public Color fogColor = new Color(0, 0, 0, 0);

	/// <summary>
	/// Screen.height / 512 converts pixel distances and touch zones to a 512-pixel-high reference,
	/// e.g. 2.0 on a 1024-pixel screen.
	/// </summary>
	float _screenScale;

	GameObject _ball;

	/// <summary>
	/// Screen positions of the current drag, at most 120, with the oldest dropped first; the first
	/// and last entries define the swipe.
	/// </summary>
	Array _mousePosition = new Array();

	/// <summary>
	/// Low-pass and high-pass accelerometer histories, each capped at 120 entries. After InitGame
	/// or a release each holds at least one vector, so the last low-pass entry can always be read
	/// on release.
	/// </summary>
	Array _accelLowVal = new Array();

	Array _accelHighVal = new Array();

	Vector3 _lastAcceleration;

	int _lastThrowType;

	bool _isIPad;

	GameUIScript _UIScript;

	int _stageNo;

	/// <summary>
	/// 0 blocks input in FixedUpdate, both during the intro move and after ShowResult; 1 after
	/// OnGameStarted. A throw only counts while it is above 0.
	/// </summary>
	int _gameStatus;

	/// <summary>
	/// Thrown balls in throw order. A ball's position plus one is the id sent to it through
	/// SetBallId, which OnGlassin uses for combos and the 7th-ball bonus.
	/// </summary>
	Array _ballObjects = new Array();

	/// <summary>
	/// Lets OnBallDisappeared start the checkActive wait only once.
	/// </summary>
	bool _isFinishLooping;

	/// <summary>
	/// Glass position captured in Awake, only in score attack; MoveGlass moves the glass to random
	/// offsets around it.
	/// </summary>
	Vector3 _glassCenterPoint;

	bool _isSniperBallMode;

	bool _isStageFinished;

	bool _ballColorConfigured;

	GameObject _mainCamera;

	GameObject _throwScreen;

	int _glassinCnt;

	int _comboCnt;

	/// <summary>
	/// Id of the previous glass-in ball; a ball whose id is exactly one higher extends the combo.
	/// </summary>
	int _lastGlassinId;

	bool _soundEnabled;

	int _controlType;

	/// <summary>
	/// Real seconds until the next MoveGlass; -999 means no move is pending.
	/// </summary>
	float _glassMoveInterval = -999;

	/// <summary>
	/// True while MoveGlass runs, so OnGlassin schedules no second move during it.
	/// </summary>
	bool _glassMoving;

	public virtual void Awake()
	{
		_screenScale = Screen.height / 512f;
		// Game time runs seven times faster than real time.
		Time.timeScale = 7;
		_soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		_controlType = PlayerPrefs.GetInt("ControlType", 2);
		_mainCamera = GameObject.Find("Main Camera");
		_throwScreen = GameObject.Find("BallPositionScreen");
		// Read from a saved preference, turned off for score attack just below, and cleared by
		// OnGlassin after a glass-in on a normal stage.
		_isSniperBallMode = PlayerPrefs.GetInt("IsSniperBallMode", 0) == 1;
		if(isScoreAttack)
		{
			GameObject glass = GetGlassObject();
			// Captured here, before any MoveGlass, so the glass keeps moving around its starting
			// point.
			_glassCenterPoint = glass.transform.position;
			_isSniperBallMode = false;
		}
		EnableFog();
		CheckEnableShadow();
		// Score-attack scenes get stage numbers 901 to 903, which key their saved high score; any
		// other score-attack scene keeps 0.
		if(isScoreAttack)
		{
			if(Application.loadedLevelName == "Stage-scoreattack-easy")
			{
				_stageNo = 901;
			}
			else if(Application.loadedLevelName == "Stage-scoreattack-normal")
			{
				_stageNo = 902;
			}
			else if(Application.loadedLevelName == "Stage-scoreattack-hard")
			{
				_stageNo = 903;
			}
		}
		else
		{
			// Normal stages are numbered by the scene's 1-based position in
			// InitGameScript.sceneList, falling back to 1 when the scene is not found.
			int i = 0;
			while(i < InitGameScript.maxSceneNo)
			{
				if(InitGameScript.sceneList[i] == Application.loadedLevelName)
				{
					_stageNo = i + 1;
					break;
				}
				i++;
			}
			if(_stageNo <= 0)
			{
				_stageNo = 1;
			}
			// Saves the group of ten the stage belongs to, e.g. stage 23 gives (23 - 1) / 10 = 2.
			PlayerPrefs.SetInt("SelectedSceneNo", (_stageNo - 1) / 10);
		}
		// Without a GameUI object, _UIScript stays null; later code checks for that and skips
		// labels, scoring and result windows.
		GameObject GameUI = GameObject.Find("GameUI");
		if(GameUI != null)
		{
			_UIScript = (GameUIScript)GameUI.GetComponent(typeof(GameUIScript));
			_UIScript.isScoreAttack = isScoreAttack;
			_UIScript.timeScale = (int)Time.timeScale;
			_UIScript.highScore = PlayerPrefs.GetInt("score" + _stageNo);
			_UIScript.InitUI();
			_UIScript.SetStageNoLabel(_stageNo);
			_UIScript.SetBallNoLabel(ballNo);
			_UIScript.SetScoreLabel(0);
			StartCoroutine_Auto(_UIScript.ShowUI());
		}
		else
		{
			GameObject GUI_Loading = GameObject.Find("GUI_Loading");
			if(GUI_Loading != null)
			{
				GUI_Loading.active = false;
			}
		}
		// The attached AudioSource plays only when sound is enabled in preferences.
		if(((AudioSource)gameObject.GetComponent(typeof(AudioSource))) != null && _soundEnabled)
		{
			((AudioSource)gameObject.GetComponent(typeof(AudioSource))).Play();
		}
		InitGame();
	}

	public virtual void Update()
	{
		// While a ball is held, the accelerometer is sampled: a low-pass value for the sideways
		// aim, and what is left of the reading above it for the swing's strength.
		if(_ball != null)
		{
			Vector3 acceleration = Input.acceleration;
			// A zero vector marks "no sample yet" (InitGame and every release reset it), so the
			// filter starts from the first real reading instead of easing up from zero.
			if(_lastAcceleration == Vector3.zero)
			{
				_lastAcceleration = acceleration;
			}
			// Each frame moves the filtered value 10% of the way toward the new reading.
			_lastAcceleration = Vector3.Lerp(_lastAcceleration, acceleration, 0.1f);
			_accelLowVal.Push(_lastAcceleration);
			_accelHighVal.Push(acceleration - _lastAcceleration);
			if(_accelLowVal.length > 120)
			{
				_accelLowVal.Shift();
			}
			if(_accelHighVal.length > 120)
			{
				_accelHighVal.Shift();
			}
		}
	}

	public virtual void FixedUpdate()
	{
		// Returning here also pauses the glass-move countdown below until the intro ends, and for
		// good after ShowResult.
		if(_gameStatus == 0)
		{
			return;
		}
		if(Input.touchCount > 0)
		{
			// Only the first touch is handled; the break ends the loop after it.
			var touchIterator = Input.touches.GetEnumerator();
			while(touchIterator.MoveNext())
			{
				Touch tc = (Touch)touchIterator.Current;
				TouchProc(tc.fingerId, tc.position, tc.tapCount, tc.phase);
				break;
			}
		}
		else if(Input.GetMouseButtonDown(0))
		{
			// Mouse input stands in for a single touch, mapped to the matching phase, only when no
			// touches are present.
			TouchProc(0, Input.mousePosition, 1, TouchPhase.Began);
		}
		else if(Input.GetMouseButton(0))
		{
			TouchProc(0, Input.mousePosition, 1, TouchPhase.Moved);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			TouchProc(0, Input.mousePosition, 1, TouchPhase.Ended);
		}
		if(_glassMoveInterval != -999f)
		{
			// Dividing by Time.timeScale turns each step into real seconds, matching the 2.2 set
			// by OnGlassin.
			_glassMoveInterval -= Time.deltaTime / Time.timeScale;
			if(_glassMoveInterval <= 0)
			{
				StartCoroutine_Auto(MoveGlass());
				_glassMoveInterval = -999;
			}
		}
	}

	public virtual void InitGame()
	{
		_gameStatus = 0;
		// Seeds each accelerometer history with a zero vector so TouchProc always has a last
		// low-pass entry to read, even with no sensor samples.
		_accelLowVal.Push(Vector3.zero);
		_accelHighVal.Push(Vector3.zero);
		_lastAcceleration = Vector3.zero;
		{
			// Destroys the balls of a previous round before the list is cleared.
			var ballIterator = UnityRuntimeServices.GetEnumerator(_ballObjects);
			while(ballIterator.MoveNext())
			{
				object temp = ballIterator.Current;
				if(!(temp is GameObject)) temp = RuntimeServices.Coerce(temp, typeof(GameObject));
				GameObject ball = (GameObject)temp;
				UnityEngine.Object.Destroy(ball);
				UnityRuntimeServices.Update(ballIterator, ball);
			}
		}
		_ballObjects.Clear();
		// Sniper mode allows one ball and sends ForSuperBall to the other components on this
		// object.
		if(_isSniperBallMode == true)
		{
			ballNo = 1;
			if(_UIScript != null)
			{
				_UIScript.SetBallNoLabel(ballNo);
			}
			gameObject.SendMessage("ForSuperBall", null, SendMessageOptions.DontRequireReceiver);
		}
		GameObject glassPoint = GameObject.Find("GlassPoint");
		// Every branch starts an iTween move whose oncomplete calls OnGameStarted, which enables
		// input.
		if(Application.loadedLevelName == "Ending")
		{
			// The Ending scene loops the camera along its path and gives no balls.
			ballNo = 0;
			iTween.MoveTo(gameObject, iTween.Hash(new object[] {
				"path", iTweenPath.GetPath("StartCameraPath"),
				"movetopath", false,
				"easeType", iTween.EaseType.linear,
				"oncomplete", "OnGameStarted",
				"time", cameraMoveTime * Time.timeScale,
				"looktarget", glassPoint.transform,
				"lookahead", 0.1f,
				"looktime", 1f,
				"orienttopath", false,
				"looptype", "loop"}));
		}
		else if(_isSniperBallMode == true)
		{
			GameObject glass = GameObject.Find("GlassPoint");
			// Sniper mode starts the camera 60% of the way from itself toward GlassPoint, e.g.
			// glass x 100 and camera x 0 give 60. The camera then moves back to its own position.
			float tx = glass.transform.position.x * 0.6f + gameObject.transform.position.x * 0.4f;
			float ty = glass.transform.position.y * 0.6f + gameObject.transform.position.y * 0.4f;
			float tz = glass.transform.position.z * 0.6f + gameObject.transform.position.z * 0.4f;
			Vector3 fromPos = new Vector3(tx, ty, tz);
			Vector3 pos = gameObject.transform.position;
			iTween.MoveFrom(gameObject, iTween.Hash(new object[] {
				"position", fromPos}));
			iTween.MoveTo(gameObject, iTween.Hash(new object[] {
				"position", pos,
				"easeType", iTween.EaseType.easeInOutSine,
				"oncomplete", "OnGameStarted",
				"time", 2f * Time.timeScale}));
		}
		else if(isLookTarget == true)
		{
			// With isLookTarget the camera also turns to face GlassPoint while it follows
			// StartCameraPath.
			iTween.MoveTo(gameObject, iTween.Hash(new object[] {
				"path", iTweenPath.GetPath("StartCameraPath"),
				"movetopath", false,
				"easeType", iTween.EaseType.easeInOutSine,
				"oncomplete", "OnGameStarted",
				"time", cameraMoveTime * Time.timeScale,
				"looktarget", glassPoint.transform,
				"lookahead", 0.1f,
				"looktime", 1f,
				"orienttopath", false}));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash(new object[] {
				"path", iTweenPath.GetPath("StartCameraPath"),
				"movetopath", false,
				"easeType", iTween.EaseType.easeInOutSine,
				"oncomplete", "OnGameStarted",
				"time", cameraMoveTime * Time.timeScale}));
		}
	}

	public virtual void OnGameStarted()
	{
		// A ball still held here is released while _gameStatus is still 0, so TouchProc's throw
		// check fails and the ball is removed, not thrown.
		if(_ball != null)
		{
			TouchProc(0, Vector2.zero, 1, TouchPhase.Ended);
			_ball = null;
		}
		if(_isSniperBallMode == true)
		{
			// In sniper mode the super ball object is shown and told to start its animation.
			superBall.active = true;
			superBall.SendMessage("StartAnimation");
		}
		_gameStatus = 1;
	}

	public virtual void TouchProc(int fingerId, Vector2 position, int tapCount, TouchPhase phase)
	{
		// Began, Moved and Stationary hold the ball under the finger. Any other phase, such as
		// Ended or Canceled, falls through to the release code below.
		switch(phase)
		{
		case TouchPhase.Began:
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if(_UIScript != null)
			{
				if(_UIScript.IsVisibledPauseWindow() || _UIScript.IsGameFinished())
				{
					return;
				}
			}
			// No ball is picked up once a normal stage runs out of balls, after the stage ends, or
			// in sniper mode.
			if((ballNo <= 0 && isScoreAttack == false) || _isStageFinished == true || _isSniperBallMode == true)
			{
				return;
			}
			Ray ray = Camera.main.ScreenPointToRay(position);
			RaycastHit hit;
			hit = default(RaycastHit);
			// Only colliders on layer 8 can place the ball.
			int layerMask = 1 << 8;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
			{
				if(_ball == null)
				{
					// No ball spawns in the strip where x <= 50 and y >= 310 in reference pixels.
					// On a 1024-high screen (scale 2), a touch at (80, 700) spawns nothing, while
					// one at (150, 700) spawns a ball.
					if(position.x > 50 * _screenScale || (position.y < 310 * _screenScale))
					{
						_ball = (GameObject)UnityEngine.Object.Instantiate(ballOBJ, hit.point, hit.transform.rotation);
						// Colors the shared materials of the three ball LOD objects once; since
						// the materials are shared, every ball using them takes the color.
						if(_ballColorConfigured == false)
						{
							GameObject ballOBJ_LOD_1 = GameObject.Find("ball_lod1");
							ballOBJ_LOD_1.GetComponent<Renderer>().sharedMaterial.color = ballColor;
							GameObject ballOBJ_LOD_2 = GameObject.Find("ball_lod2");
							ballOBJ_LOD_2.GetComponent<Renderer>().sharedMaterial.color = ballColor;
							GameObject ballOBJ_LOD_3 = GameObject.Find("ball_lod3");
							ballOBJ_LOD_3.GetComponent<Renderer>().sharedMaterial.color = ballColor;
							_ballColorConfigured = true;
						}
						if(isScoreAttack == true)
						{
							_ball.layer = 1;
							// Count + 1 is the id SetBallId will give this ball if it is thrown,
							// so every 7th ball is lucky, matching the 5000-point bonus in
							// OnGlassin.
							if((_ballObjects.Count + 1) % 7 == 0)
							{
								_ball.SendMessage("ActivateLuckyBall");
							}
						}
					}
				}
				if(_ball != null)
				{
					// The held ball hovers 5 units above the hit point with its velocity zeroed,
					// so physics does not pull it down while it is held.
					_ball.transform.position = hit.point;
					float py = _ball.transform.position.y + 5;
					Vector3 posi = _ball.transform.position;
					posi.y = py;
					_ball.transform.position = posi;
					_ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
					_mousePosition.Push(position);
					if(_mousePosition.length > 120)
					{
						_mousePosition.Shift();
					}
				}
			}
			return;
		}
		if(_ball != null)
		{
			// Index 0 holds the tilt estimate and index 1 the swipe estimate; an index the control
			// type leaves at 0 cannot win unless both are 0.
			float[] resultSpeed = new float[]{0, 0};
			float[] resultVertical = new float[]{0, 0};
			float[] resultHorizontal = new float[]{0, 0};
			_mousePosition.Push(position);
			if(_mousePosition.length > 120)
			{
				_mousePosition.Shift();
			}
			// _controlType 0 uses only tilt, 1 only swipe, and 2 computes both and keeps the
			// faster.
			if(_controlType == 0 || _controlType == 2)
			{
				var highIterator = UnityRuntimeServices.GetEnumerator(_accelHighVal);
				// Scans the high-pass history for the largest |y|, the largest |z| and the sum of
				// y values of at least 0.1.
				float maxY = 0;
				float maxZ = 0;
				float sumY = 0;
				while(highIterator.MoveNext())
				{
					Vector3 highVal = (Vector3)highIterator.Current;
					if(Mathf.Abs(highVal.y) > maxY)
					{
						maxY = Mathf.Abs(highVal.y);
						UnityRuntimeServices.Update(highIterator, highVal);
					}
					if(Mathf.Abs(highVal.z) > maxZ)
					{
						maxZ = Mathf.Abs(highVal.z);
						UnityRuntimeServices.Update(highIterator, highVal);
					}
					if(highVal.y >= 0.1f)
					{
						sumY += highVal.y;
						UnityRuntimeServices.Update(highIterator, highVal);
					}
				}
				// Tilt throw speed: the strongest |y| weighs most, the strongest |z| half as much,
				// and the sum of y readings of at least 0.1 adds a little. For example maxY=1,
				// maxZ=0, sumY=0 gives 600, enough on its own to pass the 350 throw threshold.
				resultSpeed[0] = Mathf.Pow(maxY, 0.7f) * 600 + Mathf.Pow(maxZ, 0.7f) * 300 + Mathf.Pow(sumY, 1.7f) * 14;
				// Aim comes from the newest low-pass sideways tilt, e.g. x = 0.5 gives -27.5
				// degrees; pitch is fixed at 65.
				Vector3 lowVal = (Vector3)_accelLowVal[_accelLowVal.length - 1];
				resultHorizontal[0] = lowVal.x * -55;
				resultVertical[0] = 65;
			}
			if(_controlType == 1 || _controlType == 2)
			{
				Vector2 lastPos = (Vector2)_mousePosition[_mousePosition.length - 1];
				Vector2 firstPos = (Vector2)_mousePosition[0];
				// Swipe speed is the straight-line distance between the first and last drag
				// points, in reference pixels, times 4.9. For example, 100 reference pixels gives
				// 490, which passes the 350 threshold.
				resultSpeed[1] = Vector2.Distance(lastPos, firstPos) / _screenScale;
				resultSpeed[1] = resultSpeed[1] * 4.9f;
				// Yaw is atan(dx / dy) in degrees, with dx = first.x - last.x and dy = last.y -
				// first.y; e.g. dx -50 and dy 50 give -45. Zero dx gives 0, and zero dy gives +90
				// or -90 by the sign of dx.
				float horizontalDiff = firstPos.x - lastPos.x;
				float verticalDiff = lastPos.y - firstPos.y;
				if(horizontalDiff == 0)
				{
					resultHorizontal[1] = 0;
				}
				else if(verticalDiff == 0)
				{
					if(horizontalDiff >= 0)
					{
						resultHorizontal[1] = 90;
					}
					else
					{
						resultHorizontal[1] = -90;
					}
				}
				else
				{
					resultHorizontal[1] = Mathf.Atan(horizontalDiff / verticalDiff) * 180 / Mathf.PI;
				}
				resultVertical[1] = 55;
			}
			float finalSpeed = 0;
			float finalVertical = 0;
			float finalHorizontal = 0;
			// Ties go to the tilt estimate.
			if(resultSpeed[0] >= resultSpeed[1])
			{
				finalSpeed = resultSpeed[0] * throwPower;
				finalVertical = resultVertical[0];
				finalHorizontal = resultHorizontal[0];
			}
			else
			{
				finalSpeed = resultSpeed[1] * throwPower;
				finalVertical = resultVertical[1];
				finalHorizontal = resultHorizontal[1];
			}
			if(finalSpeed >= 350)
			{
				if(resultSpeed[0] < resultSpeed[1])
				{
					_lastThrowType = 1;
				}
				else
				{
					_lastThrowType = 0;
				}
			}
			finalHorizontal -= cameraRotation.y;
			finalVertical -= cameraRotation.x;
			// Turns the angles into a force. For example, speed 600, pitch 65 and yaw 0 give (0,
			// -543.8, 253.6), and the sign flip below turns y into +543.8, so the force never
			// points downward.
			float pitch = finalVertical * Mathf.PI / 180;
			float yaw = finalHorizontal * Mathf.PI / 180;
			Vector3 throwForce = new Vector3(finalSpeed * Mathf.Cos(pitch) * Mathf.Sin(yaw), -finalSpeed * Mathf.Sin(pitch), finalSpeed * Mathf.Cos(pitch) * Mathf.Cos(yaw));
			if(throwForce.y < 0)
			{
				throwForce.y = throwForce.y * -1;
			}
			// Only releases of at least 350 after the intro count as throws; weaker ones remove
			// the ball.
			if(finalSpeed >= 350 && _gameStatus > 0)
			{
				_throwScreen.active = false;
				_ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
				// The x component is applied negated.
				_ball.GetComponent<Rigidbody>().AddForce(-throwForce.x, throwForce.y, throwForce.z);
				_ballObjects.Push(_ball);
				_ball.SendMessage("SetBallId", _ballObjects.Count);
				_ball.SendMessage("Activate");
				// Once five balls have been thrown, the one four throws before the newest fades
				// out, so no more than the four latest throws stay in play.
				if(_ballObjects.length > 4)
				{
					object temp = _ballObjects[_ballObjects.length - 5];
					if(!(temp is GameObject)) temp = RuntimeServices.Coerce(temp, typeof(GameObject));
					GameObject ball = (GameObject)temp;
					if(ball != null && ball.active)
					{
						ball.SendMessage("Fadeout");
					}
				}
				if(ballNo > 0)
				{
					ballNo--;
				}
				if(_UIScript != null)
				{
					_UIScript.SetBallNoLabel(ballNo);
				}
				// The throw screen, hidden above, comes back after 0.3 real seconds.
				StartCoroutine_Auto(DidEndThrowInterval());
			}
			else
			{
				_ball.SendMessage("Remove");
			}
			// Thrown or removed, the held ball is let go and the histories are reset, reseeding
			// the zero vectors that the next release reads.
			_ball = null;
			_mousePosition.Clear();
			_accelLowVal.Clear();
			_accelHighVal.Clear();
			_accelLowVal.Push(Vector3.zero);
			_accelHighVal.Push(Vector3.zero);
			_lastAcceleration = Vector3.zero;
		}
	}

	public virtual void CreateDummyBall()
	{
		print("CreateDummyBall");
		GameObject glass = GameObject.Find("GlassPoint");
		// Reuses TouchProc's spawn path with screen point (0, 0), which passes the spawn-zone test
		// because y = 0 is below 310 * scale. The ray must still hit layer 8 and the other pick-up
		// checks must pass, including sniper mode being off.
		TouchProc(0, Vector2.zero, 1, TouchPhase.Began);
		if(_ball != null)
		{
			_ball.transform.position = glass.transform.position;
			// The ball is put to sleep at the glass and grown from 0.01 to 0.3 scale; isBallLoaded
			// is set even when no ball was created.
			_ball.GetComponent<Rigidbody>().Sleep();
			iTween.ScaleFrom(_ball, iTween.Hash(new object[] {
				"x", 0.01f,
				"y", 0.01f,
				"z", 0.01f}));
			iTween.ScaleTo(_ball, iTween.Hash(new object[] {
				"x", 0.3f,
				"y", 0.3f,
				"z", 0.3f,
				"time", 0.1f * Time.timeScale}));
		}
		isBallLoaded = true;
	}

	public virtual void EnableFog()
	{
		// A positive fogDensity turns fog on with these settings; zero or less turns off any fog
		// already enabled.
		if(fogDensity > 0)
		{
			RenderSettings.fog = true;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogColor = fogColor;
		}
		else if(RenderSettings.fog)
		{
			RenderSettings.fog = false;
		}
	}

	public virtual void CheckEnableShadow()
	{
	}

	public virtual IEnumerator DidEndThrowInterval()
	{
		yield return new WaitForSeconds(0.3f * Time.timeScale);
		_throwScreen.active = true;
	}

	public virtual IEnumerator MoveGlass()
	{
		_glassMoving = true;
		GameObject glass = GetGlassObject();
		// Picks a point up to 16 units from _glassCenterPoint on x and z at the same height, e.g.
		// random values 0.25 and 0.75 give offsets -8 and +8.
		iTween.MoveTo(glass, iTween.Hash(new object[] {
			"position", new Vector3(_glassCenterPoint.x + UnityEngine.Random.value * 32 - 16, _glassCenterPoint.y, _glassCenterPoint.z + UnityEngine.Random.value * 32 - 16),
			"easeType", iTween.EaseType.easeInOutSine,
			"time", 0.6f * Time.timeScale}));
		// The flag stays set for the tween's full duration.
		yield return new WaitForSeconds(0.6f * Time.timeScale);
		_glassMoving = false;
	}

	public static GameObject GetGlassObject()
	{
		// Returns the first of the three named glass objects found, or null if none exists.
		GameObject glass = GameObject.Find("GlassBar");
		if(glass == null)
		{
			glass = GameObject.Find("GlassAirport");
		}
		if(glass == null)
		{
			glass = GameObject.Find("GlassEurope");
		}
		return glass;
	}

	public virtual IEnumerator OnGlassin(int ballId)
	{
		// Consecutive ball ids build the combo, e.g. ids 3 then 4 make it 2; any gap restarts it
		// at 1.
		if(_lastGlassinId + 1 == ballId)
		{
			_comboCnt++;
		}
		else
		{
			_comboCnt = 1;
		}
		_glassinCnt++;
		_lastGlassinId = ballId;
		if(isScoreAttack == false)
		{
			if(_isSniperBallMode == false)
			{
				// Records the clear as bit subNo of the group's protected value, e.g. stage 23
				// gives group 3 and bit 2 (value 4). The value is written only when that bit is
				// new.
				int mainNo = (int)Mathf.Floor((_stageNo - 1) / 10) + 1;
				int clearedValue = InitGameScript.GetProtectedValue("StageCleared_" + mainNo);
				int subNo = (_stageNo - 1) % 10;
				int newClearedValue = clearedValue | (1 << subNo);
				if(newClearedValue != clearedValue)
				{
					InitGameScript.SetProtectedValue("StageCleared_" + mainNo, newClearedValue);
				}
				InitGameScript.sceneCleared[_stageNo - 1] = true;
			}
			else
			{
				// Sniper mode stores the current DateTime ticks instead of marking the stage
				// cleared.
				string datetime = DateTime.Now.Ticks.ToString();
				PlayerPrefs.SetString("SnipeDatetime", datetime);
			}
			PlayerPrefs.SetInt("IsSniperBallMode", 0);
			// Unlocks the next stage when this one was the furthest unlocked, never past
			// maxSceneNo.
			if(InitGameScript.unlockedSceneCnt <= _stageNo && InitGameScript.unlockedSceneCnt < InitGameScript.maxSceneNo)
			{
				InitGameScript.unlockedSceneCnt = _stageNo + 1;
				InitGameScript.SetProtectedValue("UnlockedSceneCnt", InitGameScript.unlockedSceneCnt);
			}
		}
		GameObject GlassPoint = GameObject.Find("GlassPoint");
		if(_UIScript != null && _UIScript.IsGameFinished() == false)
		{
			if(isScoreAttack == true)
			{
				// Score attack adds 1000, or 5000 for every 7th ball id, times the combo capped at
				// 5, or times 10 once finished; e.g. ball 14 on combo 3 adds 15000. Normal stages
				// add a flat 3000.
				int baseScore = 1000;
				if(ballId % 7 == 0)
				{
					baseScore = 5000;
				}
				int scoreRate = _comboCnt > 5 ? 5 : _comboCnt;
				if(_isStageFinished == true)
				{
					scoreRate = 10;
				}
				_UIScript.score = _UIScript.score + baseScore * scoreRate;
			}
			else
			{
				_UIScript.score = _UIScript.score + 3000;
			}
			_UIScript.SetScoreLabel(_UIScript.score);
			_UIScript.PlayGlassInSound();
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(GlassPoint.transform.position);
			int effectNo = 0;
			// Score attack shows effect combo - 1, capped at 4, or 5 after finishing. Normal
			// stages use ballNo / 4, capped at 4, and -1 in sniper mode unless that cap was hit.
			if(isScoreAttack == true)
			{
				effectNo = _comboCnt > 5 ? 4 : (_comboCnt - 1);
				if(_isStageFinished == true)
				{
					effectNo = 5;
				}
			}
			else
			{
				effectNo = ballNo / 4;
				if(effectNo > 4)
				{
					effectNo = 4;
				}
				else if(_isSniperBallMode == true)
				{
					effectNo = -1;
				}
			}
			StartCoroutine_Auto(_UIScript.ShowGlassinEffect(effectNo, screenPoint));
		}
		// The lifetime glass-in count is saved even when there is no UI.
		PlayerPrefs.SetInt("GlassinCnt", PlayerPrefs.GetInt("GlassinCnt", 0) + 1);
		PlayerPrefs.Save();
		if(_UIScript != null)
		{
			if(isScoreAttack == true)
			{
				if(_comboCnt == 2)
				{
				}
				else if(_comboCnt >= 3)
				{
				}
				if(ballId % 7 == 0)
				{
				}
				if(_isStageFinished == true)
				{
				}
				if(Application.loadedLevelName == "Stage-scoreattack-easy")
				{
					if(_UIScript.score >= 10000)
					{
					}
				}
				else if(Application.loadedLevelName == "Stage-scoreattack-normal")
				{
					if(_UIScript.score >= 10000)
					{
					}
				}
				else if(Application.loadedLevelName == "Stage-scoreattack-hard")
				{
					if(_UIScript.score >= 10000)
					{
					}
				}
			}
			else
			{
				int stageTest = _UIScript.stageNo;
				while(true)
				{
					if(stageTest <= 10)
					{
						if(stageTest == 1 && _isSniperBallMode == false)
						{
						}
						if(InitGameScript.GetProtectedValue("StageCleared_1") == 1023)
						{
						}
						if(stageTest == 10)
						{
						}
						break;
					}
					if(stageTest <= 20)
					{
						if(InitGameScript.GetProtectedValue("StageCleared_2") == 1023)
						{
						}
						if(stageTest == 20)
						{
						}
						break;
					}
					if(stageTest <= 30)
					{
						if(InitGameScript.GetProtectedValue("StageCleared_3") == 1023)
						{
						}
						if(stageTest == 30)
						{
						}
						break;
					}
					if(stageTest <= 40)
					{
						if(InitGameScript.GetProtectedValue("StageCleared_4") == 1023)
						{
						}
						if(stageTest == 40)
						{
						}
						break;
					}
					if(stageTest <= 50)
					{
						if(InitGameScript.GetProtectedValue("StageCleared_5") == 1023)
						{
						}
						if(stageTest == 50 && _isSniperBallMode == false)
						{
						}
						break;
					}
					break;
				}
				int stageClearedTotal = 0;
				int i = 1;
				while(i <= 5)
				{
					stageClearedTotal += InitGameScript.GetProtectedValue("StageCleared_" + i);
					i++;
				}
				if(stageClearedTotal == 5115)
				{
				}
			}
			int glassinCnt = PlayerPrefs.GetInt("GlassinCnt", 0);
			if(glassinCnt >= 50)
			{
			}
			if(glassinCnt >= 100)
			{
			}
			if(glassinCnt >= 150)
			{
			}
			if(glassinCnt >= 200)
			{
			}
		}
		// Score attack keeps going: unless the glass is already moving, a move is scheduled 2.2
		// real seconds later and counted down in FixedUpdate.
		if(isScoreAttack == true)
		{
			if(_glassMoving == false)
			{
				_glassMoveInterval = 2.2f;
			}
			yield break;
		}
		// A normal stage ends on its first glass-in. Every active ball fades and the result window
		// is queued; after one second the camera heads to a point 70% of the way to GlassPoint and
		// 30 units higher.
		var ballIterator = UnityRuntimeServices.GetEnumerator(_ballObjects);
		while(ballIterator.MoveNext())
		{
			object temp = ballIterator.Current;
			if(!(temp is GameObject)) temp = RuntimeServices.Coerce(temp, typeof(GameObject));
			GameObject ball = (GameObject)temp;
			if(ball.active)
			{
				ball.SendMessage("Fadeout");
				UnityRuntimeServices.Update(ballIterator, ball);
			}
		}
		StartCoroutine_Auto(ShowResult(3.2f));
		bool isNeedAnimation = true;
		if(isNeedAnimation)
		{
			yield return new WaitForSeconds(1f * Time.timeScale);
			Vector3 targetPosition = new Vector3(GlassPoint.transform.position.x * 0.7f + gameObject.transform.position.x * 0.3f, GlassPoint.transform.position.y * 0.7f + gameObject.transform.position.y * 0.3f + 30, GlassPoint.transform.position.z * 0.7f + gameObject.transform.position.z * 0.3f);
			iTween.MoveTo(gameObject, iTween.Hash(new object[] {
				"position", targetPosition,
				"looktarget", GlassPoint.transform,
				"lookahead", 1f,
				"looktime", 60f,
				"easeType", iTween.EaseType.easeInOutSine,
				"time", 8f * Time.timeScale}));
		}
	}

	public virtual void OnScoreAttackTimeout()
	{
		// Zeroes the balls and shows the result after 3 real seconds; ShowResult also stops input.
		ballNo = 0;
		StartCoroutine_Auto(ShowResult(3f));
	}

	public virtual IEnumerator ShowResult(float delay)
	{
		// Marks the stage finished and blocks input at once, removes any held ball, then waits
		// before opening the result window as cleared.
		_isStageFinished = true;
		_gameStatus = 0;
		if(_ball != null)
		{
			_ball.SendMessage("Remove");
			_ball = null;
		}
		yield return new WaitForSeconds(delay * Time.timeScale);
		if(_UIScript != null)
		{
			StartCoroutine_Auto(_UIScript.ShowResultWindow(true));
		}
	}

	public virtual IEnumerator OnBallDisappeared()
	{
		// Only normal stages react. After 0.1 real seconds, running out of balls before the result
		// shows starts a single checkActive wait.
		if(isScoreAttack == true)
		{
			yield break;
		}
		if(Application.loadedLevelName == "Ending")
		{
			yield break;
		}
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		if(_UIScript != null && _isFinishLooping == false)
		{
			bool isVisibled = _UIScript.IsGameFinished();
			if(isVisibled == false && ballNo <= 0)
			{
				_isFinishLooping = true;
				yield return StartCoroutine(checkActive(0.2f * Time.timeScale));
			}
		}
	}

	public virtual IEnumerator checkActive(float waitTime)
	{
		while(true)
		{
			// Rescans every thrown ball, waiting waitTime whenever one is still active, until none
			// is. The result counts as cleared if at least one glass-in happened.
			bool isFinished = true;
			var ballIterator = UnityRuntimeServices.GetEnumerator(_ballObjects);
			while(ballIterator.MoveNext())
			{
				object temp = ballIterator.Current;
				if(!(temp is GameObject)) temp = RuntimeServices.Coerce(temp, typeof(GameObject));
				GameObject ball = (GameObject)temp;
				if(ball.active)
				{
					isFinished = false;
					yield return new WaitForSeconds(waitTime);
					break;
				}
			}
			if(isFinished)
			{
				break;
			}
		}
		bool isCleared = false;
		if(_glassinCnt > 0)
		{
			isCleared = true;
		}
		StartCoroutine_Auto(_UIScript.ShowResultWindow(isCleared));
	}

	public virtual int Test()
	{
		int b = 2;
		return b;
	}

	public virtual void Main()
	{
	}

	static InputManager()
	{
	}
}
