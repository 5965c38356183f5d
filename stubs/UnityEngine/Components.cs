// Stand-in for Unity's built-in components (not the engine): they only hold what the scripts set, for the
// host to read back. The camera projects as a plain perspective camera looking along +z, sized by Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public int fontSize;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public Bounds bounds;
        public int sortingOrder;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            _weights[index] = value;
        }

        public float GetBlendShapeWeight(int index)
        {
            float value;
            return _weights.TryGetValue(index, out value) ? value : 0f;
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public int positionCount
        {
            get { return _positions.Length; }
        }

        public Color startColor { get; private set; }

        public Color endColor { get; private set; }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref _positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public Font font;
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
    }

    public struct AnimatorStateInfo
    {
        internal string Name;

        public bool IsName(string name)
        {
            return name == Name;
        }
    }

    /// <summary>No controller runs: bools and triggers are held as set, and the host sets the current state's name.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        /// <summary>The stand-in's own: the state the host says the animation is in.</summary>
        public string CurrentStateName { get; set; }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        /// <summary>Reads a bool, or whether a trigger is set.</summary>
        public bool GetBool(string name)
        {
            bool value;
            return _parameters.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            _parameters[name] = false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { Name = CurrentStateName };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true for good once Play is called; in Unity it goes back to false
            // when the clip ends.
            isPlaying = true;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        private const double HalfFieldOfView = Math.PI / 6;

        public Camera()
        {
            if (main == null)
            {
                main = this;
            }
        }

        /// <summary>The first camera made since the scene was cleared.</summary>
        public static Camera main { get; internal set; }

        public Rect rect = new Rect(0, 0, 1, 1);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // The camera's rotation is ignored and it always looks along +z from its position,
            // whereas Unity's projection turns with the camera.
            var offset = position - transform.position;
            var half = HalfViewAt(offset.z);
            return new Vector3(offset.x / half.x / 2 + 0.5f, offset.y / half.y / 2 + 0.5f, offset.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var half = HalfViewAt(position.z);
            return transform.position + new Vector3((position.x / Screen.width - 0.5f) * 2 * half.x,
                (position.y / Screen.height - 0.5f) * 2 * half.y, position.z);
        }

        /// <summary>Half the width and height of the view at a depth in front of the camera.</summary>
        private static Vector2 HalfViewAt(float depth)
        {
            var halfHeight = depth * (float)Math.Tan(HalfFieldOfView);
            return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight);
        }
    }
}
