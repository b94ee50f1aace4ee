// A stand-in for the Unity engine and the Android device it runs on, neither rebuilt here: values,
// renderers, input, physics, settings and the Java bridge, as far as the game's scripts call them.
// What the device does is written to the console, a line each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3 {

    public float x, y, z;

    public Vector3(float x, float y, float z) {

        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public struct Vector2 {

    public static readonly Vector2 zero = new Vector2(0, 0);

    public float x, y;

    public Vector2(float x, float y) {

        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Quaternion {

    public static readonly Quaternion identity = new Quaternion();
}

/// <summary>
/// A line of two points, index 0 and 1.
/// </summary>
public class LineRenderer : Component {

    private Vector3 start;
    private Vector3 end;

    public void SetPosition(int index, Vector3 position) {

        if (index == 0) {

            start = position;
        }
        else {

            end = position;
        }
    }

    public Vector3 GetPosition(int index) {

        return index == 0 ? start : end;
    }
}

public class Sprite : Object {

}

public class SpriteRenderer : Component {

    public Sprite sprite;
}

public class AudioClip : Object {

}

public class AudioSource : Component {

    public AudioClip clip;

    public void Play() {

        Console.WriteLine("AudioSource.Play(" + clip.name + ")");
    }
}

/// <summary>
/// Pointer state, set by the host for each frame.
/// </summary>
public static class Input {

    public static Vector3 mousePosition;
    public static bool mouseButtonHeld;

    public static bool GetMouseButton(int button) {

        return button == 0 && mouseButtonHeld;
    }
}

/// <summary>
/// Screen and world coordinates are the same here.
/// </summary>
public class Camera {

    public static Camera main = new Camera();

    public Vector3 ScreenToWorldPoint(Vector3 position) {

        return position;
    }
}

public static class Time {

    public static float deltaTime;
}

public class CircleCollider2D : Component {

    public float radius = 0.5f;
}

public struct RaycastHit2D {

    public Transform transform;

    public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
}

public static class Physics2D {

    /// <summary>
    /// Only the zero-length ray that the game casts: hits the first active object whose circle
    /// collider covers the point.
    /// </summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {

        var collider = GameObject.all.Where(o => o.activeSelf).Select(o => o.GetComponent<CircleCollider2D>()).FirstOrDefault(c => c != null && Covers(c, origin));
        return new RaycastHit2D { transform = collider?.transform };
    }

    private static bool Covers(CircleCollider2D collider, Vector2 point) {

        float dx = collider.transform.position.x - point.x, dy = collider.transform.position.y - point.y;
        return dx * dx + dy * dy <= collider.radius * collider.radius;
    }
}

/// <summary>
/// Settings kept in memory for the run.
/// </summary>
public static class PlayerPrefs {

    private static Dictionary<string, object> values = new Dictionary<string, object>();

    public static bool HasKey(string key) => values.ContainsKey(key);

    public static void SetInt(string key, int value) => values[key] = value;

    public static int GetInt(string key) => values.TryGetValue(key, out var value) && value is int number ? number : 0;

    public static void SetString(string key, string value) => values[key] = value;

    public static string GetString(string key) => values.TryGetValue(key, out var value) ? value as string ?? "" : "";

    public static void DeleteAll() => values.Clear();
}

public static class Application {

    public static void OpenURL(string url) {

        Console.WriteLine("Application.OpenURL(" + url + ")");
    }
}

public class WaitForEndOfFrame {

}

/// <summary>
/// The Java bridge. No Java runs here: each method call is written to the console with its
/// arguments, a static string field is named after its class and field, and a call or field that
/// gives an object hands back one named after where it came from.
/// </summary>
public class AndroidJavaObject {

    private readonly string javaName;

    public AndroidJavaObject(string className) {

        javaName = className;
    }

    public void Call(string methodName, params object[] args) => Invoke(methodName, args);

    public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, args));

    public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, args));

    public T GetStatic<T>(string fieldName) => Result<T>(javaName + "." + fieldName);

    public override string ToString() => javaName;

    private string Invoke(string methodName, object[] args) {

        var call = javaName + "." + methodName + "(" + string.Join(", ", args) + ")";
        Console.WriteLine(call);
        return call;
    }

    private static T Result<T>(string name) {

        return (T) (typeof(T) == typeof(string) ? name : (object) new AndroidJavaObject(name));
    }
}

public class AndroidJavaClass : AndroidJavaObject {

    public AndroidJavaClass(string className) : base(className) {

    }
}
