// Stand-in for the Unity engine: the transform tree and UI rect transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Numerics.Quaternion localRotation = Numerics.Quaternion.Identity;

        [NonSerialized]
        Transform parentTransform;
        [NonSerialized]
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
        }

        internal Numerics.Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Numerics.Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Numerics.Quaternion q = rotation;
                float x = Mathf.Asin(Mathf.Clamp(2f * (q.W * q.X - q.Y * q.Z), -1f, 1f));
                float y = MathF.Atan2(2f * (q.X * q.Z + q.W * q.Y), 1f - 2f * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2f * (q.X * q.Y + q.W * q.Z), 1f - 2f * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        public Vector3 up
        {
            get { return Vector3.FromNumerics(Numerics.Vector3.Transform(Numerics.Vector3.UnitY, rotation)); }
        }

        static float Degrees(float radians)
        {
            float degrees = radians * Mathf.Rad2Deg;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        // Unity's Euler order: z first, then x, then y.
        internal static Numerics.Quaternion Euler(Vector3 degrees)
        {
            return Numerics.Quaternion.CreateFromYawPitchRoll(degrees.y * Mathf.Deg2Rad, degrees.x * Mathf.Deg2Rad, degrees.z * Mathf.Deg2Rad);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = Vector3.FromNumerics(Numerics.Vector3.Transform(point.ToNumerics() * localScale.ToNumerics(), localRotation)) + localPosition;
            return parentTransform is null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            Numerics.Vector3 unrotated = Numerics.Vector3.Transform((local - localPosition).ToNumerics(), Numerics.Quaternion.Inverse(localRotation));
            return new Vector3(Unscale(unrotated.X, localScale.x), Unscale(unrotated.Y, localScale.y), Unscale(unrotated.Z, localScale.z));
        }

        static float Unscale(float value, float scale)
        {
            return scale == 0f ? 0f : value / scale;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Euler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Numerics.Quaternion turn = Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad);
            position = point + Vector3.FromNumerics(Numerics.Vector3.Transform((position - point).ToNumerics(), turn));
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Numerics.Vector3 forward = Numerics.Vector3.Normalize((worldPosition - position).ToNumerics());
            Numerics.Vector3 right = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(worldUp.ToNumerics(), forward));
            Numerics.Vector3 newUp = Numerics.Vector3.Cross(forward, right);
            Numerics.Matrix4x4 basis = new Numerics.Matrix4x4(
                right.X, right.Y, right.Z, 0f,
                newUp.X, newUp.Y, newUp.Z, 0f,
                forward.X, forward.Y, forward.Z, 0f,
                0f, 0f, 0f, 1f);
            if (!float.IsNaN(right.X))
            {
                rotation = Numerics.Quaternion.Normalize(Numerics.Quaternion.CreateFromRotationMatrix(basis));
            }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Numerics.Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent is null || newParent.destroyed ? null : newParent;
            parentTransform?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            PlayerLoop.AwakeTree(gameObject);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is in this stub, whereas Unity reorders it among
            // the scene's root objects.
            if (parentTransform is not null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(Math.Clamp(index, 0, parentTransform.children.Count), this);
            }
        }

        public int GetSiblingIndex()
        {
            // Every root gives 0 in this stub, while Unity gives the root's position among the
            // scene's roots.
            return parentTransform is null ? 0 : parentTransform.children.IndexOf(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException about the child being out of bounds.
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Rect rect
        {
            // The rect here is always centred on the origin and sized by sizeDelta alone, while
            // Unity derives it from the anchors, the pivot and the parent's size.
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // Only sizeDelta is set, and offsetMin and offsetMax stay separate fields, while Unity
            // subtracts the anchors' spread over the parent and keeps the offsets in step with
            // sizeDelta.
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }
    }
}
