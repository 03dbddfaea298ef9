// Stand-in for DragonBones' UnityArmatureComponent, Animation and AnimationState: named animations with a duration, nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// One animation of an armature (prefab data: {"name":"Sprite","duration":1.0}).
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        public string name;
        public float duration;
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public List<AnimationData> animations = new List<AnimationData>();

        private Animation armatureAnimation;

        public Animation animation
        {
            get
            {
                if (this.armatureAnimation == null)
                {
                    this.armatureAnimation = new Animation(this);
                }
                return this.armatureAnimation;
            }
        }
    }

    /// <summary>
    /// Plays the armature's animations.
    /// </summary>
    public class Animation
    {
        private readonly UnityArmatureComponent armature;

        internal Animation(UnityArmatureComponent armature)
        {
            this.armature = armature;
        }

        public float timeScale { get; set; } = 1;

        /// <summary>
        /// Plays the named animation (null: the first one); playTimes -1 keeps the default.
        /// </summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            foreach (AnimationData data in this.armature.animations)
            {
                if (animationName == null || data.name == animationName)
                {
                    return new AnimationState(data.duration);
                }
            }
            return new AnimationState(0);
        }
    }

    public class AnimationState
    {
        internal AnimationState(float totalTime)
        {
            this.totalTime = totalTime;
        }

        /// <summary>
        /// Length of one play in seconds at timeScale 1.
        /// </summary>
        public float totalTime { get; }
    }
}
