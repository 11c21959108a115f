/*
 * Boots the game once. It fixes the frame rate, fills defaults and per-launch values in
 * PlayerPrefs, and builds the static table of 50 stage scene names. From stored values it then
 * works out which stages are cleared and how many are unlocked. Next it decides whether to request
 * an ad, sizes the textures to the screen, and marks the store objects, title image, loading
 * overlay, music and menu sound to survive scene loads. Finally it calls LoadTitle, and other
 * scenes afterwards read the static fields and use the Get/SetProtectedValue helpers.
 */
using UnityEngine;

[System.Serializable]
public class InitGameScript : MonoBehaviour {
    [System.NonSerialized]
    public static int unlockedSceneCnt;
    [System.NonSerialized]
    public static int maxSceneNo = 50;
    [System.NonSerialized]
    public static string[] sceneList = new string[maxSceneNo];
    [System.NonSerialized]
    public static bool[]   sceneCleared = new bool[maxSceneNo];
    [System.NonSerialized]
    public static bool   isChartBoostInitialized;
    [System.NonSerialized]
    public static bool   isTrialVersion;

    public virtual void Awake () {
        float screenScale;		// âÊñ ÇÃÉXÉPÅ[Éã

        screenScale = Screen.height / 512.0f;

        Application.targetFrameRate = 60;

        // ÉRÉìÉgÉçÅ[Éãï˚éÆ
        if (PlayerPrefs.GetInt("ControlType", -1) == -1) {
            PlayerPrefs.SetInt("ControlType", 2);
        }

        // Reset on every launch, unlike ControlType.
        PlayerPrefs.SetInt("IsSniperBallMode", 0);

        // ÉXÉPÅ[ÉìñºêÑíË
        sceneList[ 0] = "Stage-bar-01";
        sceneList[ 1] = "Stage-bar-02";
        sceneList[ 2] = "Stage-bar-03";
        sceneList[ 3] = "Stage-bar-04";
        sceneList[ 4] = "Stage-bar-05";
        sceneList[ 5] = "Stage-bar-06";
        sceneList[ 6] = "Stage-bar-07";
        sceneList[ 7] = "Stage-bar-08";
        sceneList[ 8] = "Stage-bar-09";
        sceneList[ 9] = "Stage-bar-10";
        sceneList[10] = "Stage-airport-01";
        sceneList[11] = "Stage-airport-02";
        sceneList[12] = "Stage-airport-03";
        sceneList[13] = "Stage-airport-04";
        sceneList[14] = "Stage-airport-05";
        sceneList[15] = "Stage-airport-06";
        sceneList[16] = "Stage-airport-07";
        sceneList[17] = "Stage-airport-08";
        sceneList[18] = "Stage-airport-09";
        sceneList[19] = "Stage-airport-10";
        sceneList[20] = "Stage-forest-01";
        sceneList[21] = "Stage-forest-02";
        sceneList[22] = "Stage-forest-03";
        sceneList[23] = "Stage-forest-04";
        sceneList[24] = "Stage-forest-05";
        sceneList[25] = "Stage-forest-06";
        sceneList[26] = "Stage-forest-07";
        sceneList[27] = "Stage-forest-08";
        sceneList[28] = "Stage-forest-09";
        sceneList[29] = "Stage-forest-10";
        sceneList[30] = "Stage-europe-01";
        sceneList[31] = "Stage-europe-02";
        sceneList[32] = "Stage-europe-03";
        sceneList[33] = "Stage-europe-04";
        sceneList[34] = "Stage-europe-05";
        sceneList[35] = "Stage-europe-06";
        sceneList[36] = "Stage-europe-07";
        sceneList[37] = "Stage-europe-08";
        sceneList[38] = "Stage-europe-09";
        sceneList[39] = "Stage-europe-10";
        sceneList[40] = "Stage-kairou-01";
        sceneList[41] = "Stage-kairou-02";
        sceneList[42] = "Stage-kairou-03";
        sceneList[43] = "Stage-kairou-04";
        sceneList[44] = "Stage-kairou-05";
        sceneList[45] = "Stage-kairou-06";
        sceneList[46] = "Stage-kairou-07";
        sceneList[47] = "Stage-kairou-08";
        sceneList[48] = "Stage-kairou-09";
        sceneList[49] = "Stage-kairou-10";

        // ââê¨ÉXÉeÅ[ÉWêî
        unlockedSceneCnt = GetProtectedValue("UnlockedSceneCnt");
        if (unlockedSceneCnt < 1) unlockedSceneCnt = 1;

        // ÉNÉäÉAçœÇ›ÉXÉeÅ[ÉWÇÃéÊìæ
        int bits;
        for (int i=1; i<=5; i++) {
            // Each of the five groups stores its ten stages as bits, lowest bit first. A stored 5
            // (binary 101) for group 1 marks scenes 0 and 2 cleared and scene 1 not.
            bits = GetProtectedValue("StageCleared_" + i);
            for (int j=0; j<10; j++) {
                sceneCleared[(i-1)*10 + j] = (bits & 0x0001) > 0 ? true : false;
                bits >>= 1;
            }
        }

        // ÉNÉäÉAçœÇ›ÉXÉeÅ[ÉWÇÃèÍçáÅAunlockedSceneCntÇçXêV
        for (int i=1; i<maxSceneNo; i++) {
            if (sceneCleared[i-1] && unlockedSceneCnt <= i) unlockedSceneCnt = i + 1;
        }

        // ïaèÂçœÇ›ÇÃèÍçáÅAçLçêêßå¿è˙ó˛
        int disableAds = GetProtectedValue("DisableAds");
        print("disableAds:" + disableAds);
        // Copies the value to the same key through plain PlayerPrefs. A missing key reads as 0,
        // which requests an ad.
        PlayerPrefs.SetInt("DisableAds", disableAds);
        if (PlayerPrefs.GetInt("DisableAds") <= 0){
            GameObject.Find("AdScript").SendMessage("ShowAd");
        }

        // ÉOÉçÅ[ÉoÉãÉIÉuÉWÉFÉNÉgÇÃç\íz
        GameObject storeKit = GameObject.Find("StoreKitObject");
        // Passing a component to DontDestroyOnLoad keeps its whole GameObject, so the next two
        // calls keep this object alive across scenes as well.
        Object.DontDestroyOnLoad(storeKit);
        Object.DontDestroyOnLoad(this.gameObject.GetComponent("StoreKitEventListener"));
        Object.DontDestroyOnLoad(this.gameObject.GetComponent("StoreKitManager"));

        GameObject title = GameObject.Find("GUI_defaultTitle");
        // âÊñ ÉXÉPÅ[Éãí≤êÆ
        float screenScaleX = Screen.width / 288.0f; // 576.0f / 2
        GameObject loading, background, bgm, se;
        Vector3 position = title.GetComponent<GUITexture>().transform.position;
        // The z values 90, 40 and 10 set the drawing order of the title, background and loading
        // textures relative to each other.
        position.z = 90;
        title.GetComponent<GUITexture>().transform.position = position;
        Rect inset = title.GetComponent<GUITexture>().pixelInset;
        inset.x = inset.x * screenScaleX;
        title.GetComponent<GUITexture>().pixelInset = inset;
        inset = title.GetComponent<GUITexture>().pixelInset;
        inset.y = inset.y * screenScaleX;
        title.GetComponent<GUITexture>().pixelInset = inset;
        inset = title.GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * screenScaleX;
        title.GetComponent<GUITexture>().pixelInset = inset;
        inset = title.GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * screenScaleX;
        title.GetComponent<GUITexture>().pixelInset = inset;
        Object.DontDestroyOnLoad(title);
        // ÉçiÉ
        loading = GameObject.Find("GUI_Loading");
        position = loading.GetComponent<GUITexture>().transform.position;
        position.z = 10;
        loading.GetComponent<GUITexture>().transform.position = position;
        inset = loading.GetComponent<GUITexture>().pixelInset;
        // The loading overlay covers the whole screen with no scaling, so it can hide any scene
        // change.
        inset.width = Screen.width;
        loading.GetComponent<GUITexture>().pixelInset = inset;
        inset = loading.GetComponent<GUITexture>().pixelInset;
        inset.height = Screen.height;
        loading.GetComponent<GUITexture>().pixelInset = inset;
        Object.DontDestroyOnLoad(loading);
        // îwåi
        background = GameObject.Find("background_loading");
        position = background.GetComponent<GUITexture>().transform.position;
        position.z = 40;
        background.GetComponent<GUITexture>().transform.position = position;
        inset = background.GetComponent<GUITexture>().pixelInset;
        inset.width = inset.width * screenScale;
        background.GetComponent<GUITexture>().pixelInset = inset;
        inset = background.GetComponent<GUITexture>().pixelInset;
        inset.height = inset.height * screenScale;
        background.GetComponent<GUITexture>().pixelInset = inset;
        inset = background.GetComponent<GUITexture>().pixelInset;
        // Centres the scaled background, so on a 1024-wide screen an 800-wide texture gets x =
        // 112. Unlike the title and overlay, it is not kept across scenes.
        inset.x = (Screen.width - background.GetComponent<GUITexture>().pixelInset.width) / 2;
        background.GetComponent<GUITexture>().pixelInset = inset;
        inset = background.GetComponent<GUITexture>().pixelInset;
        inset.y = (Screen.height - background.GetComponent<GUITexture>().pixelInset.height) / 2;
        background.GetComponent<GUITexture>().pixelInset = inset;

        bgm = GameObject.Find("BGM_Title");
        Object.DontDestroyOnLoad(bgm);

        se = GameObject.Find("SE_Menu");
        Object.DontDestroyOnLoad(se);

        // Cleared on each launch so a stage selection does not carry over from an earlier run.
        PlayerPrefs.SetInt("SelectedSceneNo", 0);

        LoadTitle();
    }

    public virtual void LoadTitle () {
        if (isTrialVersion) {
            // When the trial flag is set, the demo stage loads instead of the title scene.
            Application.LoadLevel("Stage-bar-demo");
        }else {
            Application.LoadLevel("01.Title");
        }
    }

    //! ê›íË
    public static bool isIPad () {
        return false;
    }

    public static int GetProtectedValue (string key) {
        // Reads PlayerPrefs directly, so a missing key gives 0.
        return PlayerPrefs.GetInt(key);
    }

    public static void SetProtectedValue (string key, int keyValue) {
        PlayerPrefs.SetInt(key, keyValue);
        // Save writes to disk right away rather than waiting for Unity to save on quit.
        PlayerPrefs.Save();
    }

    public static void ShowChartBoost () {
    }

    public virtual void Main () {
    }
}
