// Stand-in for the ConsoliAds ad service: an interstitial is always available and is printed, not
// shown; the native ad panel prints when it closes.
using System;
using UnityEngine;

public class ConsoliAds
{
    public enum InterstitialEvent { MainMenuScreen, GamePauseScreen, LevelFailScreen, LevelSuccessScreen }

    public static ConsoliAds Instance = new ConsoliAds();

    public bool IsInterstitialAvailable(int sceneIndex) => true;

    public void ShowInterstitial(int sceneIndex) => Console.WriteLine("interstitial " + (InterstitialEvent)sceneIndex);
}

public class NativeAdScene : MonoBehaviour
{
    public static NativeAdScene ins;

    void Awake() => ins = this;

    public void OnDestroy() => Console.WriteLine("native ad closes");
}
