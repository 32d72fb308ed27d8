/*
 * Controls Heyzap ads through the static obje instance: a bottom banner, interstitials and
 * rewarded ads. Interstitials show only once a timer has run out, 45 s after start and 45 s after
 * each interstitial or completed rewarded ad. A rewarded ad started for a second chance stores a
 * callback that the display listener runs once on completion, before the next ad is fetched.
 */
using System;
using UnityEngine;
using Heyzap;

public class ReklamKontrol : MonoBehaviour {
    [HideInInspector]
    public static ReklamKontrol obje;
    bool zamanKontrolGecti;
    Action adSuccess;

    int reklamIcinBaslangicGecikmeSuresi=45;
    int IkiReklamArasiSure=45;
    void Awake()
    {
        obje = this;
    }
    void Start () {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        timeCheckStart(reklamIcinBaslangicGecikmeSuresi);
        HZIncentivizedAd.AdDisplayListener incentivizedListener =
            delegate (string adState, string adTag) {
                // Only a completed view grants the reward; other states are ignored.
                if (adState.Equals("incentivized_result_complete"))
                {
                   
                    onIncentivizedAdSuccess();
                }
            };

        HZInterstitialAd.AdDisplayListener interstitialListener =
       delegate (string adState, string adTag) {
       };

        HZIncentivizedAd.SetDisplayListener(incentivizedListener);
        HZInterstitialAd.SetDisplayListener(interstitialListener);  
        fetchIncentivizedAd();
        HZBannerShowOptions showOptions = new HZBannerShowOptions();
        // This can be a different position ("top", "left", "right") or even a custom banner size ("468x60")
        showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
        HZBannerAd.ShowWithOptions(showOptions);
    }

    /// <summary>
    /// Cancelling first keeps a single pending timer, so each call restarts the window rather than
    /// adding to it.
    /// </summary>
    public void timeCheckStart(int delayTime)
    {
        zamanKontrolGecti = false;
        CancelInvoke("zamanKontrolAktif");
        Invoke("zamanKontrolAktif",delayTime);
    }

    void zamanKontrolAktif()
    {
        zamanKontrolGecti = true;
    }

    public void interstiGoster()
    {
        // Show an ad if one is ready
        if (HZInterstitialAd.IsAvailable() && zamanKontrolGecti)
        {
            HZInterstitialAd.Show();
            timeCheckStart(IkiReklamArasiSure);
        }
    }
    public void showIncentivizedAd()
    {
        // Show an ad if one is ready
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
    }

    public void fetchIncentivizedAd()
    {
        // Fetch an ad if none is ready
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
        }
    }
    public bool isIncentivizedAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }
    public bool isInterstitialAdAvailable()
    {
        return HZInterstitialAd.IsAvailable();
    }
    public void onIncentivizedAdSuccess()
    {
        timeCheckStart(IkiReklamArasiSure);
        // The callback is cleared after one run so a later completion does not repeat the second
        // chance.
        if (adSuccess!=null)
        {
            adSuccess();
            adSuccess = null;
        }
        HZIncentivizedAd.Fetch();
    }
    public void IkinciSansIcinReklamIzle()
    {
        // Completing this ad resumes the run through UIManager.ikinciSansiKullan.
        adSuccess = () => { UIManager.instance.ikinciSansiKullan(); };
        showIncentivizedAd();
    }
    public void TestHeyzap()
    {
        HeyzapAds.ShowMediationTestSuite();
    }
}
