/*
 * Extension methods for Unity GameObjects and strings: child lookup by name, hierarchy paths,
 * activation, reparenting, and a per-object component cache. The child searches either use
 * GetComponentsInChildren with inactive objects included, or walk the Transform tree through the
 * recursive CollectChildren. The cached lookups share two static dictionaries that are filled on
 * first request. Later calls with the same GameObject and type name return the stored component
 * instead of calling GetComponent again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Cache keyed by GameObject and then by component type name. Each list is filled from one
    /// GetComponent call, so it holds a single component. Nothing in this class removes entries, so
    /// the cache keeps references to every GameObject it has seen.
    /// </summary>
    static Dictionary<GameObject, Dictionary<string, List<Component>>> cacheComponents = new Dictionary<GameObject, Dictionary<string, List<Component>>>(500);
    /// <summary>
    /// Memo from Type to its short Name, which is the key used in cacheComponents. Two types with
    /// the same Name in different namespaces share one key.
    /// </summary>
    static Dictionary<Type, string> cacheTypeToName = new Dictionary<Type, string>(500); 

    /// <summary>
    /// 查找子物体
    /// </summary>
    public static GameObject FindChild(this GameObject parent, string name)
    {
        // The true argument includes inactive objects. The array also contains the parent's own
        // Transform, so a parent whose name matches is returned itself.
        Transform[] tfs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in tfs)
        {
            // The first match in array order wins, which matters when names are duplicated; null
            // is returned when nothing matches.
            if (child.gameObject.name.Equals(name)) return child.gameObject;
        }
        return null;
    }

    public static string GetPath(this GameObject obj)  
    {  
        // Builds the path from the leaf upwards and prepends the root without a slash. For
        // Root/A/B called on B the result is "Root/A/B"; for a lone root object it is "/Root".
        string path = "/" + obj.name;  
        while (obj.transform.parent != null)  
        {  
            obj = obj.transform.parent.gameObject;  
            if (obj.transform.parent == null)  
            {  
                path = obj.name + path;  
            }  
            else  
            {  
                path = "/" + obj.name + path;  
            }  
        }  
        return path;  
    }

    public static void Hide(this GameObject obj)
    {
        // Deactivates the object together with all of its descendants.
        obj.SetActiveRecursively(false);
    }

    public static void Show(this GameObject obj)
    {
        obj.SetActiveRecursively(true);
    }

    public static GameObject parent(this GameObject obj)
    {
        // Throws NullReferenceException for a root object, because transform.parent is null.
        return obj.transform.parent.gameObject;
    }

    public static string toTitleCase(this string name)
    {
        // "hello" becomes "Hello" and the rest is left unchanged. An empty string throws, because
        // Substring(0,1) needs at least one character.
        string title = name.Substring(0,1);
        string rest = name.Substring(1, name.Length - 1);

        return title.ToUpper() + rest;
    }

    public static string toLowerFirst(this string name)
    {
        // Uses the same split as toTitleCase: "Hello" becomes "hello", and an empty string throws.
        string title = name.Substring(0,1);
        string rest = name.Substring(1, name.Length - 1);

        return title.ToLower() + rest;
    }

    /// <summary>
    /// 查找直系子物体
    /// </summary>
    public static GameObject FindChildFirstLevel(this GameObject parent, string name)
    {
        Transform[] tfs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in tfs)
        {
            // Only direct children pass the parent check. The parent's own Transform is in the
            // array but fails the check.
            if (child.parent == parent.transform && child.gameObject.name.Equals(name))
                return child.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 获取所有直系子物体
    /// </summary>
    public static List<GameObject> GetAllFirstLevelChilds(this GameObject parent)
    {
        // Narrows the full descendant list, inactive objects included, down to direct children
        // while keeping array order.
        return parent.GetComponentsInChildren<Transform>(true)
                     .Where(e => e.transform.parent == parent.transform)
                     .Select(e => e.gameObject)
                     .ToList();
    }

    /// <summary>
    /// 获取子物体上的组件（包括assets）
    /// </summary>
    public static T[] GetComponentsInChildrenOfAsset<T>(this GameObject go) where T : Component
    {
        List<Transform> transforms = new List<Transform>();
        // The list starts with go itself, so go's own components come before those of its
        // descendants.
        CollectChildren(transforms, go.transform);
        List<T> ts = new List<T>();
        for (int i = 0; i < transforms.Count; i++)
        {
            ts.AddRange(transforms[i].gameObject.GetComponents<T>());
        }
        return ts.ToArray();
    }

    static void CollectChildren(List<Transform> transforms, Transform tf)
    {
        transforms.Add(tf);
        // Enumerating a Transform yields its direct children. The recursion therefore builds a
        // pre-order list, with each node placed before its subtree.
        foreach (Transform child in tf)
            CollectChildren(transforms, child);
    }

    /// <summary>
    /// 查找子物体（包括assets）
    /// </summary>
    public static GameObject FindChildOfAsset(this GameObject go, string name)
    {
        List<Transform> transforms = new List<Transform>();
        CollectChildren(transforms, go.transform);
        for (int i = 0; i < transforms.Count; i++)
        {
            // Checks go itself first, then its descendants in pre-order, and returns the first
            // name match or null.
            if (transforms[i].name == name)
            {
                return transforms[i].gameObject;

            }
        }
        return null;
    }

    public static Component GetCachedComponent(this GameObject go, Type type)
    {
        // Each type name is computed once and then reused, so this overload and the string
        // overload share the same cache entries.
        if (!cacheTypeToName.ContainsKey(type))
            cacheTypeToName[type] = type.Name;
        return go.GetCachedComponent(cacheTypeToName[type]);
    }

    public static T GetCachedComponent<T>(this GameObject go) where T : Component
    {
        // The as cast gives null instead of throwing when the found component is not a T.
        return go.GetCachedComponent(typeof(T)) as T;
    }

    public static Component GetCachedComponent(this GameObject go, string name)
    {
        // Unity's bool conversion also treats destroyed GameObjects as false, so those return null
        // without touching the cache.
        if (!go || string.IsNullOrEmpty(name))
            return null;
        if (cacheComponents.ContainsKey(go))
        {
            if (cacheComponents[go].ContainsKey(name))
            {
                return cacheComponents[go][name][0];
            }
            // A failed lookup is not cached, so a name with no matching component calls
            // GetComponent again on every request.
            Component com = go.GetComponent(name);
            if (com)
            {
                //缓存
                cacheComponents[go][name] = new List<Component>();
                cacheComponents[go][name].Add(com);
                return cacheComponents[go][name][0];
            }
            else
            {
                return null;
            }
        }
        else
        {
            // The inner dictionary is created even when the lookup then fails, so the outer cache
            // gains an entry for every GameObject queried.
            cacheComponents[go] = new Dictionary<string, List<Component>>();
            Component com = go.GetComponent(name);
            if (com)
            {
                //缓存
                cacheComponents[go][name] = new List<Component>();
                cacheComponents[go][name].Add(com);
                return cacheComponents[go][name][0];
            }
            else
            {
                return null;
            }

        }
    }	
    
    /// <summary>
    /// Shares cacheComponents with GetCachedComponent and returns the stored list copied into a new
    /// array. Because entries come from one GetComponent call, the array holds exactly one element;
    /// otherwise the method returns null.
    /// </summary>
    public static Component[] GetCachedComponents(this GameObject go, string name)
    {
        if (!go || string.IsNullOrEmpty(name))
            return null;
        if (cacheComponents.ContainsKey(go))
        {
            if (cacheComponents[go].ContainsKey(name))
            {
                return cacheComponents[go][name].ToArray();
            }
            Component com = go.GetComponent(name);
            if (com)
            {
                //缓存
                cacheComponents[go][name] = new List<Component>();
                cacheComponents[go][name].Add(com);
                return cacheComponents[go][name].ToArray();
            }
            else
            {
                return null;
            }
        }
        else
        {
            cacheComponents[go] = new Dictionary<string, List<Component>>();
            Component com = go.GetComponent(name);
            if (com)
            {
                //缓存
                cacheComponents[go][name] = new List<Component>();
                cacheComponents[go][name].Add(com);
                return cacheComponents[go][name].ToArray();
            }
            else
            {
                return null;
            }

        }
    }	

    public static Component GetCachedComponentInChildren(this GameObject go, Type type)
    {
        // No caching happens here: each call searches the hierarchy with GetComponentInChildren.
        return go.GetComponentInChildren(type);
    }

    public static T GetCachedComponentInChildren<T>(this GameObject go) where T : Component
    {
        return go.GetCachedComponentInChildren(typeof(T)) as T;
    }

	public static void SetParent(this GameObject go,GameObject parent)
	{
		// Assigning transform.parent keeps the world position. The next lines then reset local
		// position, scale and rotation, so go ends up at the parent's origin with an identity
		// local transform.
		go.transform.parent=parent.transform;
		go.transform.localPosition=Vector3.zero;
		go.transform.localScale=Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
	}
}
