/*
 * Sets a transform's local z alone; the position struct is copied, edited and assigned back whole.
 */
using UnityEngine;

namespace PriveLio
{
    // Transform helpers.
    public static class TransformExt
    {
        public static void SetLocalPositionZ(this Transform transform, float z)
        {
            Vector3 position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }
    }
}
