// Stand-in for the TrashMan object pooling library: spawn hands out a despawned instance of the
// named prefab, or a new one; despawn deactivates an instance and keeps it, across scene loads.
using System.Collections.Generic;
using UnityEngine;

public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;

    /// <summary>The prefabs that can be spawned, by name.</summary>
    public List<GameObject> prefabs = new List<GameObject>();

    readonly Dictionary<string, Stack<GameObject>> bins = new Dictionary<string, Stack<GameObject>>();
    readonly Dictionary<GameObject, string> names = new Dictionary<GameObject, string>();
    readonly HashSet<GameObject> sleeping = new HashSet<GameObject>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    Stack<GameObject> Bin(string name)
    {
        if (!bins.TryGetValue(name, out var bin)) bins[name] = bin = new Stack<GameObject>();
        return bin;
    }

    public static GameObject spawn(string name, Vector3 position, Quaternion rotation)
    {
        var bin = instance.Bin(name);
        GameObject go = null;
        while (bin.Count > 0 && go == null) go = bin.Pop();
        if (go == null)
        {
            go = Instantiate(instance.prefabs.Find(p => p.name == name));
            go.SetActive(false);
            instance.names[go] = name;
        }
        instance.sleeping.Remove(go);
        go.transform.SetParent(null, false);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public static void despawn(GameObject go)
    {
        if (go == null || !instance.names.TryGetValue(go, out var name) || !instance.sleeping.Add(go)) return;
        go.SetActive(false);
        go.transform.SetParent(instance.transform, false);
        instance.Bin(name).Push(go);
    }
}
