// Stand-in for the Google Mobile Ads plug-in for Unity (GoogleMobileAds.Api): no ad service, ads load and show at once.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Starts the app's ad session: one rewarded video ad for the app, as the plug-in keeps.
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }
    }

    public class AdRequest
    {
        public readonly string testDevice;

        AdRequest(string testDevice)
        {
            this.testDevice = testDevice;
        }

        public class Builder
        {
            string testDevice;

            /// <summary>
            /// Keeps only the last id passed, while the plug-in's builder collects every test
            /// device added.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                testDevice = deviceId;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(testDevice);
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdSize
    {
        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum AdPosition { Top, Bottom }

    // The game's rewarded ad unit: a shown ad rewards "BonusSpins", 10, unless a test makes it fail to load or close early.
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public bool failToLoad;
        public bool closeBeforeReward;
        string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Raises OnAdLoaded or OnAdFailedToLoad before returning, whereas the plug-in loads in the
        /// background and raises them later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (failToLoad)
            {
                this.adUnitId = null;
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            this.adUnitId = adUnitId;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return adUnitId != null;
        }

        /// <summary>
        /// Raises every event in one call before Show returns, whereas the plug-in raises them as
        /// the ad plays and is closed.
        /// </summary>
        public void Show()
        {
            adUnitId = null;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (!closeBeforeReward)
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "BonusSpins", Amount = 10 });
            }
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        public readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Always succeeds at once, while the plug-in's interstitial can fail to load.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public bool shown { get; private set; }

        public void Show()
        {
            shown = true;
            loaded = false;
        }
    }

    public class BannerView
    {
        public readonly string adUnitId;
        public readonly AdSize size;
        public readonly AdPosition position;

        public bool loaded { get; private set; }
        public bool hidden { get; private set; }
        public bool destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Hide()
        {
            hidden = true;
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
