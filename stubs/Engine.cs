// Stand-in for the Unity engine's player loop, and the host side that drives it: the host gives the
// code that builds each scene and prefab, then runs frames and sets the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    /// <summary>The code that builds each scene's objects, by scene name; an unknown scene loads empty.</summary>
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<AsyncOperation> loads = new List<AsyncOperation>();
    static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
    static List<GameObject> waking;
    static bool makingPrefab;

    /// <summary>Starts from an empty world: no objects, scenes, prefabs, saved values or time.</summary>
    public static void Reset() {
        objects.Clear();
        scenes.Clear();
        prefabs.Clear();
        loads.Clear();
        routines.Clear();
        PlayerPrefs.values.Clear();
        Holoville.HOTween.HOTween.tweens.Clear();
        Time.time = 0;
        Application.loadedLevelName = "";
    }

    /// <summary>Objects that make builds do not run; Instantiate makes running copies of them.</summary>
    public static void Prefab(string path, Func<GameObject> make) {
        makingPrefab = true;
        prefabs[path] = make();
        makingPrefab = false;
    }

    /// <summary>Runs one frame of the given length, then clears that frame's input.</summary>
    public static void Frame(float seconds) {
        Time.deltaTime = seconds;
        Time.time += seconds;
        foreach (AsyncOperation operation in loads.ToArray()) {
            operation.Advance();
        }
        ForEachBehaviour(b => {
            if (!b.started) {
                b.started = true;
                b.Call("Start");
            }
        });
        ForEachBehaviour(b => b.Call("Update"));
        foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines.ToArray()) {
            YieldInstruction wait = routine.Value.Current as YieldInstruction;
            if (routine.Key.gameObject.destroyed || (wait == null || !wait.keepWaiting) && !routine.Value.MoveNext()) {
                routines.Remove(routine);
            }
        }
        Holoville.HOTween.HOTween.Advance(seconds);
        foreach (GameObject gameObject in objects.ToArray()) {
            Renderer renderer = gameObject.GetComponent<Renderer>();
            // Every enabled renderer gets OnWillRenderObject each frame, while Unity sends it only
            // while the object is visible to a camera.
            if (renderer != null && renderer.enabled && !gameObject.destroyed) {
                gameObject.SendMessage("OnWillRenderObject");
            }
        }
        Input.keyUp = KeyCode.None;
        Input.mouseDown = false;
        Input.mouseUp = false;
    }

    static void ForEachBehaviour(Action<Behaviour> call) {
        foreach (GameObject gameObject in objects.ToArray()) {
            foreach (Component component in gameObject.components.ToArray()) {
                if (component is Behaviour behaviour && behaviour.enabled && !gameObject.destroyed) {
                    call(behaviour);
                }
            }
        }
    }

    internal static void Created(GameObject gameObject) {
        if (makingPrefab) {
            return;
        }
        objects.Add(gameObject);
        if (waking != null) {
            waking.Add(gameObject);
        }
        else {
            gameObject.awake = true;
        }
    }

    internal static void Wake(Component component) {
        component.Call("Awake");
        if (component is Behaviour behaviour && behaviour.enabled) {
            component.Call("OnEnable");
        }
    }

    /// <summary>The objects that make creates come alive together once it returns, fields set.</summary>
    static void Build(Action make) {
        List<GameObject> outer = waking;
        waking = new List<GameObject>();
        make();
        List<GameObject> made = waking;
        waking = outer;
        foreach (GameObject gameObject in made) {
            gameObject.awake = true;
            foreach (Component component in gameObject.components.ToArray()) {
                Wake(component);
            }
        }
    }

    internal static void Load(string name) {
        foreach (GameObject gameObject in objects.ToArray()) {
            Destroy(gameObject);
        }
        Application.loadedLevelName = name;
        Action build;
        if (scenes.TryGetValue(name, out build)) {
            Build(build);
        }
    }

    /// <summary>
    /// Destruction happens at once, with OnDisable and OnDestroy called immediately; Unity's
    /// Object.Destroy waits until after the current Update loop.
    /// </summary>
    internal static void Destroy(GameObject gameObject) {
        if (gameObject.destroyed) {
            return;
        }
        gameObject.destroyed = true;
        objects.Remove(gameObject);
        foreach (Transform child in gameObject.transform.children.ToArray()) {
            Destroy(child.gameObject);
        }
        foreach (Component component in gameObject.components) {
            if (component is Behaviour behaviour && behaviour.enabled) {
                component.Call("OnDisable");
            }
            component.Call("OnDestroy");
        }
    }

    /// <summary>Runs the coroutine to its first yield; the loop resumes it after the Updates.</summary>
    internal static void Run(MonoBehaviour owner, IEnumerator routine) {
        if (routine.MoveNext()) {
            routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }
    }

    /// <summary>Copies the object and its children, pointing the copies' fields at the copies.</summary>
    internal static GameObject Copy(GameObject original) {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        GameObject copy = null;
        Build(() => {
            copy = CopyTree(original, null, copies);
            foreach (Object made in copies.Values) {
                if (made is Component component && !(made is Transform)) {
                    Repoint(component, copies);
                }
            }
        });
        return copy;
    }

    static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
        GameObject copy = new GameObject(original.name);
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localScale = original.transform.localScale;
        copy.transform.rotation = original.transform.rotation;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component component in original.components) {
            if (!(component is Transform)) {
                Component clone = (Component)component.Clone();
                copies[component] = clone;
                copy.Attach(clone);
            }
        }
        foreach (Transform child in original.transform.children) {
            CopyTree(child.gameObject, copy.transform, copies);
        }
        return copy;
    }

    static void Repoint(Component component, Dictionary<Object, Object> copies) {
        for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                object value = field.GetValue(component);
                Object copy;
                if (value is Object reference && copies.TryGetValue(reference, out copy)) {
                    field.SetValue(component, copy);
                }
                else if (value is Object[] references) {
                    Object[] repointed = (Object[])references.Clone();
                    for (int i = 0; i < repointed.Length; i++) {
                        if (repointed[i] != null && copies.TryGetValue(repointed[i], out copy)) {
                            repointed[i] = copy;
                        }
                    }
                    field.SetValue(component, repointed);
                }
            }
        }
    }
}
}
