/*
 * Runs an options screen drawn with Unity's immediate-mode GUI. Awake fades out the loading
 * overlay, loads the sound and control settings from PlayerPrefs, hooks up a store object if one
 * exists, and rescales the fixed GUITextures to the screen height. Update tracks the back button,
 * and releasing it starts LoadScene, which fades the overlay back in and loads the title scene.
 * OnGUI draws the sound toggle and the three-way control choice each frame and saves any change at
 * once. The store handlers log results, and a successful ad-removal purchase stores the flag.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class OptionScript : MonoBehaviour
{
	public GUISkin gui;

	private GameObject _loading;
	private StoreKitScript _StoreKit;

	private GameObject[] _button;
	
	private int _selectedButton;
	private bool _isInputDisabled;
	private float _screenScale;
	
	private bool _willDisappear;
	private bool _soundEnabled;
	/// <summary>
	/// Awake sets only the entry whose index matches the saved ControlType, so a stored value
	/// outside 0..2 leaves all three false.
	/// </summary>
	private bool[] _controlType;

	private bool _addonActivated;
	private bool _storeEnabled;
	private bool _restoreProcessing;
	
	public OptionScript()
	{
		_button = new GameObject[1];
		_selectedButton = -1;
		_soundEnabled = true;
		_controlType = new bool[3];
	}

	public void Awake()
	{
		// Layout is authored for a 512-pixel-high screen; on a 1024-high screen ratio is 2, so an
		// inset of (10, 20, 100, 50) becomes (20, 40, 200, 100) below.
		float ratio = (float)Screen.height / 512;
		_screenScale = ratio;

		_loading = GameObject.Find("GUI_Loading");
		if( _loading != null)
		{
			// The overlay is forced fully opaque, then faded to transparent over half a second
			// scaled by timeScale.
			iTween.FadeFrom(_loading, new Hashtable { { "alpha", 1f } });
			iTween.FadeTo(_loading, new Hashtable { { "alpha", 0f }, { "time", 0.5f * Time.timeScale } });
		}

		_soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		_addonActivated = PlayerPrefs.GetInt("DisableAds") > 0;
		var control = PlayerPrefs.GetInt("ControlType", 2);
		for(int i = 0; i < 3; ++i) if( i == control ) _controlType[i] = true;

		var storeKitObj = GameObject.Find("StoreKitObject");
		if( storeKitObj != null )
		{
			_StoreKit = (StoreKitScript)storeKitObj.GetComponent("StoreKitScript");
			_StoreKit.SetCallBack(this.gameObject);
			
			// _storeEnabled is set here only when CanMakePayments is true; otherwise the product
			// list is requested and ProductListReceived sets the flag later.
			if( _StoreKit.CanMakePayments() )
				_storeEnabled = true;
			else
				_StoreKit.RequestProductList();				
		}
		
		
		var texture_objs = new GameObject[5];
		texture_objs[0] = GameObject.Find("GUI_background");
		texture_objs[1] = GameObject.Find("GUI_title");
		texture_objs[2] = GameObject.Find("GUI_titleLine");
		texture_objs[3] = GameObject.Find("GUI_btnBack");
		
		for(int i = 0; i < 4; ++i )
		{
			// The background at index 0 is stretched to the full screen, and the title, title line
			// and back button are scaled by ratio. Each field is written back separately because
			// pixelInset returns a Rect struct by value.
			if( i == 0)
			{
				var inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.width = Screen.width;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
				inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.height = Screen.height;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
			}else{
				var inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.x = inset.x * ratio;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
				inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.y = inset.y * ratio;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
				
				inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.width = inset.width * ratio;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
				inset = texture_objs[i].GetComponent<GUITexture>().pixelInset;
				inset.height = inset.height * ratio;
				texture_objs[i].GetComponent<GUITexture>().pixelInset = inset;
			}
		}
		
		_button[0] = GameObject.Find("GUI_btnBack");
	}
	
	public void Update ()
	{
		if( _isInputDisabled )
			return;
		
		if( Input.GetMouseButtonDown(0) )
		{
			var mPos = Input.mousePosition;
			// A new press clears the selection, so a release after a miss does nothing.
			_selectedButton = -1;
			
			for(int i = 0; i < 1; ++i)
			{
				if( _button[i].GetComponent<GUITexture>().HitTest(mPos) )
				{
					var se = GameObject.Find("SE_Menu");
					if( se != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1 )
						se.GetComponent<AudioSource>().Play();
					
					_selectedButton = i;
					// Darkens the pressed button to grey 0.2; the release restores it to 0.5.
					iTween.ColorTo(_button[i], new Hashtable { { "r", 0.2f }, { "g", 0.2f }, { "b", 0.2f }, { "time", 0.1f * Time.timeScale } });
					break;
				}
			}
			return;
		}
		
		if( Input.GetMouseButtonUp(0) && _selectedButton >= 0 )
		{
			iTween.ColorTo(_button[_selectedButton], new Hashtable { { "r", 0.5f }, { "g", 0.5f }, { "b", 0.5f }, { "time", 0.3f * Time.timeScale } });
			
			if( _selectedButton == 0 )
			{
				StartCoroutine(LoadScene("01.Title", true));
				
				// Hides the OnGUI controls while the scene fades out.
				_willDisappear = true;
			}
			_selectedButton = -1;
		}
	}
	
	public void OnGUI()
	{
		if( _willDisappear )
			return;
		
		GUI.skin = gui;
		var matrix = Matrix4x4.Scale( new Vector3(_screenScale, _screenScale, _screenScale) );
		GUI.matrix = matrix;
		
		// Centers a 250-unit-wide area in scaled units. On a 1536x1024 screen, scale 2 gives a
		// width of 768 units, so startX is (768 - 250) / 2 = 259.
		var startX = (Screen.width / _screenScale - 250) / 2;
		GUILayout.BeginArea(new Rect(startX, 100, 250, 300));
		GUILayout.BeginHorizontal();
		GUILayout.Label("Sound : ");
		var sound = GUILayout.Toggle(_soundEnabled, "Enable");
		if( sound != _soundEnabled)
		{
			PlayerPrefs.SetInt("SoundEnabled", sound == true ? 1 : 0);
			PlayerPrefs.Save();
			
			_soundEnabled = sound;
			var bgmObj = GameObject.Find("BGM_Title");
			if( _soundEnabled )
			{
				if( bgmObj != null && !bgmObj.GetComponent<AudioSource>().isPlaying )
					bgmObj.GetComponent<AudioSource>().Play();
			}else{
				if( bgmObj != null && bgmObj.GetComponent<AudioSource>().isPlaying )
					bgmObj.GetComponent<AudioSource>().Stop();
			}
		}
		
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.Label("Control Type : ");
		GUILayout.BeginHorizontal();
		// Each Toggle returns its state after this frame's click, so only the clicked entry can
		// differ from _controlType.
		var controlType = new bool[] { GUILayout.Toggle(_controlType[0], "Swing", "ToggleRadio"), GUILayout.Toggle(_controlType[1], "Flick", "ToggleRadio"), GUILayout.Toggle(_controlType[2], "Both", "ToggleRadio") };
		
		for(int i = 0; i < 3; ++i)
		{
			// The first differing index is saved and forced on, and the others are cleared.
			// Clicking the option that is already selected turns its toggle off, which also
			// differs, so it is saved again and stays selected.
			if( controlType[i] != _controlType[i] )
			{
				PlayerPrefs.SetInt("ControlType", i);
				PlayerPrefs.Save();
				
				_controlType[i] = true;
				for( int j = 0 ; j < 3 ; ++j)
				{
					if( j != i)
						_controlType[j] = false;
				}
				break;
			}
		}
		
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
	}
	
	public System.Collections.IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		_isInputDisabled = true;
		
		if( _StoreKit != null )
			_StoreKit.SetCallBack(null);
		
		if(isFadein)
		{
			iTween.FadeTo(_loading, new Hashtable { { "alpha", 1f }, { "time", 0.5f * Time.timeScale } });

			// Waits 0.6 scaled seconds, which covers the 0.5-second fade plus a margin, before
			// loading.
			yield return new WaitForSeconds(0.6f * Time.timeScale);
		}

			
		Application.LoadLevel(sceneName);
	}
	
	public void OnPurchaseProduct()
	{
		if( _StoreKit != null )
			if( _StoreKit.PurchaseProduct(0) )
				_restoreProcessing = false;
	}
	
	public void OnRestoreProduct()
	{
		if( _StoreKit != null )
		{
			_StoreKit.RestoreProduct();
			_restoreProcessing = true;
		}
	}
	
	public void ProductListReceived()
	{
		Debug.Log("ProductListReceived");
		_storeEnabled = true;
	}
	
	
	public void ProductPurchaseSuccessful(string productId)
	{
		Debug.Log("ProductPurchaseSuccessful:" + productId);
		
		// Only the disable_ad product has an effect: it stores DisableAds through InitGameScript
		// and marks the addon as active.
		if( productId == "disable_ad" )
		{
			InitGameScript.SetProtectedValue("DisableAds", 1);			
			_addonActivated = true;
		}
	}
	
	
	/// <summary>
	/// Logs the error and yields one 0.2-second scaled wait, with nothing after it.
	/// </summary>
	public System.Collections.IEnumerator ProductPurchaseFailed(string error)
	{
		Debug.Log("ProductPurchaseFailed:" + error);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
	}
	
	
	public void ProductPurchaseCancelled()
	{
		Debug.Log("ProductPurchaseCancelled");
	}
	
	
	public void RestoreTransactionsFinished()
	{
		Debug.Log("RestoreTransactionsFinished");
	}
	
	
	public System.Collections.IEnumerator RestoreTransactionsFailed(string error)
	{		
		Debug.Log("RestoreTransactionsFailed:" + error);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
	}
}
