// Stand-in for the game engine (Unity) and its packages, which cannot be had here: UI image and text,
// scene loading, and the input system's player and action contexts.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active;

        /// <summary>
        /// Destroys every scene object at once and builds the named scene from Engine.Scenes.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            active = sceneName;
            Engine.Load(sceneName);
        }

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour { }

    public enum InputActionPhase { Performed, Canceled }

    public class InputAction
    {
        /// <summary>
        /// What the host hands an action's listener: the phase and the control's value.
        /// </summary>
        public struct CallbackContext
        {
            readonly InputActionPhase phase;
            readonly object value;

            public CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }

            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => (T)value;
        }
    }
}
