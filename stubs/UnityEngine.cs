// Stand-in for the Unity engine (UnityEngine). Not the engine: only the members the scripts in src/
// call, and a plain loop (Engine) that runs them as the engine would. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public class Object {
    internal bool destroyed;
    public virtual string name { get; set; }

    public static Object Instantiate(Object original) {
        // Only GameObjects can be copied, and any other Object fails the cast, while Unity's
        // Instantiate also copies components.
        return Engine.Copy((GameObject)original);
    }

    public static void Destroy(Object obj) {
        // A component passed here is ignored, while Unity removes it from its object.
        if (obj is GameObject gameObject) {
            Engine.Destroy(gameObject);
        }
    }

    internal Object Clone() {
        return (Object)MemberwiseClone();
    }
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool awake;
    public Transform transform;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Created(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        Attach(component);
        return component;
    }

    internal void Attach(Component component) {
        component.gameObject = this;
        components.Add(component);
        if (awake) {
            Engine.Wake(component);
        }
    }

    public T GetComponent<T>() where T : class {
        foreach (Component component in components) {
            if (component is T found) {
                return found;
            }
        }
        return null;
    }

    /// <summary>Calls the named method, private too, on each component that has it.</summary>
    public void SendMessage(string methodName, object value = null) {
        // A method that no component has is skipped silently, while Unity's default SendMessage
        // logs an error when there is no receiver.
        foreach (Component component in components.ToArray()) {
            component.Call(methodName, value);
        }
    }

    public static GameObject Find(string name) {
        // Only an exact name matches, while Unity also accepts a path with slashes.
        return Engine.objects.Find(o => o.name == name);
    }
}

public class Component : Object {
    public GameObject gameObject;
    internal bool started;

    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public Transform transform { get { return gameObject.transform; } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    public T GetComponent<T>() where T : class {
        return gameObject.GetComponent<T>();
    }

    internal void Call(string methodName, object value = null) {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null) {
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

public class Behaviour : Component {
    /// <summary>
    /// Setting enabled here calls nothing, while in Unity it calls OnEnable or OnDisable.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    public void StartCoroutine(IEnumerator routine) {
        Engine.Run(this, routine);
    }
}

public class Transform : Component {
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation;
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Vector3 position {
        // Only offsets add up: parent rotation and scale are ignored, while Unity applies them.
        get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
        set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    /// <summary>Setting it keeps the world position, as in the engine.</summary>
    public Transform parent {
        get { return parentTransform; }
        set {
            Vector3 world = position;
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null) {
                value.children.Add(this);
            }
            position = world;
        }
    }
}

public class Renderer : Component {
    public bool enabled = true;
}

public class Rigidbody : Component {
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public bool isKinematic;
}

public class AudioSource : Behaviour {
    public float volume = 1;
    public float pitch = 1;
    public bool loop;
    public bool mute;
    public bool isPlaying;

    public void Play() {
        // isPlaying stays true until Stop, while in Unity it turns false when the clip ends.
        isPlaying = true;
    }

    public void Stop() {
        isPlaying = false;
    }
}

public class Camera : Behaviour {
    /// <summary>100 pixels to a world unit, pixel (0, 0) at the camera's position.</summary>
    public Vector3 ScreenToWorldPoint(Vector3 pixels) {
        return transform.position + new Vector3(pixels.x / 100, pixels.y / 100, pixels.z);
    }
}

public class Collision {
    public GameObject gameObject;
}

public class HideInInspector : Attribute {
}

public struct Vector2 {
    public float x;
    public float y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public static float Distance(Vector3 a, Vector3 b) {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }
}

/// <summary>Kept as Euler angles: only the tweens turn it.</summary>
public struct Quaternion {
    public Vector3 eulerAngles;
}

public static class Mathf {
    public static float Abs(float f) {
        return Math.Abs(f);
    }
}

public static class Debug {
    public static void Log(object message) {
        Console.WriteLine(message);
    }
}

public static class Time {
    public static float time;
    public static float deltaTime;
}

public enum KeyCode { None, Escape }

/// <summary>The host sets the next frame's input here; the loop clears it after that frame.</summary>
public static class Input {
    public static Vector3 mousePosition;
    public static KeyCode keyUp;
    public static bool mouseDown;
    public static bool mouseUp;

    public static bool GetKeyUp(KeyCode key) {
        return key == keyUp;
    }

    public static bool GetMouseButtonDown(int button) {
        return button == 0 && mouseDown;
    }

    public static bool GetMouseButtonUp(int button) {
        return button == 0 && mouseUp;
    }
}

/// <summary>A device: it only counts the calls.</summary>
public static class Handheld {
    public static int vibrations;

    public static void Vibrate() {
        vibrations++;
    }
}

public static class PlayerPrefs {
    /// <summary>
    /// Values live only in this dictionary, which Engine.Reset clears, while Unity keeps them on
    /// disk between runs.
    /// </summary>
    internal static Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue) {
        int value;
        return values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value) {
        values[key] = value;
    }
}

public static class Resources {
    /// <summary>The prefab the host gave under that path; art nothing gave is a blank placeholder.</summary>
    public static Object Load(string path) {
        // A missing path yields a blank prefab here, while Unity's Resources.Load returns null.
        if (!Engine.prefabs.ContainsKey(path)) {
            Engine.Prefab(path, () => new GameObject(path));
        }
        return Engine.prefabs[path];
    }
}

public static class Application {
    public static string loadedLevelName = "";

    public static void LoadLevel(string name) {
        Engine.Load(name);
    }

    public static AsyncOperation LoadLevelAsync(string name) {
        AsyncOperation operation = new AsyncOperation { scene = name };
        Engine.loads.Add(operation);
        return operation;
    }
}

public class YieldInstruction {
    internal virtual bool keepWaiting { get { return false; } }
}

public class WaitForSeconds : YieldInstruction {
    float until;

    public WaitForSeconds(float seconds) {
        until = Time.time + seconds;
    }

    internal override bool keepWaiting { get { return Time.time < until; } }
}

/// <summary>A background scene load: its progress rises a quarter a frame, then the scene loads.</summary>
public class AsyncOperation : YieldInstruction {
    public float progress;
    internal string scene;

    internal override bool keepWaiting { get { return progress < 1f; } }

    internal void Advance() {
        progress = Math.Min(1f, progress + 0.25f);
        if (progress == 1f) {
            Engine.loads.Remove(this);
            Engine.Load(scene);
        }
    }
}
}
