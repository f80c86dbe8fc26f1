// Stand-in for HOTween's property plugins: one member of a target (field or property by name) tweened from its start to its end value.
using System;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
    internal class TweenProp
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal readonly string name;
        internal readonly object value;
        internal readonly bool relative;
        private PropertyInfo property;
        private FieldInfo field;
        private Type memberType;
        private float[] from;
        private float[] to;
        private Vector3[] pathPoints;

        internal TweenProp(string name, object value, bool relative)
        {
            this.name = name;
            this.value = value;
            this.relative = relative;
        }

        internal void Startup(object target, bool isFrom)
        {
            for (Type type = target.GetType(); type != null && memberType == null; type = type.BaseType)
            {
                property = type.GetProperty(name, Flags);
                field = property == null ? type.GetField(name, Flags) : null;
                memberType = property != null ? property.PropertyType : field != null ? field.FieldType : null;
            }
            if (memberType == null)
            {
                Debug.Log("HOTween: " + target.GetType().Name + " has no member " + name);
                return;
            }
            object current = property != null ? property.GetValue(target) : field.GetValue(target);
            PlugVector3Path path = value as PlugVector3Path;
            if (path != null)
            {
                pathPoints = path.Points((Vector3)current);
                return;
            }
            PlugQuaternion plug = value as PlugQuaternion;
            float[] start = ToNumbers(current);
            float[] end = ToNumbers(plug != null ? plug.endEuler : value);
            for (int i = 0; i < end.Length; i++)
            {
                if (plug != null ? plug.relative : relative)
                {
                    end[i] += start[i];
                }
                if (plug != null && !plug.beyond360)
                {
                    float turn = (end[i] - start[i]) % 360f;
                    end[i] = start[i] + (turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn);
                }
            }
            from = isFrom ? end : start;
            to = isFrom ? start : end;
        }

        internal void Apply(object target, float factor)
        {
            object result;
            if (memberType == null)
            {
                return;
            }
            if (pathPoints != null)
            {
                result = ((PlugVector3Path)value).Evaluate(pathPoints, factor);
            }
            else
            {
                float[] n = new float[to.Length];
                for (int i = 0; i < n.Length; i++)
                {
                    n[i] = from[i] + (to[i] - from[i]) * factor;
                }
                result = FromNumbers(n);
            }
            if (property != null)
            {
                property.SetValue(target, result);
            }
            else
            {
                field.SetValue(target, result);
            }
        }

        // A rotation is tweened by its Euler angles.
        private static float[] ToNumbers(object v)
        {
            if (v is Vector3)
            {
                Vector3 vector = (Vector3)v;
                return new float[] { vector.x, vector.y, vector.z };
            }
            if (v is Color)
            {
                Color color = (Color)v;
                return new float[] { color.r, color.g, color.b, color.a };
            }
            if (v is Quaternion)
            {
                Vector3 euler = ((Quaternion)v).eulerAngles;
                return new float[] { euler.x, euler.y, euler.z };
            }
            return new float[] { Convert.ToSingle(v) };
        }

        private object FromNumbers(float[] n)
        {
            if (memberType == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n[2]);
            }
            if (memberType == typeof(Color))
            {
                return new Color(n[0], n[1], n[2], n[3]);
            }
            if (memberType == typeof(Quaternion))
            {
                return Quaternion.Euler(n[0], n[1], n[2]);
            }
            return n[0];
        }
    }
}
