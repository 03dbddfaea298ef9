using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [ObjectSystem]
    public class AudiosComponentAwakeSystem : AwakeSystem<AudiosComponent>
    {
        public override void Awake(AudiosComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Background music and sound effects on the scene object "Audios". Volumes are kept as 0 to
    /// 1000 in LocalAudiosInfo (1000-1000 until first changed). The clips come from bundle
    /// audios.unity3d, prefab Audios, whose ReferenceCollector holds Bg, ZhanLi, Long, Skill and
    /// Goods.
    /// </summary>
    public class AudiosComponent : Component
    {
        private const string Bundle = "audios.unity3d";

        private BinaryComponent component;
        private LocalAudiosInfo info;
        private ReferenceCollector clips;
        private GameObject audios;
        private AudioSource bgSource;
        private AudioSource effectSource;

        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string str = component.Load(typeof(LocalAudiosInfo).FullName);
            info = string.IsNullOrEmpty(str) ? new LocalAudiosInfo { BgVolume = 1000, EffectsVolume = 1000 } : new LocalAudiosInfo(str);

            ResourcesComponent resources = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            resources.LoadBundle(Bundle);
            clips = (resources.GetAsset(Bundle, "Audios") as GameObject).GetComponent<ReferenceCollector>();

            // Lives for the whole game: nothing but Dispose removes it.
            audios = new GameObject("Audios");
            bgSource = audios.AddComponent<AudioSource>();
            bgSource.loop = true;
            bgSource.clip = clips.Get<AudioClip>("Bg");
            bgSource.volume = info.BgVolume / 1000f;
            bgSource.Play();
            effectSource = audios.AddComponent<AudioSource>();
            effectSource.volume = info.EffectsVolume / 1000f;
        }

        public LocalAudiosInfo Get()
        {
            return info;
        }

        /// <summary>
        /// v runs from 0 to 1000.
        /// </summary>
        public void SetBgVolume(int v)
        {
            info.BgVolume = v;
            bgSource.volume = v / 1000f;
            component.Save(typeof(LocalAudiosInfo).FullName, info.ToString());
        }

        public void SetEffectVolume(int v)
        {
            info.EffectsVolume = v;
            effectSource.volume = v / 1000f;
            component.Save(typeof(LocalAudiosInfo).FullName, info.ToString());
        }

        /// <summary>
        /// 战力提升
        /// </summary>
        public void PlayZhanLi()
        {
            PlayEffect("ZhanLi");
        }

        /// <summary>
        /// Level-up and breakthrough.
        /// </summary>
        public void PlayLong()
        {
            PlayEffect("Long");
        }

        /// <summary>
        /// Plays the clip of that ReferenceCollector key once on the effect source.
        /// </summary>
        public void PlayEffect(string key)
        {
            effectSource.PlayOneShot(clips.Get<AudioClip>(key));
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose();
            UnityEngine.Object.DestroyImmediate(audios);
            ETModel.Game.Scene.GetComponent<ResourcesComponent>()?.UnloadBundle(Bundle);
        }
    }

    [Event("PlaySkillAudio")]
    public class PlaySkillAudio : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<AudiosComponent>().PlayEffect("Skill");
        }
    }

    [Event("GetGoodsAudio")]
    public class GetGoodsAudio : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<AudiosComponent>().PlayEffect("Goods");
        }
    }
}
