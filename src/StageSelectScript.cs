/*
 * Drives a stage-select screen: it builds 52 GUITexture buttons (back, unlock, then 50 stage
 * buttons in pages of ten), turns mouse presses into button choices, and slides a page of buttons
 * in or out whenever the swipe control's page value changes. Stage state comes from the static
 * counters in InitGameScript, and the shown page is kept in PlayerPrefs under SelectedSceneNo.
 * Pressing unlock sets UnlockRequested and opens the Tapjoy offers. On resume the points are
 * queried, and the callbacks either spend them, which runs UnlockStage, or restore the unlock
 * button. LoadScene blocks input and leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class StageSelectScript : MonoBehaviour
{

	/// <summary>
	/// Indexed by button state as chosen in Awake: 0 unlocked, 1 locked, 2 cleared, 3 the next
	/// locked stage while DisableAds is 0.
	/// </summary>
	public GameObject[] buttonPrefab;
	/// <summary>
	/// One texture per swipe page; Awake and UnlockStage copy an entry into the swipe control's
	/// ImageDisplay once that page is reached.
	/// </summary>
	public Texture2D[] imageTexture;

	private GameObject _loading;
	/// <summary>
	/// Slot 0 is the back button, slot 1 the unlock button, and slot i from 2 on is stage i-2.
	/// </summary>
	private GameObject[] _button;
	/// <summary>
	/// -1 means no button is held; otherwise it is the _button slot pressed on mouse-down and acted
	/// on at mouse-up.
	/// </summary>
	private int _selectedButton;
	private bool _isInputDisabled;
	private float _screenScale;
	private SwipeControl _swipeControl;
	/// <summary>
	/// The swipe page now shown; Update compares it with the swipe control's value to detect a page
	/// change.
	/// </summary>
	private int _selectedSceneNo;

	public StageSelectScript ()
	{
		buttonPrefab = new GameObject[4];
		imageTexture = new Texture2D[5];
		_button = new GameObject[52];
		_selectedButton = -1;
	}

	public virtual void Awake()
	{
		// All layout sizes are multiplied by this factor, e.g. a 1024-pixel-high screen gives 2.0.
		_screenScale = Screen.height/512.0f;
		_loading = GameObject.Find("GUI_Loading");
		if (_loading != null)
		{
			iTween.FadeFrom(_loading, new Hash {{"alpha",1.0f}});
			iTween.FadeTo(_loading, new Hash {{"alpha",0.0f},{"time",0.5f * Time.timeScale}});
		}

		var bgm = GameObject.Find("BGM_Title");
		if (bgm != null && !bgm.GetComponent<AudioSource>().isPlaying && PlayerPrefs.GetInt("SoundEnabled",1) == 1) 
		{
			bgm.GetComponent<AudioSource>().Play();				
		}		

		var images = new GameObject[] { GameObject.Find("GUI_background"), GameObject.Find("GUI_title"), GameObject.Find("GUI_titleLine"), GameObject.Find("GUI_btnBack"), GameObject.Find("GUI_btnUnlock") };
		for(var i = 0; i < 5; i++)
		{
			if(i==0) 
			{
				// The background is stretched to cover the whole screen rather than scaled.
				var inset = images[i].GetComponent<GUITexture>().pixelInset;
				inset.width = Screen.width;
				inset.height = Screen.height;
				images[i].GetComponent<GUITexture>().pixelInset = inset;
			}
			else
			{
				var inset = images[i].GetComponent<GUITexture>().pixelInset;
				inset.x = inset.x * _screenScale;
				inset.y = inset.y * _screenScale;
				inset.width = inset.width * _screenScale;
				inset.height = inset.height * _screenScale;
				images[i].GetComponent<GUITexture>().pixelInset = inset;
			}
		}

		var swipe = GameObject.Find("SwipeControlJS");
		if(swipe!=null)
		{
			_swipeControl = (SwipeControl)swipe.GetComponent("SwipeControl");
			var imgDisplay = (ImageDisplay)swipe.GetComponent("ImageDisplay");
			for(var i = 1; i < 5; i++)
			{
				// Pages past the reached one keep their existing image; e.g. with 25 stages
				// unlocked, pages 1 and 2 get their textures and 3 and 4 do not. Page 0 is never
				// replaced.
				if(InitGameScript.unlockedSceneCnt/10 >= i) imgDisplay.img[i] = imageTexture[i];
			}
		}

		_button[0] = GameObject.Find("GUI_btnBack");
		_button[1] = GameObject.Find("GUI_btnUnlock");
		var unlockPos = _button[1].transform.position;
		// Starts the unlock button off to the right; ShowStartButton slides it in only on the page
		// holding the next locked stage.
		unlockPos.x = 1.5f;
		_button[1].transform.position = unlockPos;

		for(var i = 0; i < 52; i++)
		{			
			if(i > 1) 
			{
				var stageNo = i-2;
				var btnType = stageNo%10;
				var btnState = 0;
				if(stageNo < InitGameScript.unlockedSceneCnt) 
				{
					// Stages below the unlocked count are playable; the first one past it gets
					// prefab 3 only while ads are enabled.
					if(InitGameScript.sceneCleared[stageNo]) btnState = 2;
					else btnState = 0;
				}
				else if(stageNo == InitGameScript.unlockedSceneCnt && PlayerPrefs.GetInt("DisableAds")==0) btnState = 3;
				else btnState = 1;
				_button[i] = (GameObject) Instantiate(buttonPrefab[btnState],Vector3.zero,buttonPrefab[0].transform.rotation);
				var pos = _button[i].GetComponent<GUITexture>().transform.position;
				// Every stage button starts off to the left; ShowStartButton moves the current
				// page into view.
				pos.x = -1.0f;
				_button[i].GetComponent<GUITexture>().transform.position = pos;
				var inset = _button[i].GetComponent<GUITexture>().pixelInset;
				// Ten buttons per page form two rows of five: column btnType%5 is offset
				// (column-2)*56 pixels from screen centre. Stage 13 gives btnType 3, column 3,
				// offset +56 before scaling, in the upper row at y 180.
				inset.x = Screen.width/2 + ((btnType%5 - 2) * 56 - _button[i].GetComponent<GUITexture>().pixelInset.width/2) *_screenScale;
				inset.y = (btnType < 5 ? 180 : 130) * _screenScale;
				inset.width = inset.width * _screenScale;
				inset.height = inset.height * _screenScale;
				_button[i].GetComponent<GUITexture>().pixelInset = inset;
			}
		}

		StartCoroutine(StartView());
	}

	public virtual void Update()
	{
		// Also set by LoadScene, so once a scene load starts both taps and page changes are
		// ignored.
		if(_isInputDisabled) return;
		if (Input.GetMouseButtonDown(0))
		{			
			var mpos = Input.mousePosition;
			_selectedButton = -1;
			for (var i = 0; i < 52; ++i) 
			{
				// Stops at the first locked stage, so locked buttons and every stage after them
				// cannot be pressed.
				if(i-2 >= InitGameScript.unlockedSceneCnt) break;
				// The unlock button is skipped while dimmed to 0.2 by TapjoyViewClosedEvent, that
				// is while an unlock request is pending.
				if(i==1 && _button[1].GetComponent<GUITexture>().color.a < 0.5f) continue;
				if ( _button[i].GetComponent<GUITexture>().HitTest( mpos ) ) {
					var se = GameObject.Find("SE_Menu");
					if(se!=null && PlayerPrefs.GetInt("SoundEnabled",1) == 1) se.GetComponent<AudioSource>().Play();					
					_selectedButton = i;						
					iTween.ColorTo(_button[i], new Hash {{"r",0.2f},{"g",0.2f},{"b",0.2f}, {"time", 0.1f * Time.timeScale}});
					break;					
				}				
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if(_selectedButton >= 0)
			{
				iTween.ColorTo(_button[_selectedButton], new Hash {{"r",0.5f},{"g",0.5f},{"b",0.5f},{"time", 0.3f * Time.timeScale}});
				var bgm = GameObject.Find("BGM_Title");
				// Title music is paused only when a stage is picked, not for back or unlock.
				if(bgm!=null && bgm.GetComponent<AudioSource>().isPlaying && _selectedButton>=2) bgm.GetComponent<AudioSource>().Pause();

				if(_selectedButton == 0) StartCoroutine(LoadScene("01.Title",true));
				else if(_selectedButton == 1) OnUnlockButton();
				else if(_selectedButton-2 < InitGameScript.unlockedSceneCnt) StartCoroutine(LoadScene(InitGameScript.sceneList[_selectedButton - 2],true));

				_selectedButton = -1;
			}
		}

		// A page change hides the old page and shows the new one, sliding left when moving to a
		// higher page and right otherwise, then stores the page so it is restored next time.
		if (_swipeControl.currentValue != _selectedSceneNo)
		{
			var isNextStage = _swipeControl.currentValue > _selectedSceneNo;
			StartCoroutine(HideStartButton(_selectedSceneNo, isNextStage));
			StartCoroutine(ShowStartButton(_swipeControl.currentValue, isNextStage));
			_selectedSceneNo = _swipeControl.currentValue;
			PlayerPrefs.SetInt("SelectedSceneNo", _selectedSceneNo);
		}
	}

	public virtual void OnApplicationPause(bool pause)
	{
		// Back from the offer wall: ask how many points were earned there.
		if(!pause) TapjoyPlugin.GetTapPoints();
	}
	public virtual IEnumerator StartView()
	{
		yield return new WaitForSeconds(0.3f * Time.timeScale);
		_selectedSceneNo = PlayerPrefs.GetInt("SelectedSceneNo", 0);
		// Both values are set to the same page, so Update sees no change and the page is shown
		// only by the call below.
		_swipeControl.currentValue = _selectedSceneNo;
		StartCoroutine(ShowStartButton(_selectedSceneNo, true));
	}
	public virtual IEnumerator ShowStartButton(int stageNo, bool isNextStage)
	{
		yield return new WaitForSeconds(0.3f * Time.timeScale);
		for(var i = 0; i < 10; i++)
		{
			// Page 1 maps to slots 12 to 21.
			var index = stageNo * 10 + i + 2;
			if(isNextStage)
			{
				var pos = _button[index].transform.position;
				pos.x = 1.0f;
				_button[index].transform.position = pos;
				// Buttons enter from the right, staggered by column so each row sweeps in left to
				// right.
				iTween.MoveTo(_button[index], new Hash {{"x", 0.0f}, {"delay", (i%5) * 0.07f * Time.timeScale},{"time", 0.5f * Time.timeScale}});
			}
			else
			{
				var pos = _button[index].transform.position;
				pos.x = -1.0f;
				_button[index].transform.position = pos;
				// Coming from the right-hand side, the stagger is reversed so the rightmost column
				// moves first.
				iTween.MoveTo(_button[index], new Hash {{"x", 0.0f}, {"delay", (4-i%5) * 0.07f * Time.timeScale},{"time", 0.5f * Time.timeScale}});
			}
		}
		// The unlock button shows only on the page holding the next locked stage, with ads enabled
		// and stages left to unlock.
		if(stageNo == InitGameScript.unlockedSceneCnt/10 && PlayerPrefs.GetInt("DisableAds") == 0 && InitGameScript.unlockedSceneCnt < InitGameScript.maxSceneNo)
		{
			iTween.MoveTo(_button[1], new Hash {{"x", 0.76f},{"time", 0.5f * Time.timeScale}});
		}
	}
	public virtual IEnumerator HideStartButton(int stageNo, bool isNextStage)
	{
		yield return new WaitForSeconds(0.1f * Time.timeScale);
		for(var i = 0; i < 10; i++)
		{
			var index = stageNo * 10 + i + 2;
			if(isNextStage)
			{
				var pos = _button[index].transform.position;
				pos.x = 0.0f;
				_button[index].transform.position = pos;
				iTween.MoveTo(_button[index], new Hash {{"x", -1.0f}, {"delay", (i%5) * 0.07f * Time.timeScale},{"time", 0.5f * Time.timeScale}});
			}
			else
			{
				var pos = _button[index].transform.position;
				pos.x = 0.0f;
				_button[index].transform.position = pos;
				iTween.MoveTo(_button[index], new Hash {{"x", 1.0f}, {"delay", (4-i%5) * 0.07f * Time.timeScale},{"time", 0.5f * Time.timeScale}});
			}
		}
		if(stageNo == InitGameScript.unlockedSceneCnt/10 && PlayerPrefs.GetInt("DisableAds") == 0 && InitGameScript.unlockedSceneCnt < InitGameScript.maxSceneNo)
		{
			// Sends the unlock button back to its off-screen start position.
			iTween.MoveTo(_button[1], new Hash {{"x", 1.5f},{"time", 0.5f * Time.timeScale}});
		}
	}


	public virtual void OnUnlockButton()
	{
		// Saved before the offers open so TapPointsReceived and TapjoyViewClosedEvent know an
		// unlock is pending when the app resumes.
		PlayerPrefs.SetInt("UnlockRequested",1);
		PlayerPrefs.Save();
		TapjoyPlugin.ShowOffers();
	}

	public virtual void UnlockStage()
	{
		print("UnlockStage");
		if(InitGameScript.unlockedSceneCnt < InitGameScript.maxSceneNo)
		{
			// Slot of the first locked stage, the one being unlocked; e.g. with 7 stages unlocked
			// it is slot 9, stage 7.
			var next = InitGameScript.unlockedSceneCnt+2; 
			// A fresh unlocked-state button takes over that slot's position and inset.
			var obj = (GameObject)Instantiate(buttonPrefab[0],Vector3.zero,buttonPrefab[0].transform.rotation);
			var objPos = obj.GetComponent<GUITexture>().transform.position;
			objPos.x = _button[next].GetComponent<GUITexture>().transform.position.x;
			obj.GetComponent<GUITexture>().transform.position = objPos;
			var objInset = obj.GetComponent<GUITexture>().pixelInset;
			objInset.x = _button[next].GetComponent<GUITexture>().pixelInset.x;
			objInset.y = _button[next].GetComponent<GUITexture>().pixelInset.y;
			objInset.width = _button[next].GetComponent<GUITexture>().pixelInset.width;
			objInset.height = _button[next].GetComponent<GUITexture>().pixelInset.height;
			obj.GetComponent<GUITexture>().pixelInset = objInset;
			// If a stage follows, the button in slot next (prefab 3 when ads are enabled) moves
			// into the following stage's place, replacing the button there; in the example the
			// slot 9 button moves to slot 10 and the old slot 10 button is destroyed.
			if((InitGameScript.unlockedSceneCnt+1) < InitGameScript.maxSceneNo)
			{
				var nextPos = _button[next].GetComponent<GUITexture>().transform.position;
				nextPos.x = _button[next+1].GetComponent<GUITexture>().transform.position.x;
				_button[next].GetComponent<GUITexture>().transform.position = nextPos;
				var nextInset = _button[next].GetComponent<GUITexture>().pixelInset;
				nextInset.x = _button[next+1].GetComponent<GUITexture>().pixelInset.x;
				nextInset.y = _button[next+1].GetComponent<GUITexture>().pixelInset.y;
				nextInset.width = _button[next+1].GetComponent<GUITexture>().pixelInset.width;
				nextInset.height = _button[next+1].GetComponent<GUITexture>().pixelInset.height;
				_button[next].GetComponent<GUITexture>().pixelInset = nextInset;
				GameObject.DestroyObject(_button[next+1]);
				_button[next+1] = _button[next];
			}
			else GameObject.DestroyObject(_button[next]);
			_button[next] = obj;				
			
			InitGameScript.unlockedSceneCnt++;		
			// The new count is also stored through InitGameScript so it persists.
			InitGameScript.SetProtectedValue("UnlockedSceneCnt",InitGameScript.unlockedSceneCnt);
			var swipe = GameObject.Find("SwipeControlJS");
			if(swipe!=null)
			{
				var imgDisplay = (ImageDisplay)swipe.GetComponent("ImageDisplay");
				var page = InitGameScript.unlockedSceneCnt/10;
				// Reveals the page image once the count reaches a new page of ten, e.g. 10
				// unlocked stages reveals page 1.
				if(page < 5) imgDisplay.img[page] = imageTexture[page];
			}
			// Hides the unlock button when the next locked stage is no longer on the shown page or
			// nothing is left to unlock.
			if(_selectedSceneNo != InitGameScript.unlockedSceneCnt/10 || InitGameScript.unlockedSceneCnt >= InitGameScript.maxSceneNo)
			{
				iTween.MoveTo(_button[1], new Hash {{"x", 1.5f},{"time", 0.5f * Time.timeScale}});
			}
		}
		// Runs whether or not a stage was unlocked, so a request is never left pending.
		PlayerPrefs.SetInt("UnlockRequested",0);
		PlayerPrefs.Save();
	}

	public virtual IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		_isInputDisabled = true;
		if(isFadein)
		{
			iTween.FadeTo(_loading, new Hash {{"alpha",1.0f},{"time",0.5f * Time.timeScale}});
			var swipe = GameObject.Find("SwipeControlJS");
			// The swipe object is deactivated so no more pages can be swiped during the fade.
			swipe.active = false;
			yield return new WaitForSeconds(0.5f * Time.timeScale);
		}
		// With isFadein false the level loads immediately, with no fade or wait.
		Application.LoadLevel(sceneName);
	}

	public virtual void TapPointsReceived(int totalPoints)
	{
		Debug.Log("TapPointsReceived:"+totalPoints);
		// The points are positive and an unlock is pending, so they are spent and TapPointsSpent
		// unlocks the stage. Any other case resets Unlock to active and clears the request.
		if(PlayerPrefs.GetInt("UnlockRequested") > 0 && totalPoints > 0)
		{
			TapjoyPlugin.SpendTapPoints(totalPoints);
		}
		else
		{
			var color = _button[1].GetComponent<GUITexture>().color;
			color.a = 0.5f;
			_button[1].GetComponent<GUITexture>().color = color;
			PlayerPrefs.SetInt("UnlockRequested",0);
			PlayerPrefs.Save();
		}
	}

	public virtual void ReceiveTapPointsFailed()
	{
		Debug.Log("ReceiveTapPointsFailed");
	}

	public virtual void TapjoyViewClosedEvent()
	{
		Debug.Log("TapjoyViewClosedEvent");
		if(PlayerPrefs.GetInt("UnlockRequested") > 0)
		{
			var color = _button[1].GetComponent<GUITexture>().color;
			// Dims the unlock button while the points query runs; Update ignores taps on it below
			// 0.5 alpha.
			color.a = 0.2f;
			_button[1].GetComponent<GUITexture>().color = color;
		}
	}

	public virtual void TapPointsSpent(int totalPoints)
	{
		Debug.Log("TapPointsSpent remain:"+totalPoints);
		// Points were spent, so the next locked stage is unlocked, then the unlock button is
		// re-enabled.
		UnlockStage();
		var color = _button[1].GetComponent<GUITexture>().color;
		color.a = 0.5f;
		_button[1].GetComponent<GUITexture>().color = color;
	}

	public virtual void SpendTapPointsFailed()
	{
		Debug.Log("SpendTapPointsFailed");
		// Spending failed: only the unlock button is re-enabled, and UnlockRequested stays set.
		var color = _button[1].GetComponent<GUITexture>().color;
		color.a = 0.5f;
		_button[1].GetComponent<GUITexture>().color = color;
	}

	public virtual void Main()
	{
	}

}
