// Stand-in for the Pangle ad SDK (namespace ByteDance.Union): an ad service that loads and plays each ad at once, with no network.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// SDK start-up.
    /// </summary>
    public static class Pangle
    {
        /// <summary>
        /// Reports success through the callback straight away.
        /// </summary>
        public static void InitializeSDK(Action<bool, string> callback)
        {
            callback?.Invoke(true, "ok");
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>
        /// Nothing to ask for here.
        /// </summary>
        public static void RequestPermissionIfNecessary()
        {
        }
    }

    /// <summary>
    /// Loads ads. Every load succeeds at once and calls the listener before returning.
    /// </summary>
    public class AdNative
    {
        public void LoadSplashAd(AdSlot slot, ISplashAdListener listener)
        {
            listener.OnSplashAdLoad(new BUSplashAd());
        }

        /// <summary>
        /// Hands back a loaded ad, then reports it cached.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
            listener.OnRewardVideoCached();
        }
    }

    public enum AdOrientation
    {
        PORTRAIT,
    }

    /// <summary>
    /// Ad request; the stand-in needs none of its settings.
    /// </summary>
    public class AdSlot
    {
        public class Builder
        {
            public Builder SetCodeId(string codeId)
            {
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public Builder SetSupportDeepLink(bool support)
            {
                return this;
            }

            public Builder SetUserID(string userId)
            {
                return this;
            }

            public Builder SetMediaExtra(string mediaExtra)
            {
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                return this;
            }

            public AdSlot Build()
            {
                return new AdSlot();
            }
        }
    }

    /// <summary>
    /// A loaded reward video.
    /// </summary>
    public class RewardVideoAd
    {
        private IRewardAdInteractionListener listener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        /// <summary>
        /// Plays the whole video at once: shown, completed, reward verified, closed.
        /// </summary>
        public void ShowRewardVideoAd()
        {
            IRewardAdInteractionListener l = listener;
            if (l == null)
            {
                return;
            }
            l.OnAdShow();
            l.OnVideoComplete();
            l.OnRewardVerify(true, 1, "reward");
            l.OnAdClose();
        }

        public void Dispose()
        {
            listener = null;
        }
    }

    public class ExpressRewardVideoAd
    {
    }

    public class FullScreenVideoAd
    {
        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener)
        {
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }
    }

    public class ExpressFullScreenVideoAd
    {
    }

    public class NativeAd
    {
    }

    /// <summary>
    /// A loaded splash ad. It is never of the download type.
    /// </summary>
    public class BUSplashAd
    {
        public void SetSplashInteractionListener(ISplashAdInteractionListener listener)
        {
        }

        public int GetInteractionType()
        {
            return 0;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        /// <summary>
        /// The native splash object for the Android plugin; here an empty Java stand-in.
        /// </summary>
        public AndroidJavaObject getCurrentSplshAd()
        {
            return new AndroidJavaObject("splash");
        }
    }

    public class BUExpressSplashAd
    {
        public void Dispose()
        {
        }
    }

    public class ExpressAd
    {
        public int handle;

        public void SetExpressInteractionListener(IExpressAdInteractionListener listener)
        {
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }
    }

    public class NativeAdManager
    {
        private static readonly NativeAdManager instance = new NativeAdManager();

        public static NativeAdManager Instance()
        {
            return instance;
        }

        public void DestoryExpressAd(int handle)
        {
        }
    }
}
