// Stand-ins for the game's outside services: the ad banner (AdScript), the ranking boards
// (LobiScript) and social posts (SNSScript). Each keeps its object over scene loads and prints what
// it does; nothing leaves this machine.
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public bool shown;

    void Awake() { DontDestroyOnLoad(gameObject); }

    public void ShowAd() { shown = true; Debug.Log("ad: banner shown"); }
    public void HideAd() { shown = false; Debug.Log("ad: banner hidden"); }
}

public class LobiScript : MonoBehaviour
{
    public int easy, normal, hard;

    void Awake() { DontDestroyOnLoad(gameObject); }

    public void SendEasyScore(int score) { if (score > easy) easy = score; }
    public void SendNormalScore(int score) { if (score > normal) normal = score; }
    public void SendHardScore(int score) { if (score > hard) hard = score; }

    public void ShowRanking()
    {
        Debug.Log("ranking: easy " + easy + ", normal " + normal + ", hard " + hard);
    }
}

public class SNSScript : MonoBehaviour
{
    public string lastPost;

    void Awake() { DontDestroyOnLoad(gameObject); }

    public void Share(string text)
    {
        lastPost = text;
        Debug.Log("share: " + text);
    }
}
