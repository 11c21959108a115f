/*
 * Waits on the first scene until the splash screen is gone, then loads the game's init scene once,
 * keeping the store objects alive across that load.
 */
using UnityEngine;

[System.Serializable]
public class InitScript : MonoBehaviour {

    [System.NonSerialized]
    public static bool   isLoaded;

    public virtual void Awake () {

        // ÉOÉçÅ[ÉoÉãÉIÉuÉWÉFÉNÉgÇÃç\íz
        GameObject storeKit = GameObject.Find("StoreKitObject");
        Object.DontDestroyOnLoad(storeKit);
        Object.DontDestroyOnLoad(this.gameObject.GetComponent("StoreKitEventListener"));
        Object.DontDestroyOnLoad(this.gameObject.GetComponent("StoreKitManager"));

    }

    public virtual void Update () {
        if (Application.isShowingSplashScreen == false) {
            LoadNextScene();
        }
    }

    public virtual void LoadNextScene () {
        // Update keeps calling this every frame until the scene switches, and this static flag
        // lets the load be requested only once.
        if (isLoaded) return;
        isLoaded = true;

        Application.LoadLevel("00.InitGame");
    }

    public virtual void Main () {
    }
}
