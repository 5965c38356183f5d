// Stand-in for Unity's UI components (not the engine): they only hold what the scripts set.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public Color color = Color.white;
    }

    public class ScrollRect : Component
    {
        public Scrollbar verticalScrollbar;
    }

    public class Scrollbar : Component
    {
        private float _value;

        public bool interactable = true;

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Empty in the stand-in: the scripts import the namespace and call nothing in it.
    internal static class SceneManager
    {
    }
}
