/*
 * Keeps a static map from name to prefab, filled by Load from a Resources folder, and spawns
 * clones of those prefabs by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectLoadCache {

	private static Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();
	public static void Load(string subfolder) {
		foreach( GameObject prefab in Resources.LoadAll(subfolder) )
		{
			// Keyed by asset name, so a later asset with the same name replaces the earlier one.
			_cache[prefab.name] = prefab;
		}
	}

	public static GameObject Get(string key) {
		// Throws for a key that has not been loaded yet.
		return _cache[key];
	}

	public static GameObject InstantiateObj(string key, string name, float x, float y, float z) {
        GameObject temp = MonoBehaviour.Instantiate(_cache[key], new Vector3(x, y, z), Quaternion.identity);
        temp.name = name;

        return temp;
    }

    public static GameObject InstantiateObj(string key, string name) {
        return InstantiateObj(key, name, 0f, 0f, 0f);
    }

    public static GameObject InstantiateObj(string key) {
        return MonoBehaviour.Instantiate(_cache[key]);
    }
}
