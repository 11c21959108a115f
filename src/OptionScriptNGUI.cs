/*
 * Runs an options screen built from NGUI checkboxes, a GUITexture back button and an in-app
 * purchase row for removing ads. Awake reads the sound, control type, notification and ad flags
 * from PlayerPrefs, presets the checkboxes, and scales the GUITextures to the screen height. It
 * also puts the purchase row into one of three states: unavailable, buyable or purchased. Update
 * handles the back button and polls the checkboxes every frame, saving each change. The store
 * handlers move the row between those states, and _restoreProcessing holds back the purchased
 * state until a restore finishes.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class OptionScriptNGUI : MonoBehaviour
{
	private GameObject _loading;
	private UICheckbox _soundChkBox;
	private UICheckbox[] _ctrlTypeChkBox = new UICheckbox[3];
	private UICheckbox _notificationChkBox;
	/// <summary>
	/// Purchase row parts by index: 0 addon label, 1 buy label, 2 buy button, 3 disabled buy
	/// button, 4 restore label, 5 restore button.
	/// </summary>
	private GameObject[] _addonObjects = new GameObject[6];
	private StoreKitScript _StoreKit;

	private GameObject[] _button = new GameObject[1];
	
	private int _selectedButton = -1;
	private bool _isInputDisabled;
	/// <summary>
	/// Screen.height is read once, in Awake.
	/// </summary>
	private float _screenScale;
	
	private bool _soundEnabled = true;
	/// <summary>
	/// Index of the selected control checkbox: 0 Swing, 1 Flick, 2 Both.
	/// </summary>
	private int _controlType;
	private bool _notificationEnabled = true;
	
	private bool _addonActivated;
	private bool _storeEnabled;
	/// <summary>
	/// OnRestoreProduct sets this, and a true result from PurchaseProduct clears it. While it is
	/// set, ProductPurchaseSuccessful leaves the row alone and RestoreTransactionsFinished updates
	/// it.
	/// </summary>
	private bool _restoreProcessing;

	public void Awake()
	{
		float ratio = (float)Screen.height / 512;
		_screenScale = ratio;
		
		_loading = GameObject.Find("GUI_Loading");
		if( _loading != null)
		{
			iTween.FadeFrom(_loading, new Hashtable { { "alpha", 1f } });
			iTween.FadeTo(_loading, new Hashtable { { "alpha", 0f }, { "time", 0.5f * Time.timeScale } });
		}


		_soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		// Used directly as an index into _ctrlTypeChkBox below, so it must be 0, 1 or 2.
		_controlType = PlayerPrefs.GetInt("ControlType", 2);
		_notificationEnabled = PlayerPrefs.GetInt("NotificationEnabled", 1) == 1;
		_addonActivated = PlayerPrefs.GetInt("DisableAds") > 0;


		var texture_objs = new GameObject[5];
		texture_objs[0] = GameObject.Find("GUI_background");
		texture_objs[1] = GameObject.Find("GUI_title");
		texture_objs[2] = GameObject.Find("GUI_titleLine");
		texture_objs[3] = GameObject.Find("GUI_btnBack");
		
		// Scales against the 512-high layout: the background fills the screen, and the other three
		// insets are multiplied by ratio. Each field is written back separately because pixelInset
		// returns a struct copy.
		for(int i = 0; i < 4; ++i )
		{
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
		_soundChkBox = (UICheckbox)GameObject.Find("SoundCheckbox").GetComponent("UICheckbox");
		// startsChecked seeds each checkbox's first state from the loaded settings.
		_soundChkBox.startsChecked = _soundEnabled;
		_ctrlTypeChkBox[0] = (UICheckbox)GameObject.Find("Checkbox-Swing").GetComponent("UICheckbox");
		_ctrlTypeChkBox[1] = (UICheckbox)GameObject.Find("Checkbox-Flick").GetComponent("UICheckbox");
		_ctrlTypeChkBox[2] = (UICheckbox)GameObject.Find("Checkbox-Both").GetComponent("UICheckbox");
		_ctrlTypeChkBox[_controlType].startsChecked = true;
		_notificationChkBox = (UICheckbox)GameObject.Find("NotificationCheckbox").GetComponent("UICheckbox");
		_notificationChkBox.startsChecked = _notificationEnabled;
		
		
		_addonObjects[0] = GameObject.Find("AddonLabel");
		_addonObjects[1] = GameObject.Find("AddonBuyLabel");
		_addonObjects[2] = GameObject.Find("AddonBuyButton");
		_addonObjects[3] = GameObject.Find("AddonBuyButtonDisabled");
		_addonObjects[4] = GameObject.Find("AddonRestoreLabel");
		_addonObjects[5] = GameObject.Find("AddonRestoreButton");
		
		// Starts in the unavailable state, showing only the addon label, the buy label and the
		// disabled buy button.
		for(int i = 0; i < 6; ++i )
		{
			_addonObjects[i].SetActiveRecursively(false);
		}
		
		_addonObjects[0].SetActiveRecursively(true);
		_addonObjects[1].SetActiveRecursively(true);
		_addonObjects[3].SetActiveRecursively(true);

		var storeKitObj = GameObject.Find("StoreKitObject");
		if( storeKitObj != null )
		{
			_StoreKit = (StoreKitScript)storeKitObj.GetComponent("StoreKitScript");
			_StoreKit.SetCallBack(this.gameObject);
		}
		
		if( _addonActivated )
		{
			SetAddonBtnPurchased();
		}else{
			UILabel lblScript = (UILabel)_addonObjects[1].GetComponent("UILabel");
			lblScript.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			// If payments are possible, the row becomes buyable at once. Otherwise the product
			// list is requested, and ProductListReceived makes the row buyable when the list
			// arrives.
			if( _StoreKit != null )
				if( _StoreKit.CanMakePayments() )
					ProductListReceived();
				else
					_StoreKit.RequestProductList();						
		}
		var guiCamera = GameObject.Find("2D Camera");
		// The GUI camera gets depth 0 here and -2 when the back button is released in Update.
		guiCamera.GetComponent<Camera>().depth = 0;
	}	
	public void Update ()
	{
		if( _isInputDisabled )
			return;
		
		if( Input.GetMouseButtonDown(0) )
		{
			var mPos = Input.mousePosition;
			_selectedButton = -1;
			
			for(int i = 0; i < 1; ++i)
			{
				if( _button[i].GetComponent<GUITexture>().HitTest(mPos) )
				{
					var se = GameObject.Find("SE_Menu");
					if( se != null && PlayerPrefs.GetInt("SoundEnabled", 1) == 1 )
						se.GetComponent<AudioSource>().Play();
					
					_selectedButton = i;
					iTween.ColorTo(_button[i], new Hashtable { { "r", 0.2f }, { "g", 0.2f }, { "b", 0.2f }, { "time", 0.1f * Time.timeScale } });
					break;
				}
			}
		}
		else if( Input.GetMouseButtonUp(0) && _selectedButton >= 0 )
		{
			// Press and release are handled in separate frames through the else-if, and the
			// checkbox polling below runs every frame either way.
			iTween.ColorTo(_button[_selectedButton], new Hashtable { { "r", 0.5f }, { "g", 0.5f }, { "b", 0.5f }, { "time", 0.3f * Time.timeScale } });
			
			if( _selectedButton == 0 )
			{
				StartCoroutine(LoadScene("01.Title", true));
				var guiCamera = GameObject.Find("2D Camera");
				guiCamera.GetComponent<Camera>().depth = -2;
			}
			_selectedButton = -1;
		}
		
		// Checkboxes are polled rather than hooked. A change in isChecked against the cached value
		// is saved once, and the title music is started or stopped to match.
		if( _soundChkBox.isChecked != _soundEnabled )
		{
			_soundEnabled = _soundChkBox.isChecked;
			
			PlayerPrefs.SetInt("SoundEnabled", _soundEnabled == true ? 1 : 0);
			PlayerPrefs.Save();

			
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
		
		// Takes the first checked control checkbox and falls back to 0 if none is checked. For
		// example, Flick checked with 2 stored gives 1, which is then saved.
		var controlType = 0;
		for(int i = 0; i < 3; ++i)
		{
			if( _ctrlTypeChkBox[i].isChecked == true )
			{
				controlType = i;
				break;
			}
		}
		
		if( controlType != _controlType )
		{
			_controlType = controlType;
			
			PlayerPrefs.SetInt("ControlType", _controlType);
			PlayerPrefs.Save();
		}
		
		if( _notificationChkBox.isChecked != _notificationEnabled )
		{
			_notificationEnabled = _notificationChkBox.isChecked;
			
			if( _notificationEnabled )
			{				
				PlayerPrefs.SetInt("NotificationEnabled", 1);
			}else{
				PlayerPrefs.SetInt("NotificationEnabled", 0);
			}
			PlayerPrefs.Save();
		}
	}
	

	public System.Collections.IEnumerator LoadScene(string sceneName, bool isFadein)
	{
		_isInputDisabled = true;
		
		// Passes null to SetCallBack before leaving, undoing the registration made in Awake.
		if( _StoreKit != null )
			_StoreKit.SetCallBack(null);
		
		if(isFadein)
		{
			// Waits 0.6 scaled seconds so the 0.5-second fade to opaque completes before
			// Application.LoadLevel runs.
			iTween.FadeTo(_loading, new Hashtable { { "alpha", 1f }, { "time", 0.5f * Time.timeScale } });
			
			yield return new WaitForSeconds(0.6f * Time.timeScale);
		}

		Application.LoadLevel(sceneName);
	}
	
	public void OnPurchaseProduct()
	{
		print("OnPurchaseProduct");
		// Ignored until the store is available and once the addon is active. A true result from
		// PurchaseProduct(0) ends any restore state.
		if( _StoreKit != null && _storeEnabled == true && _addonActivated == false )
			if( _StoreKit.PurchaseProduct(0) )
				_restoreProcessing = false;
	}
	
	public void OnRestoreProduct()
	{
		print("OnRestoreProduct");
		if( _StoreKit != null && _storeEnabled == true && _addonActivated == false )
		{
			_StoreKit.RestoreProduct();
			_restoreProcessing = true;
		}
	}
	
		
	/// <summary>
	/// Purchased state: a grey label reading Purchased and the disabled buy button are shown, and
	/// the buy and restore controls are hidden.
	/// </summary>
	public void SetAddonBtnPurchased()
	{
		UILabel lblScript = (UILabel)_addonObjects[1].GetComponent("UILabel");
		lblScript.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		lblScript.text = "Purchased";
		_addonObjects[2].SetActiveRecursively(false);
		_addonObjects[3].SetActiveRecursively(true);
		_addonObjects[4].SetActiveRecursively(false);
		_addonObjects[5].SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Buyable state: sets _storeEnabled, which OnPurchaseProduct and OnRestoreProduct require,
	/// turns the buy label white, and shows the buy button and the restore controls.
	/// </summary>
	public void ProductListReceived()
	{
		Debug.Log("ProductListReceived");
		_storeEnabled = true;
		
		UILabel lblScript = (UILabel)_addonObjects[1].GetComponent("UILabel");
		lblScript.color = new Color(1f, 1f, 1f, 1f);
		_addonObjects[2].SetActiveRecursively(true);
		_addonObjects[3].SetActiveRecursively(false);
		_addonObjects[4].SetActiveRecursively(true);
		_addonObjects[5].SetActiveRecursively(true);
	}
	
	
	/// <summary>
	/// Disables ads without checking a product id. It stores DisableAds, sets NotificationEnabled
	/// to 0, sends HideAd to the AdScript object and shows the purchased state.
	/// </summary>
	public void PurchasesListReceived()
	{
		Debug.Log("PurchasesListReceived:");

		InitGameScript.SetProtectedValue("DisableAds", 1);
		PlayerPrefs.SetInt("NotificationEnabled", 0);
		
		var adScriptObj = GameObject.Find("AdScript");
		adScriptObj.SendMessage("HideAd");
		
		SetAddonBtnPurchased();			
		
	}	
	
	public void ProductListRequestFailed(string error)
	{
		Debug.Log("ProductListRequestFailed:" + error);
	}

	public void ProductPurchaseSuccessful(string productId)
	{
		Debug.Log("ProductPurchaseSuccessful:" + productId);
		
		// Runs the same ad-removal steps as PurchasesListReceived and also sets _addonActivated,
		// so later purchase and restore requests are ignored.
		if( productId == "disable_ad" )
		{
			InitGameScript.SetProtectedValue("DisableAds", 1);
			PlayerPrefs.SetInt("NotificationEnabled", 0);
			
			var adScriptObj = GameObject.Find("AdScript");
			adScriptObj.SendMessage("HideAd");
			
			_addonActivated = true;
		}
		
		// While a restore is running the row is left as it is, and RestoreTransactionsFinished
		// switches it when the restore ends.
		if( !_restoreProcessing)
			if( _addonActivated )
				SetAddonBtnPurchased();
	}
	
	
	/// <summary>
	/// Logs the error and yields a single 0.2-second scaled wait, leaving the purchase row as it
	/// was.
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
		if( _addonActivated )
			SetAddonBtnPurchased();		
	}
	
	
	public System.Collections.IEnumerator RestoreTransactionsFailed(string error)
	{		
		Debug.Log("RestoreTransactionsFailed:" + error);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
	}
}
