// Stand-in for Unity's engine (UnityEngine.MonoBehaviour): life-cycle messages by name, and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal bool[] hooks;

        // Awake once the object is first active, then OnEnable / OnDisable as active and enabled change.
        internal void Refresh()
        {
            if (destroyed) return;
            if (owner.activeInHierarchy && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            bool on = enabled && owner.activeInHierarchy && !destroyed;
            if (on && !live)
            {
                live = true;
                Engine.Call(this, "OnEnable");
            }
            else if (!on && live)
            {
                live = false;
                Engine.Call(this, "OnDisable");
            }
            if (awoken && !owner.activeInHierarchy) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.Stop();
        }
    }
}
