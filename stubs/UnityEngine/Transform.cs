// Stand-in for Unity's Transform (not the engine): a parent chain of positions and scales; rotation
// only as far as Rotate and LookAt need it, and it does not turn the children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles { get; set; }

        public Vector3 forward { get; private set; } = Vector3.forward;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                var worldPosition = position;
                if (_parent != null)
                {
                    _parent.Children.Remove(this);
                }
                _parent = value;
                if (value != null)
                {
                    value.Children.Add(this);
                }
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var offset = point - position;
            return new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Angles are summed per axis and never wrapped, so eulerAngles can leave the 0 to 360
            // range; Unity turns about the axis and reads eulerAngles back within that range.
            eulerAngles += axis * angle;
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            _parent = other._parent;
            if (_parent != null)
            {
                _parent.Children[_parent.Children.IndexOf(other)] = this;
            }
            Children.AddRange(other.Children);
            other.Children.ForEach(c => c._parent = this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
