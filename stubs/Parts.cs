// Stand-in for the Unity engine (not Unity itself) and its TextMeshPro, UI, AI and scene parts:
// the components that the game's scripts call, doing what the scripts rely on and no more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new();
        public void SetBool(string flag, bool value) => flags[flag] = value;
        public bool GetBool(string flag) => flags.GetValueOrDefault(flag);
    }

    // A trigger sphere of this radius around its object.
    public class Collider : Behaviour
    {
        public float radius = 1;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position += motion;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Action onClick;

        // As with a UI button, a disabled one does nothing.
        public void Click()
        {
            if (enabled) onClick?.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        public float value, maxValue;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at its speed, one step a frame.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        void Update()
        {
            if (destination is Vector3 target)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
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
        public static Scene GetActiveScene() => new() { name = Engine.scene };

        // The scene registered under this name replaces the loaded one at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
