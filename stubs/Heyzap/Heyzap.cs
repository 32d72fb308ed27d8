// Stand-in for the Heyzap ad SDK: no network and no real ads. Each call that would show something
// prints one line saying so.
using System;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        /// <summary>
        /// A new session: an interstitial is ready, a rewarded ad only after a fetch.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            HZInterstitialAd.ready = true;
            HZIncentivizedAd.ready = false;
        }

        public static void ShowMediationTestSuite()
        {
            Console.WriteLine("[ads] mediation test suite shown");
        }
    }

    /// <summary>
    /// What both kinds of ad have, each kind with its own state.
    /// </summary>
    public class HZAd<T>
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        internal static bool ready;
        internal static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static bool IsAvailable()
        {
            return ready;
        }
    }

    public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
    {
        public static void Fetch()
        {
            ready = true;
        }

        /// <summary>
        /// Uses up the ready ad, which is watched to the end; the listener may fetch the next one.
        /// </summary>
        public static void Show()
        {
            if (ready)
            {
                ready = false;
                Console.WriteLine("[ads] rewarded ad shown");
                listener?.Invoke("show", "");
                listener?.Invoke("incentivized_result_complete", "");
                listener?.Invoke("hide", "");
            }
        }
    }

    public class HZInterstitialAd : HZAd<HZInterstitialAd>
    {
        /// <summary>
        /// Another interstitial is ready at once after this one.
        /// </summary>
        public static void Show()
        {
            if (ready)
            {
                Console.WriteLine("[ads] interstitial shown");
                listener?.Invoke("show", "");
                listener?.Invoke("hide", "");
            }
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position;
    }

    public class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            Console.WriteLine("[ads] banner shown at the " + showOptions.Position);
        }
    }
}
