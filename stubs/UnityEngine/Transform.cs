// Stand-in for the game engine (Unity), which cannot be had here: the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place, turn and scale; children follow their parent's.
    /// </summary>
    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            // This stub keeps only the world position; Unity keeps world rotation and scale too,
            // whereas here localRotation and localScale stay as they were, so they change in world
            // terms under a turned or scaled parent.
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation.Rotate(Vector3.Scale(_parent.lossyScale, localPosition));
            set => localPosition = _parent is null ? value : Vector3.Scale(_parent.rotation.Inverse().Rotate(value - _parent.position), _parent.lossyScale.Reciprocal());
        }

        internal Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation.Rotate(localRotation);
            set => localRotation = _parent is null ? value : _parent.rotation.Inverse().Rotate(value);
        }

        internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 forward => rotation.Rotate(new Vector3(0, 0, 1));

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction);
        }
    }
}
