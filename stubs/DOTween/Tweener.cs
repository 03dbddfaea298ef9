// Stand-in for DOTween's DG.Tweening.Tweener and TweenCallback: a linear change over a duration, advanced by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Moves a value from its start to its end over duration seconds; OnComplete runs once at the end.
    /// Stops silently when its target was destroyed.
    /// </summary>
    public class Tweener
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private readonly int startFrame;
        private float elapsed;
        private TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            this.startFrame = Time.frameCount;
            TweenRunner.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            this.onComplete = action;
            return this;
        }

        /// <summary>
        /// Advances by deltaTime (not in the frame the tween was made); true once finished.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (!this.target)
            {
                return true;
            }
            if (Time.frameCount == this.startFrame)
            {
                return false;
            }
            this.elapsed += deltaTime;
            float t = this.duration <= 0 ? 1 : Math.Min(1, this.elapsed / this.duration);
            this.apply(t);
            if (t < 1)
            {
                return false;
            }
            this.onComplete?.Invoke();
            return true;
        }
    }

    /// <summary>
    /// Hidden script on the scene object "[DOTween]" (made again when missing) that advances every tween each frame.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;

        private readonly List<Tweener> tweens = new List<Tweener>();

        public static void Add(Tweener tweener)
        {
            if (!instance)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tweener);
        }

        private void Update()
        {
            foreach (Tweener tweener in this.tweens.ToArray())
            {
                bool finished = true;
                try
                {
                    finished = tweener.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                if (finished)
                {
                    this.tweens.Remove(tweener);
                }
            }
        }
    }
}
