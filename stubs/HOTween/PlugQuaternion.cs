// Stand-in for HOTween's Holoville.HOTween.Plugins.PlugQuaternion: a rotation tween by Euler angles.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugQuaternion
    {
        internal readonly Vector3 endEuler;
        internal readonly bool relative;
        internal bool beyond360 = true;

        public PlugQuaternion(Vector3 endVal, bool isRelative)
        {
            endEuler = endVal;
            relative = isRelative;
        }

        /// <summary>
        /// The ease is ignored here; HOTween eases this property with it.
        /// </summary>
        public PlugQuaternion(Vector3 endVal, EaseType easeType, bool isRelative) : this(endVal, isRelative)
        {
        }

        public PlugQuaternion Beyond360(bool allow)
        {
            beyond360 = allow;
            return this;
        }
    }
}
