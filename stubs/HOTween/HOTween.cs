// Stand-in for HOTween's Holoville.HOTween.HOTween: creates tweens and runs them each frame on Engine.FrameTick with scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        private static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            return Add(new Tweener(target, duration, parms, false));
        }

        public static Tweener From(object target, float duration, TweenParms parms)
        {
            return Add(new Tweener(target, duration, parms, true));
        }

        public static int Complete(object target)
        {
            return Each(t => t.HasTarget(target), t => t.Complete());
        }

        public static int Complete(string id)
        {
            return Each(t => t.id == id, t => t.Complete());
        }

        public static int Kill(object target)
        {
            return Each(t => t.HasTarget(target), t => t.Kill());
        }

        public static int Kill(string id)
        {
            return Each(t => t.id == id, t => t.Kill());
        }

        internal static T Add<T>(T tween) where T : ABSTweenComponent
        {
            tweens.Add(tween);
            Engine.FrameTick -= Update;
            Engine.FrameTick += Update;
            return tween;
        }

        internal static void Remove(ABSTweenComponent tween)
        {
            tweens.Remove(tween);
        }

        private static int Each(Predicate<ABSTweenComponent> match, Action<ABSTweenComponent> action)
        {
            List<ABSTweenComponent> found = tweens.FindAll(match);
            foreach (ABSTweenComponent tween in found)
            {
                action(tween);
            }
            return found.Count;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (ABSTweenComponent tween in tweens.ToArray())
            {
                if (!tween.killed)
                {
                    tween.Update(deltaTime);
                }
            }
        }
    }
}
