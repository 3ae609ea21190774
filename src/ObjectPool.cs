using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of reusable objects of its own. Spawned objects hang under the pool object; recycled ones
/// wait there inactive until they are spawned again.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    [System.Serializable]
    public class StartupPool
    {
        public int size;
        public GameObject prefab;
    }

    public StartupPool[] startupPools = new StartupPool[0];

    Dictionary<GameObject, List<GameObject>> pooledObjects;
    Dictionary<GameObject, GameObject> spawnedObjects;

    void Awake()
    {
        // Created here, so a copied pool never shares its lists with the prefab it came from.
        pooledObjects = new Dictionary<GameObject, List<GameObject>>();
        spawnedObjects = new Dictionary<GameObject, GameObject>();
    }

    /// <summary>
    /// Fills every startup pool with its size of inactive objects, one pool per frame.
    /// </summary>
    public void CreateStartupPoolsAsync()
    {
        StartCoroutine(createStartupPools());
    }

    IEnumerator createStartupPools()
    {
        foreach (StartupPool sp in startupPools)
        {
            List<GameObject> list = getList(sp.prefab);
            while (list.Count < sp.size)
            {
                GameObject obj = Instantiate(sp.prefab, transform);
                obj.SetActive(false);
                list.Add(obj);
            }
            yield return null;
        }
    }

    List<GameObject> getList(GameObject prefab)
    {
        List<GameObject> list;
        if (!pooledObjects.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            pooledObjects.Add(prefab, list);
        }
        return list;
    }

    public GameObject Spawn(GameObject prefab, Vector3 position)
    {
        List<GameObject> list = getList(prefab);
        GameObject obj;
        if (list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            obj = Instantiate(prefab, transform);
        }
        obj.transform.position = position;
        obj.SetActive(true);
        spawnedObjects[obj] = prefab;
        return obj;
    }

    /// <summary>
    /// An object this pool did not spawn is destroyed.
    /// </summary>
    public void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (spawnedObjects.TryGetValue(obj, out prefab))
        {
            spawnedObjects.Remove(obj);
            obj.SetActive(false);
            getList(prefab).Add(obj);
        }
        else
        {
            Destroy(obj);
        }
    }

    public void RecycleAll()
    {
        foreach (GameObject obj in new List<GameObject>(spawnedObjects.Keys))
        {
            Recycle(obj);
        }
    }

    /// <summary>
    /// The waiting (inactive) objects of a prefab, added to list, or to a new list when it is null.
    /// </summary>
    public List<GameObject> GetPooled(GameObject prefab, List<GameObject> list, bool appendList)
    {
        if (list == null)
        {
            list = new List<GameObject>();
        }
        if (!appendList)
        {
            list.Clear();
        }
        list.AddRange(getList(prefab));
        return list;
    }

    /// <summary>
    /// Destroys every object of the pool, spawned or waiting, so the startup prefabs can be swapped.
    /// </summary>
    public void DestroyAllInit()
    {
        StopAllCoroutines();
        foreach (List<GameObject> list in pooledObjects.Values)
        {
            foreach (GameObject obj in list)
            {
                Destroy(obj);
            }
        }
        foreach (GameObject obj in spawnedObjects.Keys)
        {
            Destroy(obj);
        }
        pooledObjects.Clear();
        spawnedObjects.Clear();
    }
}
