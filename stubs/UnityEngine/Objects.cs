// Stand-in for the Unity engine: the scene's objects, their components and the frames that run them.
// Not the engine: no physics, rendering or asset loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The loaded scene's objects, in the order they were made
        internal static List<GameObject> scene = new List<GameObject>();

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// The copy gets no children, and its scripts keep the original's started flag. Unity
        /// copies the whole hierarchy and calls Start on the clone's own scripts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            if (worldPositionStays)
                copy.transform.position = original.transform.position;

            foreach (Component c in original.components.Where(c => !(c is Transform)))
                copy.Add(c.Copy());
            return copy;
        }

        /// <summary>
        /// The object is removed at once and its children stay in the scene list. Unity waits until
        /// the end of the frame and destroys the children too.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            scene.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        // A RectTransform among the types replaces the plain Transform
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                Add((Component)Activator.CreateInstance(type));
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        // In degrees, summed as rotated
        public Vector3 eulerAngles;

        // The parent's position plus the local one
        public Vector3 position
        {
            // Offsets are only added. Unlike Unity, the parent's rotation and scale do not change
            // the world position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }

        /// <summary>
        /// relativeTo is ignored, unlike Unity, where Space.Self turns about the object's own axes.
        /// Angles are also never wrapped into Unity's 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            eulerAngles += eulers;
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// main takes the first active camera, where Unity looks for one tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        // The scene's camera
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public class Sprite : Object
    {
    }

    // Stand-in only: the engine's player loop, one frame a call
    public static class Engine
    {
        public static void Frame(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPendingScene();
            Time.deltaTime = deltaTime;

            // Objects made during this frame start in the next one
            List<GameObject> objects = new List<GameObject>(Object.scene);
            foreach (MonoBehaviour b in Active(objects).Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Active(objects).Where(b => b.started))
                Call(b, "Update");

            Input.pressed.Clear();
        }

        static IEnumerable<MonoBehaviour> Active(List<GameObject> objects)
        {
            return objects.Where(o => Object.scene.Contains(o) && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        // As the engine does, a script's exception is logged and the frame goes on
        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the scenes in build order, each with its name and what builds it
        public static List<(string name, Action build)> buildScenes = new List<(string name, Action build)>();
        static int pending = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pending = buildScenes.FindIndex(s => s.name == sceneName);
        }

        // Between two frames the old scene's objects go and the new scene's are built
        internal static void LoadPendingScene()
        {
            if (pending < 0)
                return;
            Object.scene.Clear();
            int index = pending;
            pending = -1;
            buildScenes[index].build();
        }
    }
}
