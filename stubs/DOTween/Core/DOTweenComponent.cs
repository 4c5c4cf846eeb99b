// Stand-in for DOTween (DG.Tweening.Core): the hidden object whose Update advances every live tween
// by the engine's frame time.
using System.Collections;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static bool created;

        // Makes the runner if there is none (EngineHost.Reset destroys it with everything else).
        internal static void Ensure()
        {
            if (instance != null) return;
            if (created) TweenManager.Clear();
            GameObject go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<DOTweenComponent>();
            created = true;
        }

        internal static Coroutine WaitFor(Tween t)
        {
            Ensure();
            return instance.StartCoroutine(WaitForCompletion(t));
        }

        static IEnumerator WaitForCompletion(Tween t)
        {
            while (t.active && !t.completed) yield return null;
        }

        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
