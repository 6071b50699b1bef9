// Stand-in for the AdMob plug-in, not the ad service: there is no ad network here, so it loads and
// shows no ad and prints a line for each call.
using UnityEngine;

public class AdmobAd {
    static AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance() {
        return instance;
    }
    public void LoadInterstitialAd(bool isTest) {
        Debug.Log("ad: interstitial not loaded, no ad network");
    }
    public void ShowInterstitialAd() {
        Debug.Log("ad: no interstitial shown");
    }
}
