/*
 * Main menu scene: it resets time, loads and shows an interstitial on open, starts the level scene
 * and quits on Escape or Exit.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public AudioClip OnButtonClick;
    public AudioSource audio;
    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        AdmobAd.Instance().LoadInterstitialAd(true);
        AdmobAd.Instance().ShowInterstitialAd();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
            AdmobAd.Instance().ShowInterstitialAd();
        }
    }
    public void Play(){
		audio.PlayOneShot(OnButtonClick);
        // Build index 1 is the level; CustomController returns here with index 0.
        Application.LoadLevel(1);
    }
	public void MoreGames(){
		audio.PlayOneShot(OnButtonClick);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames");
        AdmobAd.Instance().ShowInterstitialAd();
	}
	public void Exit(){
        AdmobAd.Instance().ShowInterstitialAd();
        audio.PlayOneShot(OnButtonClick);
        Application.Quit();
    }
}
