// Stand-in for DOTween (DG.Tweening): DOTween.To tweens a float for real; a hidden driver object,
// outside the scene's hierarchy, gives the setter the eased value each frame and the end value
// exactly at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>( T pNewValue );

    public enum Ease { Linear, OutSine }

    public class Tweener
    {
        internal DOSetter<float> setter;
        internal float from, to, duration, elapsed;
        Ease ease;
        bool killed;

        public Tweener SetEase( Ease ease )
        {
            this.ease = ease;
            return this;
        }

        public void Kill() { killed = true; }

        /// <summary>Advances one frame; true once the end value is set.</summary>
        internal bool Step()
        {
            if( killed ) return true;
            elapsed += Time.deltaTime;
            bool done = elapsed + 1e-4f >= duration;
            float t = Mathf.Clamp01( elapsed / duration );
            if( ease == Ease.OutSine ) t = (float)Math.Sin( t * Math.PI / 2 );
            setter( done ? to : from + (to - from) * t );
            return done;
        }
    }

    public static class DOTween
    {
        public static Tweener To( DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration )
        {
            Tweener tween = new Tweener { setter = setter, from = getter(), to = endValue, duration = duration };
            PlayerLoop.Scoped( () => new GameObject( "[DOTween]" ).AddComponent<TweenDriver>() ).tweens.Add( tween );
            return tween;
        }
    }

    class TweenDriver : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach( Tweener tween in tweens.ToArray() )
                if( tween.Step() ) tweens.Remove( tween );
        }
    }
}
