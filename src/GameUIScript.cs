/*
 * Drives the in-game HUD for both stage play and timed score-attack play, using scene objects
 * found by name and iTween slides that ignore the time scale. InitGameView (through InitUI) must
 * run first, because it caches every object and label and parks panels off-screen; ShowUI then
 * plays the intro and starts the countdown that Update reads. Button handlers pause play, change
 * scene or open sharing and purchases, while gameplay code feeds score, ball and timer values
 * through the Set*Label methods. ShowResultWindow records the best score and plays out the end of
 * a run, and the purchase callbacks hide ads once they are bought.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameUIScript : MonoBehaviour
{
	/// <summary>
	/// Chooses the layout: score and timer labels for score attack, or stage number and ball count
	/// for stage play.
	/// </summary>
	public bool isScoreAttack;
	
	public int stageNo;
	
	public int highScore;
	
	public int score;
	
	public int ballNo;
	
	/// <summary>
	/// Seconds the score-attack countdown starts from.
	/// </summary>
	public int timerValue = 60;
	
	/// <summary>
	/// Value copied back into Time.timeScale whenever play resumes or a scene is left after a
	/// pause.
	/// </summary>
	public int timeScale;
	
	private GameObject _loading;
	
	private float _screenScaleY;
	
	private float _screenScaleX;
	
	private bool _soundEnabled;
	
	private GameObject _seMenu;
	
	private InputManager _inputManager;
	
	private StoreKitScript _StoreKit;
	
	private bool _visibledPauseWindow;
	
	private bool _visibledResultWindow;
	
	private GameObject _GameHeader;
	
	/// <summary>
	/// Slots: 0 ready, 1 start, 2 new record, 3 to 7 hit ratings, 8 buzzer beater, 9 to 13 combo
	/// badges; filled by InitGameView.
	/// </summary>
	private GameObject[] _EffectImage = new GameObject[14];
	
	/// <summary>
	/// Slots: 0 glass-in, 1 clap, 2 bonus point, 3 glass hit, 4 tick, 5 buzzer.
	/// </summary>
	private GameObject[] _EffectSE = new GameObject[6];
	
	private GameObject _PauseButton;
	
	private GameObject _PauseWindow;
	
	private GameObject _ResultWindow;
	
	private GameObject _AddonWindow;
	
	private GameObject _SniperBallButton;
	
	private GameObject _SniperBallRemainTime;
	
	private UILabel _StageNoLabel;
	
	private UILabel _BallNoLabel;
	
	private UILabel _ScoreLabel;
	
	private UILabel _HiScoreLabel;
	
	private UILabel _TimerLabel;
	
	private UILabel _ResultHighScoreLabel;
	
	private UILabel _ResultScoreLabel;
	
	/// <summary>
	/// Horizontal shift from InitGameView's aspect-ratio formula; every slide target is measured
	/// from it.
	/// </summary>
	private float _leftOffset;
	
	/// <summary>
	/// Final score including ball bonus, kept for the share text.
	/// </summary>
	private int _resultScore;
	
	private bool _isGameFinished;
	
	private bool _isStageCleared;
	
	private bool _isSniperBallMode;
	
	private bool _isSniperBallBtnProcessing;
	
	private bool _restoreProcessing;
	
	/// <summary>
	/// Last countdown value shown; Update compares against it so each second is handled once.
	/// </summary>
	private int _timerNo;
	
	/// <summary>
	/// Level time when the intro ended; it stays zero until ShowUI finishes, which keeps Update's
	/// countdown idle.
	/// </summary>
	private float _timerStartOffset;
	
	public GameUIScript()
	{
		timerValue = 60;
		_EffectImage = new GameObject[14];
		_EffectSE = new GameObject[6];
		// Starts the shown countdown at the full value, which is 60 here.
		_timerNo = timerValue;
	}

	public virtual void Start()
	{
	}

	public virtual void Awake()
	{
		// Ratios of the current screen to a 320 by 512 reference size.
		_screenScaleY = UnityEngine.Screen.height / 512f;
		_screenScaleX = UnityEngine.Screen.width / 320f;
	}

	public virtual void Update()
	{
		// Counts down only in score attack, only after ShowUI has set the start time, and not
		// while paused at time scale zero.
		if (isScoreAttack && _timerStartOffset > 0 && UnityEngine.Time.timeScale > 0)
		{
			// Whole seconds since the intro ended; for example 12.7 seconds at time scale 1 gives
			// 12, so the timer reads 48 out of 60.
			int elapsed = UnityEngine.Mathf.FloorToInt((UnityEngine.Time.timeSinceLevelLoad - _timerStartOffset) / UnityEngine.Time.timeScale);
			// Reacts only when the whole-second value changes, so ticks and the timeout fire once
			// per second rather than every frame.
			if (timerValue - elapsed != _timerNo)
			{
				_timerNo = timerValue - elapsed;
				// Values below zero are ignored, so the label stops at 0 and the timeout message
				// is sent once.
				if (_timerNo >= 0)
				{
					SetTimerLabel(_timerNo);
					// Ticks during the last five seconds.
					if (_timerNo >= 1 && _timerNo <= 5)
					{
						PlayTickSound();
					}
					if (_timerNo == 0)
					{
						UnityEngine.GameObject ScriptObj = UnityEngine.GameObject.Find("Main Camera");
						ScriptObj.SendMessage("OnScoreAttackTimeout");
						PlayBuzzerSound();
					}
				}
			}
		}
	}

	/// <summary>
	/// Caches the scene objects every other method uses, reads sound and sniper-ball settings, and
	/// moves panels to their starting off-screen spots; it must run before ShowUI or any button
	/// handler.
	/// </summary>
	public virtual void InitGameView()
	{
		_soundEnabled = UnityEngine.PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		_seMenu = UnityEngine.GameObject.Find("SE_Menu");
		UnityEngine.GameObject ScriptObj = UnityEngine.GameObject.Find("Main Camera");
		_inputManager = ((InputManager)ScriptObj.GetComponent("InputManager"));
		UnityEngine.GameObject StoreKitObj = UnityEngine.GameObject.Find("StoreKitObject");
		if (StoreKitObj != null)
		{
			_StoreKit = ((StoreKitScript)StoreKitObj.GetComponent("StoreKitScript"));
			_StoreKit.SetCallBack(gameObject);
			// Registers this object as the store's callback target and asks for the product list
			// only when a store object exists; otherwise _StoreKit stays null and the purchase
			// paths are skipped.
			_StoreKit.RequestProductList();
		}
		float scaleY = UnityEngine.Screen.height / 480f;
		float IPhone5Scale = UnityEngine.Screen.width / (320f * scaleY);
		// For a 640 by 960 screen the ratio is 1 and the offset 0; for 640 by 1136 it is about
		// 0.845, giving an offset of about 0.104.
		_leftOffset = (IPhone5Scale - 1) * -0.67f;
		_isSniperBallMode = UnityEngine.PlayerPrefs.GetInt("IsSniperBallMode", 0) == 1;
		_GameHeader = UnityEngine.GameObject.Find("GameHeader");
		_EffectImage[0] = UnityEngine.GameObject.Find("EffectReady");
		_EffectImage[1] = UnityEngine.GameObject.Find("EffectStart");
		_EffectImage[2] = UnityEngine.GameObject.Find("EffectNewRecord");
		_EffectImage[3] = UnityEngine.GameObject.Find("EffectGood");
		_EffectImage[4] = UnityEngine.GameObject.Find("EffectGreat");
		_EffectImage[5] = UnityEngine.GameObject.Find("EffectWonderful");
		_EffectImage[6] = UnityEngine.GameObject.Find("EffectExcellent");
		_EffectImage[7] = UnityEngine.GameObject.Find("EffectAmazing");
		_EffectImage[8] = UnityEngine.GameObject.Find("EffectBuzzerBeater");
		_EffectImage[9] = UnityEngine.GameObject.Find("Effect2Combo");
		_EffectImage[10] = UnityEngine.GameObject.Find("Effect3Combo");
		_EffectImage[11] = UnityEngine.GameObject.Find("Effect4Combo");
		_EffectImage[12] = UnityEngine.GameObject.Find("Effect5Combo");
		_EffectImage[13] = UnityEngine.GameObject.Find("Effect10Combo");
		_EffectSE[0] = UnityEngine.GameObject.Find("SE_GlassIn");
		_EffectSE[1] = UnityEngine.GameObject.Find("SE_ClapHands");
		_EffectSE[2] = UnityEngine.GameObject.Find("SE_BonusPoint");
		_EffectSE[3] = UnityEngine.GameObject.Find("SE_GlassHit");
		_EffectSE[4] = UnityEngine.GameObject.Find("SE_Tick");
		_EffectSE[5] = UnityEngine.GameObject.Find("SE_Buzzer");
		_PauseButton = UnityEngine.GameObject.Find("PauseButton");
		_PauseWindow = UnityEngine.GameObject.Find("PauseWindow");
		_ResultWindow = UnityEngine.GameObject.Find("ResultWindow");
		_AddonWindow = UnityEngine.GameObject.Find("AddonWindow");
		_SniperBallButton = UnityEngine.GameObject.Find("SniperBallButton");
		_SniperBallRemainTime = UnityEngine.GameObject.Find("SniperBallRemainTime");
		_StageNoLabel = ((UILabel)UnityEngine.GameObject.Find("StageNoLabel").GetComponent("UILabel"));
		_BallNoLabel = ((UILabel)UnityEngine.GameObject.Find("BallNoLabel").GetComponent("UILabel"));
		_ScoreLabel = ((UILabel)UnityEngine.GameObject.Find("ScoreLabel").GetComponent("UILabel"));
		_HiScoreLabel = ((UILabel)UnityEngine.GameObject.Find("HiScoreLabel").GetComponent("UILabel"));
		_TimerLabel = ((UILabel)UnityEngine.GameObject.Find("TimerLabel").GetComponent("UILabel"));
		_ResultHighScoreLabel = ((UILabel)UnityEngine.GameObject.Find("ResultHighScoreLabel").GetComponent("UILabel"));
		_ResultScoreLabel = ((UILabel)UnityEngine.GameObject.Find("ResultScoreLabel").GetComponent("UILabel"));
		UnityEngine.Vector3 position;
		UnityEngine.Vector3 scale;
		// The sniper-ball button stays only when ads have been removed, a super ball is set on the
		// input manager, play is not score attack and the build is not a trial; otherwise it and
		// its remaining-time label are hidden and parked.
		if (UnityEngine.PlayerPrefs.GetInt("DisableAds") == 0 || _inputManager.superBall == null || isScoreAttack || InitGameScript.isTrialVersion)
		{
			_SniperBallButton.active = false;
			position = _SniperBallButton.transform.position;
			position.x = _leftOffset - 0.3f;
			_SniperBallButton.transform.position = position;
			_SniperBallRemainTime.active = false;
			position = _SniperBallRemainTime.transform.position;
			position.x = _leftOffset - 0.3f;
			_SniperBallRemainTime.transform.position = position;
		}
		SetHiScoreLabel(highScore);
		if (isScoreAttack)
		{
			UnityEngine.GameObject.Find("StageNoLabel").active = false;
			UnityEngine.GameObject.Find("BallNoLabel").active = false;
			UnityEngine.GameObject.Find("BallImage").active = false;
		}
		else
		{
			UnityEngine.GameObject.Find("ScoreLabel").active = false;
			UnityEngine.GameObject.Find("TimerLabel").active = false;
			// The tick and buzzer sources are switched off in stage play, which has no timer.
			_EffectSE[4].active = false;
			_EffectSE[5].active = false;
		}
		position = _GameHeader.transform.position;
		position.x = _leftOffset;
		_GameHeader.transform.position = position;
		position = _GameHeader.transform.position;
		position.y = 0.2f;
		_GameHeader.transform.position = position;
		// Every effect image starts left of the view at offset minus 1; ready and start stay
		// active for the intro, all the others are hidden until needed.
		for (int i = 0; i < 14; i++)
		{
			position = _EffectImage[i].transform.position;
			position.x = _leftOffset - 1f;
			_EffectImage[i].transform.position = position;
			if (i >= 2)
			{
				_EffectImage[i].active = false;
			}
		}
		position = _PauseButton.transform.position;
		position.x = _leftOffset - 0.3f;
		_PauseButton.transform.position = position;
		position = _PauseWindow.transform.position;
		position.x = _leftOffset - 1.5f;
		_PauseWindow.transform.position = position;
		scale = _PauseWindow.transform.localScale;
		// Pause, result and addon windows are shrunk to 80 percent; the result and addon windows
		// wait above the view at y 2.
		scale.x = _PauseWindow.transform.localScale.x * 0.8f;
		_PauseWindow.transform.localScale = scale;
		scale = _PauseWindow.transform.localScale;
		scale.y = _PauseWindow.transform.localScale.y * 0.8f;
		_PauseWindow.transform.localScale = scale;
		position = _ResultWindow.transform.position;
		position.y = 2f;
		_ResultWindow.transform.position = position;
		scale = _ResultWindow.transform.localScale;
		scale.x = _ResultWindow.transform.localScale.x * 0.8f;
		_ResultWindow.transform.localScale = scale;
		scale = _ResultWindow.transform.localScale;
		scale.y = _ResultWindow.transform.localScale.y * 0.8f;
		_ResultWindow.transform.localScale = scale;
		position = _AddonWindow.transform.position;
		position.y = 2f;
		_AddonWindow.transform.position = position;
		scale = _AddonWindow.transform.localScale;
		scale.x = _AddonWindow.transform.localScale.x * 0.8f;
		_AddonWindow.transform.localScale = scale;
		scale = _AddonWindow.transform.localScale;
		scale.y = _AddonWindow.transform.localScale.y * 0.8f;
		_AddonWindow.transform.localScale = scale;
		// A sniper button that is still active is parked in the pause button's hidden spot, with
		// its time label further out, for ShowUI to slide it in.
		if (_SniperBallButton.active)
		{
			position = _SniperBallButton.transform.position;
			position.x = _leftOffset - 0.3f;
			_SniperBallButton.transform.position = position;
			position = _SniperBallRemainTime.transform.position;
			position.x = _leftOffset - 1f;
			_SniperBallRemainTime.transform.position = position;
		}
	}

	/// <summary>
	/// Coroutine that detaches the store callback, slides all panels out, optionally fades in the
	/// loading cover, saves preferences and loads the named scene.
	/// </summary>
	public virtual IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		if (_StoreKit != null)
		{
			_StoreKit.SetCallBack(null);
		}
		
		iTween.MoveTo(_GameHeader, new Boo.Lang.Hash {
			{"y", 2.0f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_PauseButton, new Boo.Lang.Hash {
			{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_PauseWindow, new Boo.Lang.Hash {
			{"x", _leftOffset - 1.5f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_ResultWindow, new Boo.Lang.Hash {
			{"y", 2.0f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_AddonWindow, new Boo.Lang.Hash {
			{"y", 2.0f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		if (_SniperBallButton.active)
		{
			iTween.MoveTo(_SniperBallButton, new Boo.Lang.Hash {
				{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
		// Waits are in scaled time, so callers restore Time.timeScale before starting this; at
		// time scale zero these waits would never finish.
		yield return new UnityEngine.WaitForSeconds(0.1f * UnityEngine.Time.timeScale);
		if (isFadein)
		{
			if (_loading != null)
			{
				_loading.active = true;
				iTween.FadeTo(_loading, new Boo.Lang.Hash {
					{"alpha", 1.0f}, {"time", 0.5f * UnityEngine.Time.timeScale}
				});
			}
			yield return new UnityEngine.WaitForSeconds(0.5f * UnityEngine.Time.timeScale);
		}
		UnityEngine.PlayerPrefs.Save();
		UnityEngine.Application.LoadLevel(sceneName);
	}

	/// <summary>
	/// Slides the pause button and sniper button out and the pause window to the centre; the tweens
	/// ignore the time scale, which OnPauseButton has already set to zero.
	/// </summary>
	public virtual void ShowPauseWindow()
	{
		_visibledPauseWindow = true;
		iTween.MoveTo(_PauseButton, new Boo.Lang.Hash {
			{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_PauseWindow, new Boo.Lang.Hash {
			{"x", 0.0f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		if (_SniperBallButton.active)
		{
			iTween.MoveTo(_SniperBallButton, new Boo.Lang.Hash {
				{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
	}

	/// <summary>
	/// Coroutine that slides the pause window away and the buttons back, then resumes play.
	/// </summary>
	public virtual IEnumerator HidePauseWindow()
	{
		iTween.MoveTo(_PauseButton, new Boo.Lang.Hash {
			{"x", _leftOffset}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		iTween.MoveTo(_PauseWindow, new Boo.Lang.Hash {
			{"x", _leftOffset - 1.5f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		if (_SniperBallButton.active)
		{
			iTween.MoveTo(_SniperBallButton, new Boo.Lang.Hash {
				{"x", _leftOffset}, {"time", 0.4f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
		// Time is restored before the wait because the wait counts scaled time and could not end
		// while time is stopped.
		UnityEngine.Time.timeScale = timeScale;
		yield return new UnityEngine.WaitForSeconds(0.4f * UnityEngine.Time.timeScale);
		// The flag stays true until the slide has finished, so IsVisibledPauseWindow reports the
		// window during its exit.
		_visibledPauseWindow = false;
	}

	/// <summary>
	/// Coroutine for the end of a run: counts the play, stores a new best score, sets up the result
	/// window and, in stage play, turns leftover balls into 800 points each with a sound per ball.
	/// </summary>
	public virtual IEnumerator ShowResultWindow(bool isCleared)
	{
		_isGameFinished = true;
		_isStageCleared = isCleared;
		UnityEngine.PlayerPrefs.SetInt("PlayCnt", UnityEngine.PlayerPrefs.GetInt("PlayCnt", 0) + 1);
		UnityEngine.PlayerPrefs.Save();
		// In stage play the bonus is added up front; for example score 3000 with 2 balls left
		// gives 4600, which is saved under "score" plus the stage number when it beats the high
		// score.
		_resultScore = score;
		if (!isScoreAttack)
		{
			_resultScore += ballNo * 800;
		}
		if (_resultScore > highScore)
		{
			UnityEngine.PlayerPrefs.SetInt("score" + stageNo, _resultScore);
			UnityEngine.PlayerPrefs.Save();
		}
		yield return new UnityEngine.WaitForSeconds(0.1f * UnityEngine.Time.timeScale);
		iTween.MoveTo(_PauseButton, new Boo.Lang.Hash {
			{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
		if (_SniperBallButton.active)
		{
			iTween.MoveTo(_SniperBallButton, new Boo.Lang.Hash {
				{"x", _leftOffset - 0.3f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
		_ResultHighScoreLabel.text = highScore.ToString();
		// The label starts at the raw score and counts up in the bonus loop below.
		_ResultScoreLabel.text = score.ToString();
		UnityEngine.GameObject resultObject = null;
		if (isScoreAttack)
		{
			resultObject = UnityEngine.GameObject.Find("SpriteStageFailed");
			resultObject.active = false;
			resultObject = UnityEngine.GameObject.Find("SpriteStageClear");
			resultObject.active = false;
		}
		else
		{
			if (isCleared)
			{
				resultObject = UnityEngine.GameObject.Find("SpriteStageFailed");
				resultObject.active = false;
				resultObject = UnityEngine.GameObject.Find("SpriteStageResult");
				resultObject.active = false;
			}
			else
			{
				resultObject = UnityEngine.GameObject.Find("SpriteStageClear");
				resultObject.active = false;
				resultObject = UnityEngine.GameObject.Find("SpriteStageResult");
				resultObject.active = false;
			}
		}
		// Read as (not cleared and stage not below the unlocked count) or score attack: then the
		// active Next button is hidden and only its disabled twin shows; otherwise the disabled
		// twin is hidden.
		if (!isCleared && stageNo >= InitGameScript.unlockedSceneCnt || isScoreAttack)
		{
			resultObject = UnityEngine.GameObject.Find("NextButton/UISlicedSprite");
			resultObject.active = false;
			resultObject = UnityEngine.GameObject.Find("NextButton");
			resultObject.active = false;
		}
		else
		{
			resultObject = UnityEngine.GameObject.Find("NextButtonDisabled");
			resultObject.active = false;
		}
		// Both share buttons are switched on and their disabled twins hidden on every result.
		resultObject = UnityEngine.GameObject.Find("TwitterButton/UISlicedSprite");
		resultObject.active = true;
		resultObject = UnityEngine.GameObject.Find("TwitterButton");
		resultObject.active = true;
		resultObject = UnityEngine.GameObject.Find("TwitterButtonDisabled");
		resultObject.active = false;
		resultObject = UnityEngine.GameObject.Find("FacebookButton/UISlicedSprite");
		resultObject.active = true;
		resultObject = UnityEngine.GameObject.Find("FacebookButton");
		resultObject.active = true;
		resultObject = UnityEngine.GameObject.Find("FacebookButtonDisabled");
		resultObject.active = false;
		// The result window drops alone to y -0.1 when the stage was cleared, ads are already off,
		// play is score attack or the store cannot take payments; otherwise it sits at y 0 with
		// the addon offer beside it.
		if (isCleared || UnityEngine.PlayerPrefs.GetInt("DisableAds") > 0 || isScoreAttack || _StoreKit == null || !_StoreKit.CanMakePayments())
		{
			iTween.MoveTo(_ResultWindow, new Boo.Lang.Hash {
				{"y", -0.1f}, {"time", 0.6f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
		else
		{
			iTween.MoveTo(_ResultWindow, new Boo.Lang.Hash {
				{"y", 0f}, {"time", 0.6f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
			iTween.MoveTo(_AddonWindow, new Boo.Lang.Hash {
				{"y", 0f}, {"time", 0.6f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
		yield return new UnityEngine.WaitForSeconds(0.6f * UnityEngine.Time.timeScale);
		if (!isScoreAttack)
		{
			// The count is copied first because the loop decrements ballNo itself; after it, score
			// equals the _resultScore saved above.
			int count = ballNo;
			int i = 0;
			while (i < count)
			{
				ballNo--;
				SetBallNoLabel(ballNo);
				score += 800;
				_ResultScoreLabel.text = score.ToString();
				if (_soundEnabled)
				{
					_EffectSE[2].GetComponent<UnityEngine.AudioSource>().Play();
				}
				yield return new UnityEngine.WaitForSeconds(0.2f * UnityEngine.Time.timeScale);
				i++;
			}

		}
		// The new-record banner shows in the centre for 2.4 seconds and the header's high score is
		// updated.
		if (score > highScore)
		{
			_ResultHighScoreLabel.text = score.ToString();
			SetHiScoreLabel(score);
			_EffectImage[2].SetActiveRecursively(true);
			UnityEngine.Vector3 recordPosition = _EffectImage[2].transform.position;
			recordPosition.x = 0f;
			_EffectImage[2].transform.position = recordPosition;
			TweenColor tweenColor = ((TweenColor)_EffectImage[2].GetComponent("TweenColor"));
			tweenColor.Play(true);
			tweenColor.Reset();
			yield return new UnityEngine.WaitForSeconds(2.4f * UnityEngine.Time.timeScale);
			_EffectImage[2].active = false;
		}
		// Score attack sends the better of this score and the old high score to the
		// score-reporting object, picked by the loaded scene's name; other scene names send
		// nothing.
		if (isScoreAttack)
		{
			string sceneName = UnityEngine.Application.loadedLevelName;
			if (sceneName == "Stage-scoreattack-easy")
			{
				UnityEngine.GameObject.Find("LobiScript").SendMessage("SendEasyScore", score <= highScore ? highScore : score);
			}
			else if (sceneName == "Stage-scoreattack-normal")
			{
				UnityEngine.GameObject.Find("LobiScript").SendMessage("SendNormalScore", score <= highScore ? highScore : score);
			}
			else if (sceneName == "Stage-scoreattack-hard")
			{
				UnityEngine.GameObject.Find("LobiScript").SendMessage("SendHardScore", score <= highScore ? highScore : score);
			}

		}
	}

	/// <summary>
	/// Plays the menu sound when the source exists and sound is on; every button handler starts
	/// with it.
	/// </summary>
	public virtual void PlayMenuSE()
	{
		if (_seMenu != null && _soundEnabled)
		{
			_seMenu.GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	/// <summary>
	/// Builds the share text from the stage result or, in score attack, from _resultScore, so it
	/// reads right only after ShowResultWindow has run; needSuffix appends a fixed tag line.
	/// </summary>
	public virtual string CreatePostString(bool needSuffix)
	{
		string postText = null;
		if (!isScoreAttack)
		{
			if (_isStageCleared)
			{
				postText = "I have just cleared stage " + stageNo + ". \n";
			}
			else
			{
				postText = "I have just failed stage " + stageNo + ". \n";
			}
		}
		else
		{
			postText = "I just got a score of " + _resultScore + " in score attack. \n";
		}

		if (needSuffix)
		{
			postText += "http://share.example/app #glasspong2\n";
		}
		return postText;
	}

	public virtual void InitUI()
	{
		InitGameView();
	}

	/// <summary>
	/// Coroutine for the level intro: fades out the loading cover, lifts the 2D camera's depth,
	/// slides in the header, plays the ready and start banners, brings in the buttons and finally
	/// starts the countdown.
	/// </summary>
	public virtual IEnumerator ShowUI()
	{
		_loading = UnityEngine.GameObject.Find("GUI_Loading");
		if (_loading != null)
		{
			iTween.FadeFrom(_loading, new Boo.Lang.Hash {
				{"alpha", 1.0f}
			});
			iTween.FadeTo(_loading, new Boo.Lang.Hash {
				{"alpha", 0f}, {"time", 1f * UnityEngine.Time.timeScale}
			});
			yield return new UnityEngine.WaitForSeconds(1f * UnityEngine.Time.timeScale);
			_loading.active = false;
		}
		UnityEngine.GameObject camera = UnityEngine.GameObject.Find("2D Camera");
		camera.GetComponent<UnityEngine.Camera>().depth = 0;
		if (UnityEngine.Application.loadedLevelName == "Ending")
		{
			// The ending scene only needs the fade, so nothing else runs there.
			yield break;
		}
		if (isScoreAttack)
		{
			_timerNo = timerValue;
			SetTimerLabel(_timerNo);
		}
		iTween.MoveTo(_GameHeader, new Boo.Lang.Hash {
			{"y", 0.0f}, {"time", 0.5f * UnityEngine.Time.timeScale}, {"easetype", "easeInQuad"}
		});
		// Holds the banners back until near the end of the camera move; for example a 4.2 second
		// move leaves a 2.0 second wait.
		float waitTime = _inputManager.cameraMoveTime - 2.2f;
		yield return new UnityEngine.WaitForSeconds(waitTime * UnityEngine.Time.timeScale);
		// Ready and start each slide in and out over one second each; sniper-ball mode skips them
		// but waits the same 2 seconds, so the countdown starts at the same moment either way.
		if (!_isSniperBallMode)
		{
			iTween.MoveTo(_EffectImage[0], new Boo.Lang.Hash {
				{"x", 0f}, {"time", 1f * UnityEngine.Time.timeScale}
			});
			yield return new UnityEngine.WaitForSeconds(1f * UnityEngine.Time.timeScale);
			iTween.MoveTo(_EffectImage[0], new Boo.Lang.Hash {
				{"x", 1f + _leftOffset * -1}, {"time", 1f * UnityEngine.Time.timeScale}
			});
			iTween.MoveTo(_EffectImage[1], new Boo.Lang.Hash {
				{"x", 0f}, {"time", 1f * UnityEngine.Time.timeScale}
			});
			yield return new UnityEngine.WaitForSeconds(1f * UnityEngine.Time.timeScale);
			iTween.MoveTo(_EffectImage[1], new Boo.Lang.Hash {
				{"x", 1f + _leftOffset * -1}, {"time", 1f * UnityEngine.Time.timeScale}
			});
		}
		else
		{
			yield return new UnityEngine.WaitForSeconds(2f * UnityEngine.Time.timeScale);
		}
		// Sniper-ball mode leaves the pause and sniper buttons hidden.
		if (!_isSniperBallMode)
		{
			iTween.MoveTo(_PauseButton, new Boo.Lang.Hash {
				{"x", _leftOffset}, {"time", 0.3f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
			if (_SniperBallButton.active)
			{
				yield return new UnityEngine.WaitForSeconds(0.1f * UnityEngine.Time.timeScale);
				iTween.MoveTo(_SniperBallButton, new Boo.Lang.Hash {
					{"x", _leftOffset}, {"time", 0.3f}, {"easetype", "easeInQuad"},
					{"ignoretimescale", true}
				});
			}
		}
		// Setting the start time here is what lets Update begin the countdown.
		_timerStartOffset = UnityEngine.Time.timeSinceLevelLoad;
	}

	public virtual bool IsVisibledPauseWindow()
	{
		return _visibledPauseWindow;
	}

	/// <summary>
	/// Ignored once the result has begun; otherwise it stops time and shows the pause window.
	/// </summary>
	public virtual void OnPauseButton()
	{
		if (_isGameFinished)
		{
			return;
		}
		PlayMenuSE();
		UnityEngine.Time.timeScale = 0;
		ShowPauseWindow();
	}

	public virtual void OnTopButton()
	{
		PlayMenuSE();
		// Time is restored first because LoadScene waits in scaled time.
		UnityEngine.Time.timeScale = timeScale;
		StartCoroutine_Auto(LoadScene("01.Title", true));
	}

	public virtual void OnMenuButton()
	{
		PlayMenuSE();
		UnityEngine.Time.timeScale = timeScale;
		if (isScoreAttack)
		{
			StartCoroutine_Auto(LoadScene("03.ScoreAttack", true));
		}
		else
		{
			StartCoroutine_Auto(LoadScene("02.StageSelect", true));
		}
	}

	/// <summary>
	/// Coroutine for the sniper-ball button: if less than 24 hours have passed since the ticks
	/// saved under "SnipeDatetime", it shows the time left; otherwise it turns on sniper mode and
	/// restarts the level.
	/// </summary>
	public virtual IEnumerator OnSniperBallButton()
	{
		// The flag drops presses made while a previous press is still running, including the 2.8
		// seconds the remaining time is shown.
		if (_isSniperBallBtnProcessing)
		{
			yield break;
		}
		_isSniperBallBtnProcessing = true;
		string dateString = UnityEngine.PlayerPrefs.GetString("SnipeDatetime");
		// A saved value of ten characters or fewer counts as no previous use.
		if (dateString != null && dateString.Length > 10)
		{
			long ticks = Convert.ToInt64(dateString);
			long now = DateTime.Now.Ticks;
			long diff = (now - ticks) / TimeSpan.TicksPerSecond;
			// Seconds left in a 24 hour window; for example 5000 seconds left shows "01:23" (5000
			// / 3600 = 1 hour, 1400 / 60 = 23 minutes).
			long remain = 86400L - diff;
			if (remain > 0L)
			{
				UILabel label = ((UILabel)_SniperBallRemainTime.GetComponent("UILabel"));
				int hour = (int)(remain / 3600L);
				int minute = (int)(remain % 3600L / 60L);
				label.text = string.Format("{0:00}:{1:00}", hour, minute);
				iTween.MoveTo(_SniperBallRemainTime, new Boo.Lang.Hash {
					{"x", _leftOffset - 0.65f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
					{"ignoretimescale", true}
				});
				yield return new UnityEngine.WaitForSeconds(2.4f * UnityEngine.Time.timeScale);
				iTween.MoveTo(_SniperBallRemainTime, new Boo.Lang.Hash {
					{"x", _leftOffset - 1.0f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
					{"ignoretimescale", true}
				});
				yield return new UnityEngine.WaitForSeconds(0.4f * UnityEngine.Time.timeScale);
				_isSniperBallBtnProcessing = false;
				yield break;
			}

		}
		// The saved flag is read back by InitGameView after OnRetryButton reloads the level.
		UnityEngine.PlayerPrefs.SetInt("IsSniperBallMode", 1);
		OnRetryButton();
		_isSniperBallBtnProcessing = false;
	}

	/// <summary>
	/// Restores time, shows the loading cover if there is one and reloads the current scene.
	/// </summary>
	public virtual void OnRetryButton()
	{
		PlayMenuSE();
		UnityEngine.Time.timeScale = timeScale;
		if (_loading != null)
		{
			_loading.active = true;
		}
		UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevelName);
	}

	/// <summary>
	/// Hiding the window also resumes time, in HidePauseWindow.
	/// </summary>
	public virtual void OnResumeButton()
	{
		PlayMenuSE();
		StartCoroutine_Auto(HidePauseWindow());
	}

	/// <summary>
	/// Goes to the ending scene once the stage number reaches the maximum; otherwise loads
	/// sceneList at index stageNo when that stage is unlocked, and reloads the current scene when
	/// it is not.
	/// </summary>
	public virtual void OnNextButton()
	{
		PlayMenuSE();
		if (stageNo >= InitGameScript.maxSceneNo)
		{
			StartCoroutine_Auto(LoadScene("Ending", true));
		}
		else
		{
			if (stageNo < InitGameScript.unlockedSceneCnt)
			{
				StartCoroutine_Auto(LoadScene(InitGameScript.sceneList[stageNo], true));
			}
			else
			{
				StartCoroutine_Auto(LoadScene(UnityEngine.Application.loadedLevelName, true));
			}
		}
	}

	/// <summary>
	/// Both share buttons send the same text, with the suffix, to the object named SNSScript.
	/// </summary>
	public virtual void OnFacebookButton()
	{
		PlayMenuSE();
		UnityEngine.GameObject.Find("SNSScript").SendMessage("Share", this.CreatePostString(true));
	}

	public virtual void OnTwitterButton()
	{
		PlayMenuSE();
		UnityEngine.GameObject.Find("SNSScript").SendMessage("Share", this.CreatePostString(true));
	}

	/// <summary>
	/// Asks the store for product 0; nothing happens when no store object was found.
	/// </summary>
	public virtual void OnAddonButton()
	{
		if (_StoreKit != null)
		{
			_StoreKit.PurchaseProduct(0);
		}
	}

	/// <summary>
	/// Starts a restore on the store and sets _restoreProcessing, only when a store object exists.
	/// </summary>
	public virtual void OnRestoreButton()
	{
		if (_StoreKit != null)
		{
			_StoreKit.RestoreProduct();
			_restoreProcessing = true;
		}
	}

	/// <summary>
	/// Always stores the value, but shows it only in stage play.
	/// </summary>
	public virtual void SetStageNoLabel(int no)
	{
		stageNo = no;
		if (!isScoreAttack)
		{
			_StageNoLabel.text = "Stage" + stageNo;
		}
	}

	/// <summary>
	/// Stores the count; in stage play it also shows it and tints the label red once no balls are
	/// left, unless the result has begun or sniper mode is on.
	/// </summary>
	public virtual void SetBallNoLabel(int no)
	{
		ballNo = no;
		if (!isScoreAttack)
		{
			_BallNoLabel.text = ballNo.ToString();
			if (no <= 0 && !_isGameFinished && !_isSniperBallMode)
			{
				_BallNoLabel.color = new UnityEngine.Color(1f, 0.5f, 0.5f, 1f);
			}
		}
	}

	/// <summary>
	/// Always stores the score; the label shows it only in score attack.
	/// </summary>
	public virtual void SetScoreLabel(int no)
	{
		score = no;
		if (isScoreAttack)
		{
			_ScoreLabel.text = "Score   " + score;
		}
	}

	/// <summary>
	/// Shows the given value without changing the highScore field.
	/// </summary>
	public virtual void SetHiScoreLabel(int score)
	{
		_HiScoreLabel.text = "HiScore   " + score;
	}

	/// <summary>
	/// Updating _timerNo here also keeps Update from re-handling the same second.
	/// </summary>
	public virtual void SetTimerLabel(int no)
	{
		_timerNo = no;
		if (isScoreAttack)
		{
			_TimerLabel.text = "Time " + _timerNo;
		}
	}

	public virtual void PlayGlassInSound()
	{
		if (_soundEnabled)
		{
			_EffectSE[0].GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	public virtual void PlayGlassHitSound()
	{
		if (_soundEnabled)
		{
			_EffectSE[3].GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	public virtual void PlayTickSound()
	{
		if (_soundEnabled)
		{
			_EffectSE[4].GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	public virtual void PlayBuzzerSound()
	{
		if (_soundEnabled)
		{
			_EffectSE[5].GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	/// <summary>
	/// Coroutine for a hit: index 0 to 4 picks rating images 3 to 7; in score attack, ratings from
	/// slot 4 on also show a combo badge at slot plus 5, so slot 4 gives 9 and slot 8 gives 13.
	/// </summary>
	public virtual IEnumerator ShowGlassinEffect(int index, UnityEngine.Vector3 point)
	{
		int effectIndex = index + 3;
		int comboIndex = 0;
		// When that image is already showing, the new hit shows nothing new and just waits the
		// same 1.6 seconds.
		if (_EffectImage[effectIndex].active || effectIndex < 3)
		{
			yield return new UnityEngine.WaitForSeconds(1.6f * UnityEngine.Time.timeScale);
		}
		else
		{
			float offset = 0.18f;
			if (effectIndex >= 4 && isScoreAttack)
			{
				offset = 0.28f;
			}
			_EffectImage[effectIndex].SetActiveRecursively(true);
			UnityEngine.Vector3 effectPosition = _EffectImage[effectIndex].transform.position;
			effectPosition.x = 0f;
			_EffectImage[effectIndex].transform.position = effectPosition;
			effectPosition = _EffectImage[effectIndex].transform.position;
			// Turns the pixel y into a -1 to 1 range and adds a lift; for example y 480 on a 960
			// pixel screen gives 0 + 0.18.
			effectPosition.y = point.y / (UnityEngine.Screen.height * 0.5f) - 1f + offset;
			_EffectImage[effectIndex].transform.position = effectPosition;
			if (effectIndex >= 4 && isScoreAttack)
			{
				comboIndex = effectIndex + 5;
				_EffectImage[comboIndex].SetActiveRecursively(true);
				UnityEngine.Vector3 comboPosition = _EffectImage[comboIndex].transform.position;
				comboPosition.x = 0f;
				_EffectImage[comboIndex].transform.position = comboPosition;
				comboPosition = _EffectImage[comboIndex].transform.position;
				// The combo badge sits 0.1 below the rating image.
				comboPosition.y = _EffectImage[effectIndex].transform.position.y - 0.1f;
				_EffectImage[comboIndex].transform.position = comboPosition;
			}
			TweenColor tweenColor = ((TweenColor)_EffectImage[effectIndex].GetComponent("TweenColor"));
			tweenColor.Play(true);
			tweenColor.Reset();
			if (comboIndex > 0)
			{
				tweenColor = ((TweenColor)_EffectImage[comboIndex].GetComponent("TweenColor"));
				tweenColor.Play(true);
				tweenColor.Reset();
			}
			yield return new UnityEngine.WaitForSeconds(1.6f * UnityEngine.Time.timeScale);
			_EffectImage[effectIndex].active = false;
			if (comboIndex > 0)
			{
				_EffectImage[comboIndex].active = false;
			}
		}
		// Clapping follows the effect, only in stage play.
		yield return new UnityEngine.WaitForSeconds(0.1f * UnityEngine.Time.timeScale);
		if (_soundEnabled && !isScoreAttack)
		{
			_EffectSE[1].GetComponent<UnityEngine.AudioSource>().Play();
		}
	}

	public virtual bool IsGameFinished()
	{
		return _isGameFinished;
	}

	/// <summary>
	/// Only the "disable_ad" product is acted on: ads are hidden, DisableAds is saved as 1,
	/// notifications are switched off and the addon window slides off to x 2.
	/// </summary>
	public virtual void ProductPurchaseSuccessful(string productId)
	{
		UnityEngine.Debug.Log("ProductPurchaseSuccessful:" + productId);
		if (productId == "disable_ad")
		{
			UnityEngine.GameObject.Find("AdScript").SendMessage("HideAd");
			InitGameScript.SetProtectedValue("DisableAds", 1);
			UnityEngine.PlayerPrefs.SetInt("NotificationEnabled", 0);
			iTween.MoveTo(_AddonWindow, new Boo.Lang.Hash {
				{"x", 2f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
				{"ignoretimescale", true}
			});
		}
	}

	/// <summary>
	/// Logs the error and waits 0.2 seconds; nothing on screen changes.
	/// </summary>
	public virtual IEnumerator ProductPurchaseFailed(string error)
	{
		UnityEngine.Debug.Log("ProductPurchaseFailed:" + error);
		yield return new UnityEngine.WaitForSeconds(0.2f * UnityEngine.Time.timeScale);
	}

	public virtual void ProductPurchaseCancelled()
	{
		UnityEngine.Debug.Log("ProductPurchaseCancelled");
	}

	public virtual void RestoreTransactionsFinished()
	{
		UnityEngine.Debug.Log("RestoreTransactionsFinished");
	}

	public virtual IEnumerator RestoreTransactionsFailed(string error)
	{
		UnityEngine.Debug.Log("RestoreTransactionsFailed:" + error);
		yield return new UnityEngine.WaitForSeconds(0.2f * UnityEngine.Time.timeScale);
	}

	/// <summary>
	/// Applies the same unlock as a successful "disable_ad" purchase, for whatever list is
	/// received.
	/// </summary>
	public virtual void PurchasesListReceived()
	{
		UnityEngine.Debug.Log("android:RestoreSuccessful");
		UnityEngine.GameObject.Find("AdScript").SendMessage("HideAd");
		InitGameScript.SetProtectedValue("DisableAds", 1);
		UnityEngine.PlayerPrefs.SetInt("NotificationEnabled", 0);
		iTween.MoveTo(_AddonWindow, new Boo.Lang.Hash {
			{"x", 2f}, {"time", 0.4f}, {"easetype", "easeInQuad"},
			{"ignoretimescale", true}
		});
	}

	public virtual void Main()
	{
	}
	
	
}
