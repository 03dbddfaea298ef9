/*
 * Wraps the ByteDance.Union ad SDK for the game. Awake starts SDK initialization, and the AdNative
 * property creates the SDK entry point on first use. Each Load method builds an AdSlot and hands
 * it to the SDK together with a nested listener object that holds this component. Loading is
 * asynchronous: the listeners write the loaded ads into this component's private fields and clear
 * them again on close, dismiss or dislike. A Show call therefore only works after the matching
 * load callback has run, and errorType lets callers poll how the reward-video load went. The
 * Android helpers fetch the Unity activity and Java manager objects through JNI so that splash ads
 * can be shown and removed on the Java side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
	/// <summary>
	/// 字节跳动SDK
	/// </summary>
	[ETModel.ObjectSystem]
	public class AdsComponentAwakeSystem : AwakeSystem<AdsComponent>
	{
		/// <summary>
		/// Called by the framework's awake system when the component is created; it only forwards
		/// to AdsComponent.Awake.
		/// </summary>
		public override void Awake(AdsComponent self)
		{
			self.Awake();
		}
	}

	public class AdsComponent : Component
	{
		//字节跳动广告加载回调
		private static bool _isSuccess;
		/// <summary>
		/// State of the latest reward-video request. LoadRewardAd resets it to None,
		/// RewardVideoAdListener.OnError sets Error and OnRewardVideoCached sets Susscess.
		/// LoadExpressRewardAd leaves it as it was before the request.
		/// </summary>
		public enum AdsError
		{
			None,
			Susscess,
			Error,
		}
		/// <summary>
		/// Public so that callers can poll it after LoadRewardAd until it leaves None.
		/// </summary>
		public AdsError errorType = AdsError.None;
		private ByteDance.Union.AdNative adNative;
		/// <summary>
		/// Set by the reward listeners once a load succeeds and cleared on close; ShowRewardAd and
		/// ShowExpressRewardAd only check this field.
		/// </summary>
		private ByteDance.Union.RewardVideoAd rewardAd;
		private ByteDance.Union.FullScreenVideoAd fullScreenVideoAd;
		private ByteDance.Union.NativeAd bannerAd;
		/// <summary>
		/// Filled by SplashAdListener.OnSplashAdLoad when the SDK returns a non-null splash ad.
		/// </summary>
		private ByteDance.Union.BUSplashAd splashAd;
		private ByteDance.Union.BUExpressSplashAd expressSplashAd;
		private ByteDance.Union.NativeAd feedAd;
		private ByteDance.Union.NativeAd interstitialAd;
		/// <summary>
		/// NativeAdListener fills this field and mInterstitialAd with the same first element of the
		/// loaded Java list.
		/// </summary>
		private AndroidJavaObject mBannerAd;
		private AndroidJavaObject mInterstitialAd;

		//Android plugin
		private AndroidJavaObject activity;
		/// <summary>
		/// Cached on the first GetNativeAdManager call and reused after that.
		/// </summary>
		private AndroidJavaObject mNativeAdManager;
		private AndroidJavaObject mSplashAdManager;
		/// <summary>
		/// This field and the next two are filled by ExpressAdListener according to its type (0
		/// feed, 1 banner, 2 interstitial). They are released through
		/// NativeAdManager.DestoryExpressAd using the ad's handle.
		/// </summary>
		private ByteDance.Union.ExpressAd mExpressFeedad;
		private ByteDance.Union.ExpressAd mExpressBannerAd;
		private ByteDance.Union.ExpressAd mExpressInterstitialAd;

		public void Awake()
		{
			// The result comes back through OnSdkInitialized and is only stored in _isSuccess.
			ByteDance.Union.Pangle.InitializeSDK(OnSdkInitialized);
		}
		/// <summary>
		/// Static, so every instance shares one result, and each later initialization overwrites
		/// it.
		/// </summary>
		private static void OnSdkInitialized(bool success, string message)
		{
			_isSuccess = success;
		}

		/// <summary>
		/// The SDK object is created only once, but RequestPermissionIfNecessary runs on every get,
		/// including gets from every Load method.
		/// </summary>
		private ByteDance.Union.AdNative AdNative
		{
			get
			{
				if (adNative == null)
				{
					//获取字节跳动SDK
					adNative = ByteDance.Union.SDK.CreateAdNative();
				}
				ByteDance.Union.SDK.RequestPermissionIfNecessary();
				return adNative;
			}
		}

		/// <summary>
		/// 获取开屏广告需要传递父类的原因：开屏广告展示的容器和app广告活动的窗口容器需一致，保证前后台切换正常
		/// </summary>
		public void LoadSplashAd()
		{
            ///开屏广告代码位ID
			var AndroidSlotID = "YOUR_SPLASH_SLOT_ID";
			// The splash slot asks for 1080x1920 images and sets no user ID.
			ByteDance.Union.AdSlot adSlot = new ByteDance.Union.AdSlot.Builder()
				.SetCodeId(AndroidSlotID)
				.SetImageAcceptedSize(1080, 1920)
				.Build();
			// The activity and splash manager are fetched before loading so that the listener can
			// pass the loaded ad to the Java side and remove its view later.
			AdNative.LoadSplashAd(adSlot, new SplashAdListener(this, GetActivity(), GetSplashAdManager()));
		}

		/// <summary>
		/// iOS每次播放后，将以下资源释放掉，并且以加载关键词的方式，再次加载一份全新的广告资源
		/// 若开发者在回调OnRewardVideoCached回调后再播放的广告将会成功率更高
		/// </summary>
		public void LoadRewardAd(string AndroidSlotID)
		{
			// The previous ad is released before a new request. rewardAd then stays null until
			// OnRewardVideoAdLoad runs, so a ShowRewardAd call in between is refused.
			if (rewardAd != null)
			{
			    rewardAd.Dispose();
			    rewardAd = null;
			}

			// Needs LocalPlayerComponent on the scene and a non-null current player, because its
			// PlayerID becomes the SDK user ID.
			var player = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
			string playerID = player.PlayerID;
			// Reset before the request, so pollers see None until the listener reports Error or
			// Susscess.
			errorType = AdsError.None;
			ByteDance.Union.AdSlot adSlot = new ByteDance.Union.AdSlot.Builder()
				.SetCodeId(AndroidSlotID)
				.SetSupportDeepLink(true)
				.SetImageAcceptedSize(900, 1600).SetUserID(playerID)
				.SetMediaExtra("media_extra")
				.SetOrientation(ByteDance.Union.AdOrientation.PORTRAIT)
				.Build();
			AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
		}

		/// <summary>
		/// flag reports whether a show was started. On false, the ShowDig event receives the "load
		/// the ad first" message instead.
		/// </summary>
		public void ShowRewardAd(out bool flag)
		{
			if (rewardAd == null)
			{
				Game.EventSystem.Run(EventIdType.ShowDig, "请先加载广告");
				flag = false;
			}
			else
			{
				flag = true;
				rewardAd.ShowRewardVideoAd();
			}
		}


		#region 激励视频(进阶版)
		//--------激励视频(新版)-------
		public void LoadExpressRewardAd(string AndroidSlotID)
		{
			if (rewardAd != null)
			{
			    rewardAd.Dispose();
			    rewardAd = null;
			}
			// Same slot as LoadRewardAd, except that the user ID is the fixed value "user123" and
			// errorType is not reset.
			ByteDance.Union.AdSlot adSlot = new ByteDance.Union.AdSlot.Builder()
				.SetCodeId(AndroidSlotID)
				.SetSupportDeepLink(true)
				.SetImageAcceptedSize(900, 1600)
				.SetUserID("user123")
				.SetMediaExtra("media_extra")
				.SetOrientation(ByteDance.Union.AdOrientation.PORTRAIT)
				.Build();
			AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
		}

		/// <summary>
		/// Unlike ShowRewardAd, this method only logs the refusal and returns nothing to the
		/// caller.
		/// </summary>
		public void ShowExpressRewardAd()
		{
			if (rewardAd == null)
			{
				Debug.LogError("请先加载广告");
			}
			else
			{
				rewardAd.ShowRewardVideoAd();
			}
		}
		#endregion
		#region Android 独有方法

		/// <summary>
		/// Besides returning the cached manager, the first call also caches the current activity if
		/// GetActivity has not already done so.
		/// </summary>
		public AndroidJavaObject GetNativeAdManager()
		{
			if (mNativeAdManager != null)
			{
				return mNativeAdManager;
			}
			if (activity == null)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}

			AndroidJavaClass javaObject = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
			mNativeAdManager = javaObject.CallStatic<AndroidJavaObject>("getNativeAdManager");
			return mNativeAdManager;
		}

		/// <summary>
		/// Fetched once through the Java static getSplashAdManager and cached, so LoadSplashAd
		/// reuses the same Java object.
		/// </summary>
		public AndroidJavaObject GetSplashAdManager()
		{
			if (mSplashAdManager != null)
			{
				return mSplashAdManager;
			}

			AndroidJavaClass javaObject = new AndroidJavaClass("com.bytedance.android.SplashAdManager");
			mSplashAdManager = javaObject.CallStatic<AndroidJavaObject>("getSplashAdManager");
			return mSplashAdManager;
		}

		/// <summary>
		/// Reads UnityPlayer.currentActivity once and then returns the cached object.
		/// </summary>
		public AndroidJavaObject GetActivity()
		{
			if (activity == null)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return activity;
		}

		#endregion

		/// <summary>
		/// 在广告不用时会容易内存泄漏，建议在广告展示完成之后、OnAdClose/OnAdTimeOver/OnSkippedVideo callback等释放
		/// </summary>
		public override void Dispose()
		{
			// The guard makes a repeated Dispose a no-op. base.Dispose runs before the ad fields
			// are released.
			if (IsDisposed)
			{
				return;
			}
			base.Dispose();
			DisposeAds();
		}
		/// <summary>
		/// The three express ads are destroyed through NativeAdManager by handle. The other fields
		/// are only set to null. Because the method is public, it can also be called without
		/// disposing the component.
		/// </summary>
		public void DisposeAds()
		{
			if (rewardAd != null)
			{
				rewardAd = null;
			}
			if (fullScreenVideoAd != null)
			{
				fullScreenVideoAd = null;
			}

			if (mBannerAd != null)
			{
				mBannerAd = null;
			}
			if (mInterstitialAd != null)
			{
				mInterstitialAd = null;
			}

			if (mExpressFeedad != null)
			{
				ByteDance.Union.NativeAdManager.Instance().DestoryExpressAd(mExpressFeedad.handle);
				mExpressFeedad = null;
			}

			if (mExpressBannerAd != null)
			{
				ByteDance.Union.NativeAdManager.Instance().DestoryExpressAd(mExpressBannerAd.handle);
				mExpressBannerAd = null;
			}

			if (mExpressInterstitialAd != null)
			{
				ByteDance.Union.NativeAdManager.Instance().DestoryExpressAd(mExpressInterstitialAd.handle);
				mExpressInterstitialAd = null;
			}

			if (splashAd != null)
			{
				splashAd = null;
			}
		}

		#region callback

		#region 激励视频
		// -----------激励视频----------------
		private sealed class RewardVideoAdListener : ByteDance.Union.IRewardVideoAdListener
		{
			AdsComponent component;

			public RewardVideoAdListener(AdsComponent component)
			{
				this.component = component;
			}
			/// <summary>
			/// Any load failure is reported only as Error; code and message are not kept.
			/// </summary>
			public void OnError(int code, string message)
			{
				component.errorType = AdsComponent.AdsError.Error;
			}

			/// <summary>
			/// The interaction listener is attached before the ad is stored, so that closing this
			/// ad later clears rewardAd.
			/// </summary>
			public void OnRewardVideoAdLoad(ByteDance.Union.RewardVideoAd ad)
			{
				ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(component));
				ad.SetDownloadListener(new AppDownloadListener(component));
				component.rewardAd = ad;
			}

			public void OnExpressRewardVideoAdLoad(ByteDance.Union.ExpressRewardVideoAd ad)
			{
			}

			/// <summary>
			/// Susscess is set only here, which lets a caller wait until the video is cached and
			/// not merely loaded.
			/// </summary>
			public void OnRewardVideoCached()
			{
				component.errorType = AdsComponent.AdsError.Susscess;
			}
		}

		/// <summary>
		/// Stores loaded reward ads the same way as RewardVideoAdListener but never changes
		/// errorType.
		/// </summary>
		private sealed class ExpressRewardVideoAdListener : ByteDance.Union.IRewardVideoAdListener
		{
			AdsComponent component;
			public ExpressRewardVideoAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnError(int code, string message)
			{
			}

			public void OnRewardVideoAdLoad(ByteDance.Union.RewardVideoAd ad)
			{
				ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(component));
				ad.SetDownloadListener(new AppDownloadListener(component));
				component.rewardAd = ad;
			}

			public void OnExpressRewardVideoAdLoad(ByteDance.Union.ExpressRewardVideoAd ad)
			{
			}

			public void OnRewardVideoCached()
			{
			}
		}
		#endregion

		#region 插屏
		// -----------插屏----------------
		private sealed class FullScreenVideoAdListener : ByteDance.Union.IFullScreenVideoAdListener
		{
			AdsComponent component;
			public FullScreenVideoAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnError(int code, string message)
			{
			}

			/// <summary>
			/// The ad stays in fullScreenVideoAd until FullScreenAdInteractionListener.OnAdClose
			/// clears it.
			/// </summary>
			public void OnFullScreenVideoAdLoad(ByteDance.Union.FullScreenVideoAd ad)
			{
				ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(component));
				ad.SetDownloadListener(new AppDownloadListener(component));

				component.fullScreenVideoAd = ad;
			}

			public void OnExpressFullScreenVideoAdLoad(ByteDance.Union.ExpressFullScreenVideoAd ad)
			{
			}

			public void OnFullScreenVideoCached()
			{
			}
		}
		private sealed class ExpressFullScreenVideoAdListener : ByteDance.Union.IFullScreenVideoAdListener
		{
			AdsComponent component;
			public ExpressFullScreenVideoAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnError(int code, string message)
			{
			}

			public void OnFullScreenVideoAdLoad(ByteDance.Union.FullScreenVideoAd ad)
			{
				ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(component));
				ad.SetDownloadListener(new AppDownloadListener(component));

				component.fullScreenVideoAd = ad;
			}

			public void OnExpressFullScreenVideoAdLoad(ByteDance.Union.ExpressFullScreenVideoAd ad)
			{
			}

			public void OnFullScreenVideoCached()
			{
			}
		}

		// -----------新模版广告相关----------------
		private sealed class ExpressAdListener : ByteDance.Union.IExpressAdListener
		{
			/// <summary>
			/// Chooses the target field in OnExpressAdLoad: 0 feed, 1 banner, 2 interstitial. Any
			/// other value stores nothing.
			/// </summary>
			private int type;
			AdsComponent component;
			public ExpressAdListener(AdsComponent component, int type)
			{
				this.component = component;
				this.type = type;
			}
			public void OnError(int code, string message)
			{
			}

			/// <summary>
			/// Only the first ad in the list is used, and an empty list changes nothing. Only the
			/// feed ad gets interaction and download listeners.
			/// </summary>
			public void OnExpressAdLoad(List<ByteDance.Union.ExpressAd> ads)
			{
				var enumerator = ads.GetEnumerator();
				if (enumerator.MoveNext())
				{
					switch (type)
					{
						//feed
						case 0:
							component.mExpressFeedad = enumerator.Current;
							component.mExpressFeedad.SetExpressInteractionListener(new ExpressAdInteractionListener(component, type));
							component.mExpressFeedad.SetDownloadListener(new AppDownloadListener(component));
							break;
						//banner
						case 1:
							component.mExpressBannerAd = enumerator.Current;
							break;
						//Interstitial
						case 2:
							component.mExpressInterstitialAd = enumerator.Current;
							break;
						default:
							break;
					}
				}
			}
		}

		private sealed class ExpressAdInteractionListener : ByteDance.Union.IExpressAdInteractionListener
		{
			private int type;
			AdsComponent component;
			public ExpressAdInteractionListener(AdsComponent component, int type)
			{
				this.component = component;
				this.type = type;
			}
			public void OnAdClicked(ByteDance.Union.ExpressAd ad)
			{
			}

			public void OnAdShow(ByteDance.Union.ExpressAd ad)
			{
			}

			public void OnAdViewRenderError(ByteDance.Union.ExpressAd ad, int code, string message)
			{
			}

			public void OnAdViewRenderSucc(ByteDance.Union.ExpressAd ad, float width, float height)
			{
			}

			public void OnAdClose(ByteDance.Union.ExpressAd ad)
			{
			}

			public void onAdRemoved(ByteDance.Union.ExpressAd ad)
			{
			}
		}

		private sealed class ExpressAdDislikeCallback : ByteDance.Union.IDislikeInteractionListener
		{
			private int type;
			AdsComponent component;
			public ExpressAdDislikeCallback(AdsComponent component, int type)
			{
				this.component = component;
				this.type = type;
			}
			public void OnCancel()
			{
			}

			public void OnShow()
			{
			}

			/// <summary>
			/// A dislike selection destroys and clears the feed (0) or banner (1) express ad. Other
			/// types are left as they are.
			/// </summary>
			public void OnSelected(int position, string reason, bool enforce)
			{
				switch (type)
				{
					//feed
					case 0:
						if (component.mExpressFeedad != null)
						{
							ByteDance.Union.NativeAdManager.Instance().DestoryExpressAd(component.mExpressFeedad.handle);
							component.mExpressFeedad = null;
						}
						break;
					//banner
					case 1:
						if (component.mExpressBannerAd != null)
						{
							ByteDance.Union.NativeAdManager.Instance().DestoryExpressAd(component.mExpressBannerAd.handle);
							component.mExpressBannerAd = null;
						}
						break;
					default:
						break;
				}
			}
		}
		#endregion

		#region 原生广告
		// -----------原生广告----------------
		private sealed class NativeAdInteractionListener : ByteDance.Union.IInteractionAdInteractionListener
		{
			private int type;
			AdsComponent component;
			public NativeAdInteractionListener(AdsComponent component, int type)
			{
				this.component = component;
				this.type = type;
			}
			public void OnAdShow()
			{
			}

			public void OnAdClicked()
			{
			}

			/// <summary>
			/// Clears feedAd for type 0 and bannerAd for type 1; other types change nothing.
			/// </summary>
			public void OnAdDismiss()
			{
				switch (type)
				{
					//feed
					case 0:
						component.feedAd = null;
						break;
					//banner
					case 1:
						component.bannerAd = null;
						break;
					default:
						break;
				}
			}

			public void onAdRemoved()
			{
			}
		}
		private sealed class NativeAdListener : ByteDance.Union.INativeAdListener
		{
			AdsComponent component;

			public NativeAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnError(int code, string message)
			{
			}

			/// <summary>
			/// list is a Java List read through JNI. A size of 0 leaves both fields unchanged.
			/// </summary>
			public void OnNativeAdLoad(AndroidJavaObject list, ByteDance.Union.NativeAd ad)
			{
				var size = list.Call<int>("size");

				if (size > 0)
				{
					component.mBannerAd = list.Call<AndroidJavaObject>("get", 0);
					component.mInterstitialAd = list.Call<AndroidJavaObject>("get", 0);
				}
			}
		}
		#endregion

		#region 全屏视频广告
		// -----------全屏视频广告----------------
		private sealed class FullScreenAdInteractionListener : ByteDance.Union.IFullScreenVideoAdInteractionListener
		{
			AdsComponent component;
			public FullScreenAdInteractionListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnAdShow()
			{
			}

			public void OnAdVideoBarClick()
			{
			}

			public void OnAdClose()
			{
				component.fullScreenVideoAd = null;
			}

			public void OnVideoComplete()
			{
			}

			public void OnVideoError()
			{
			}

			public void OnSkippedVideo()
			{
			}
		}

		#endregion

		#region 激励视频交互
		// -----------激励视频交互----------------
		private sealed class RewardAdInteractionListener : ByteDance.Union.IRewardAdInteractionListener
		{
			AdsComponent component;
			public RewardAdInteractionListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnAdShow()
			{
			}

			public void OnAdVideoBarClick()
			{
			}

			public void OnAdClose()
			{
				// Releasing and clearing this makes ShowRewardAd refuse until a new load completes.
				component.rewardAd?.Dispose();
				component.rewardAd = null;
			}

			public void OnVideoComplete()
			{
			}

			public void OnVideoError()
			{
			}

			public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
			{
			}
		}
		#endregion

		#region 开屏
		// -----------开屏广告----------------
		private sealed class SplashAdListener : ByteDance.Union.ISplashAdListener
		{
			AdsComponent component;

			AndroidJavaObject activity;
			AndroidJavaObject splashAdManager;
			/// <summary>
			/// Value treated as a download-type ad here and in
			/// SplashAdInteractionListener.OnAdClicked.
			/// </summary>
			private const int INTERACTION_TYPE_DOWNLOAD = 4;

			/// <summary>
			/// With this constructor, activity and splashAdManager stay null, so OnSplashAdLoad
			/// never calls the Java show step and DestroySplash does nothing.
			/// </summary>
			public SplashAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public SplashAdListener(AdsComponent component, AndroidJavaObject activity, AndroidJavaObject splashAdManager)
			{
				this.component = component;
				this.activity = activity;
				this.splashAdManager = splashAdManager;
			}

			public void OnError(int code, string message)
			{
			}

			/// <summary>
			/// For a non-null ad, this stores it and attaches an interaction listener that carries
			/// the same activity and manager for later removal. It then shows the ad through Java
			/// only if the manager and activity are both present. A null ad changes nothing.
			/// </summary>
			public void OnSplashAdLoad(ByteDance.Union.BUSplashAd ad)
			{
				if (ad != null)
				{
					component.splashAd = ad;
					ad.SetSplashInteractionListener(new SplashAdInteractionListener(component, activity, splashAdManager));
					//如果是下载类型的广告，则添加下载监听。
					if (ad.GetInteractionType() == INTERACTION_TYPE_DOWNLOAD)
					{
						Debug.Log("splash is download type ");
						ad.SetDownloadListener(new AppDownloadListener(component));
					}
				}

				//---开屏广告使用Android原生插件需要兼容2020.2.53之后的返回值类型---
				if (ad != null && splashAdManager != null && activity != null)
				{
					// getCurrentSplshAd supplies the underlying ad object that the Java
					// showSplashAd call receives with the activity.
					splashAdManager.Call("showSplashAd", activity, ad.getCurrentSplshAd());
				}
			}
			private sealed class SplashAdInteractionListener : ByteDance.Union.ISplashAdInteractionListener
			{
				AdsComponent component;

				AndroidJavaObject activity;
				AndroidJavaObject splashAdManager;
				public SplashAdInteractionListener(AdsComponent component)
				{
					this.component = component;
				}
				public SplashAdInteractionListener(AdsComponent component, AndroidJavaObject activity, AndroidJavaObject splashAdManager)
				{
					this.component = component;
					this.activity = activity;
					this.splashAdManager = splashAdManager;
				}
				/// <summary>
				/// Removes the Java splash view; does nothing when the listener was built without
				/// an activity or manager.
				/// </summary>
				private void DestroySplash()
				{
					if (splashAdManager != null && activity != null)
					{
						splashAdManager.Call("destorySplashView", activity);
					}
				}
				public void OnAdClicked(int type)
				{
					if (type != INTERACTION_TYPE_DOWNLOAD)
					{//如果是下载类广告，为了兼容国内与Global的applovin逻辑，不移除广告；其它类型的移除广告。
						DestroySplash();
					}
				}

				public void OnAdShow(int type)
				{
				}

				/// <summary>
				/// Skip, time-over and close all remove the Java view, whatever the ad type.
				/// </summary>
				public void OnAdSkip()
				{
					DestroySplash();
				}

				public void OnAdTimeOver()
				{
					DestroySplash();
				}

				public void OnAdClose()
				{
					DestroySplash();
				}
			}
		}

		private sealed class ExpressSplashAdListener : ByteDance.Union.ISplashAdListener
		{
			AdsComponent component;
			public ExpressSplashAdListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnError(int code, string message)
			{
			}

			public void OnSplashAdLoad(ByteDance.Union.BUSplashAd ad)
			{
			}
		}

		/// <summary>
		/// Each of skip, time-over and close disposes expressSplashAd and clears the field.
		/// </summary>
		private sealed class ExpressSplashAdInteractionListener : ByteDance.Union.ISplashAdInteractionListener
		{
			AdsComponent component;
			public ExpressSplashAdInteractionListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnAdClicked(int type)
			{
			}

			public void OnAdShow(int type)
			{
			}

			public void OnAdSkip()
			{
				component.expressSplashAd.Dispose();
				component.expressSplashAd = null;
			}

			public void OnAdTimeOver()
			{
				component.expressSplashAd.Dispose();
				component.expressSplashAd = null;
			}

			public void OnAdClose()
			{
				component.expressSplashAd.Dispose();
				component.expressSplashAd = null;
			}
		}
		#endregion

		#region 下载回调
		// -----------App下载回调---------------
		private sealed class AppDownloadListener : ByteDance.Union.IAppDownloadListener
		{
			AdsComponent component;

			public AppDownloadListener(AdsComponent component)
			{
				this.component = component;
			}
			public void OnIdle()
			{
			}

			public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
			{
			}

			public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
			{
			}

			public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
			{
			}

			public void OnDownloadFinished(long totalBytes, string fileName, string appName)
			{
			}

			public void OnInstalled(string fileName, string appName)
			{
			}
		}
		#endregion

		#endregion
	}
}
