/*
 * Start connects the model layer's Hotfix Update, LateUpdate and quit hooks to this class, adds
 * the scene components, loads the UI panels through named events and locks the screen to portrait.
 * The order matters. The config bundle is loaded only while ConfigComponent is added, and
 * everything added after that point can use ConfigComponent. The gift and level panels are opened
 * only after LocalPlayerComponent and LocalOnLineComponent exist. Update pumps the event system
 * each frame and at intervals asks LocalOnLineComponent to check the level. OnApplicationQuit
 * disposes the shared login session before closing the game.
 */
using System;
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    public static class Init
    {
        public static void Start()
        {
            // A false IsILRuntime is only logged, and start-up carries on.
            if (!Define.IsILRuntime)
            {
                Log.Error("mono层是mono模式, 但是Hotfix层是ILRuntime模式");
            }
            try
            {
                // Once these hooks are assigned, the model layer calls the static methods below,
                // so the hotfix event system is pumped from here on.
                ETModel.Game.Hotfix.Update = () => { Update(); };
                ETModel.Game.Hotfix.LateUpdate = () => { LateUpdate(); };
                ETModel.Game.Hotfix.OnApplicationQuit = () => { OnApplicationQuit(); };

                Game.Scene.AddComponent<UIComponent>();
                Game.Scene.AddComponent<OpcodeTypeComponent>();
                Game.Scene.AddComponent<MessageDispatcherComponent>();

                // The config bundle stays loaded only while ConfigComponent is added and is
                // unloaded straight after.
                ETModel.Game.Scene.GetComponent<ResourcesComponent>().LoadBundle("config.unity3d");
                Game.Scene.AddComponent<ConfigComponent>();
                ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle("config.unity3d");
               
                Game.Scene.AddComponent<BinaryComponent>();
                ImageFactory.LoadAtlas();

                Game.Scene.AddComponent<AudiosComponent>();
                Game.Scene.AddComponent<AdsComponent>();
                Game.Scene.AddComponent<JLAdsComponent>();
                Game.Scene.AddComponent<LocalSkillComponent>();
                Game.Scene.AddComponent<LocalUIBagComponent>();
                Game.Scene.AddComponent<LocalPlayerComponent>();
                Game.Scene.AddComponent<LocalDay7Component>();
                Game.Scene.AddComponent<LocalRecruitComponent>();
                Game.Scene.AddComponent<LocalXXComponent>();
                Game.Scene.AddComponent<DoubleComponent>();
                Game.Scene.AddComponent<LocalOnLineComponent>();
                Game.Scene.AddComponent<VipAdsComponent>();
                Game.Scene.AddComponent<DBComponent>();

                // Each name triggers the matching [Event] handler. LoadUIShow must run before
                // anything raises ShowDig, because ShowDig drops its message when the UIShow panel
                // is absent.
                Game.EventSystem.Run("LoadUIMenu");
                Game.EventSystem.Run("LoadUIBoss");
                Game.EventSystem.Run("LoadUIShow");
                Game.EventSystem.Run("LoadUITip");
                Game.EventSystem.Run("LoadUIAutoBoss");
                Game.EventSystem.Run("LoadUISkill");
                Game.EventSystem.Run("LoadUIXX");

                Game.Scene.AddComponent<SkillEntityComponent>();

                // The new-gift panel opens only while the saved player's NewGift flag is false.
                if (!Game.Scene.GetComponent<LocalPlayerComponent>().Get().NewGift)
                {
                    Game.EventSystem.Run("LoadUINewGift");
                }

                if (Game.Scene.GetComponent<LocalOnLineComponent>().ShowLevel())
                {
                    Game.EventSystem.Run("LoadUILevel");
                }

                // Keeps the screen awake and allows only the two portrait orientations.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
            }
            catch (Exception e)
            {
                // Any exception stops the rest of start-up at the step that threw, and the
                // exception is only logged.
                Log.Error(e);
            }
        }

        public static void Update()
        {
            try
            {
                Game.EventSystem.Update();


                // With 301, the check runs on frames 301, 602, 903 and so on.
                if (Time.frameCount % 301 == 0)
                {
                    //每5s检测一次时间
                    Game.Scene.GetComponent<LocalOnLineComponent>().Level();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        public static void LateUpdate()
        {
            try
            {
                Game.EventSystem.LateUpdate();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }


        public static void OnApplicationQuit()
        {
            // The shared session is created lazily by OnLoginAsync, so it may still be null here.
            LoginHelper.session?.Dispose();
            Game.Close();
        }
    }
}
