// Stand-in for DOTween (DG.Tweening): DOTween.Sequence() and the hidden runner that plays the tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            DOTweenRunner.Add(sequence);
            return sequence;
        }
    }

    // Made on first use on "[DOTween]", kept across scene loads; a reset engine gets a fresh, empty one.
    internal class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            if (runner != null)
            {
                runner.tweens.Remove(tween);
            }
        }

        private void Update()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                float dt = tweens[i].isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tweens[i].Step(ref dt))
                {
                    tweens.RemoveAt(i--);
                }
            }
        }
    }
}
