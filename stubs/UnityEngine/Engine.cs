// A stand-in for the Unity engine, which is a host that is not rebuilt here: the objects, components
// and frame loop that the game's scripts call, plus what the start needs to lay a scene and drive it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Base of the engine's objects.
/// </summary>
public class Object {

    public virtual string name { get; set; }

    /// <summary>
    /// Clones a game object under the parent at the position; each component but the transform is
    /// copied, so the clone shares no state with the original.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {

        var source = original as GameObject;
        var clone = new GameObject(source.name + "(Clone)");

        foreach (var component in source.components.Skip(1)) {

            var copy = (Component) component.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }

        clone.transform.position = position;
        clone.transform.SetParent(parent);
        return clone as T;
    }

    /// <summary>
    /// Takes the object and its children out of Find and the frame loop.
    /// </summary>
    public static void Destroy(GameObject obj) {

        GameObject.all.Remove(obj);

        foreach (var child in obj.transform.children) {

            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// No scene is unloaded in this stand-in, so every object already lives on.
    /// </summary>
    public static void DontDestroyOnLoad(GameObject target) {

    }
}

public class GameObject : Object {

    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();

    public Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {

        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {

        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() {

        return components.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// The first active object of that name, in creation order.
    /// </summary>
    public static GameObject Find(string name) {

        return all.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public void SetActive(bool value) {

        activeSelf = value;
    }
}

public class Component : Object {

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() {

        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component {

    public Vector3 position;
    internal List<Transform> children = new List<Transform>();

    public int childCount => children.Count;

    public Transform GetChild(int index) {

        return children[index];
    }

    public void SetParent(Transform parent) {

        parent.children.Add(this);
    }
}

public class MonoBehaviour : Component {

    /// <summary>
    /// Runs the coroutine through at once; nothing here waits on what it yields.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) {

        while (routine.MoveNext()) {

        }
    }
}

/// <summary>
/// The host's side: runs a frame as the engine's loop does, and clears all that it holds.
/// </summary>
public static class Engine {

    private static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
    private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    /// <summary>
    /// Awake for behaviours not yet awoken, then Start for those not yet started, then Update, on
    /// active objects in creation order.
    /// </summary>
    public static void Frame(float deltaTime) {

        Time.deltaTime = deltaTime;
        Send("Awake", awoken);
        Send("Start", started);
        Send("Update", null);
    }

    /// <summary>
    /// Calls the behaviours' own method of that name, skipping those already in done; an object
    /// destroyed or turned off on the way is skipped too.
    /// </summary>
    private static void Send(string message, HashSet<MonoBehaviour> done) {

        foreach (var behaviour in GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {

            if (GameObject.all.Contains(behaviour.gameObject) && behaviour.gameObject.activeSelf && (done == null || done.Add(behaviour))) {

                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
        }
    }

    public static void Reset() {

        GameObject.all.Clear();
        awoken.Clear();
        started.Clear();
        PlayerPrefs.DeleteAll();
        Input.mouseButtonHeld = false;
        SceneManager.LoadScene(0);
    }
}
