/*
 * Static helpers over the engine's GameObject and Transform API: recursive layer setting,
 * activation and destruction, re-parenting, prefab cloning from a resource path or a prefab
 * reference, cleanup, scene loading and key polling. The New and NewGameObject overloads clone
 * through InstantiatePrefab, then place the clone through its TPObjectSuper component's MoveTo and
 * Rotate when that component is found, or by writing its transform otherwise. Every cloning
 * overload returns null when the resource or prefab is missing.
 */
using UnityEngine;
using System;

public static class TPUnity
{
    /// <summary>
    /// Seeded with DateTime.Now.Millisecond, which is 0 to 999, so at most a thousand different
    /// sequences can come from this generator.
    /// </summary>
    public static System.Random random = new System.Random(DateTime.Now.Millisecond);

    /// <summary>
    /// Depth-first: every descendant gets layer l before the transform passed in does; foreach over
    /// a Transform walks only its direct children, and the recursion reaches deeper ones.
    /// </summary>
    private static void _Layer (Transform child, int l)
    {
        foreach (Transform t in child.transform)
        {
            _Layer (t, l);
        }

        child.gameObject.layer = l;
    }

    // Note: varialbe layer is 0 - 31    (int32)
    public static void SetObjectLayer (GameObject obj, int layer)
    {
        _Layer (obj.transform, layer);
    }

    public static void Active(GameObject go, bool b)
    {
        go.SetActiveRecursively(b);
    }

    /// <summary>
    /// The children as they are now, so a loop may detach them: the engine walks a transform's
    /// children by index, and a child detached on the way would make it skip the next one.
    /// </summary>
    public static Transform[] Children(Transform parent)
    {
        // Sized from childCount before the walk, so the array fits exactly as long as no child is
        // added or removed during this loop.
        Transform[] children = new Transform[parent.childCount];
        int i = 0;
        foreach (Transform child in parent)
            children[i++] = child;
        return children;
    }

    public static void DieAll(GameObject go)
    {
        // Destroy is deferred by the engine, so the children stay attached while this foreach
        // walks them and none is skipped; each descendant is queued for destruction, then go
        // itself.
        foreach (Transform t in go.transform)
        {
            DieAll(t.gameObject);
        }

        UnityEngine.Object.Destroy(go);

    }

    public static void DieAll(GameObject go, Type exceptType)
    {
        // Detaching first lets a surviving child stay at the scene root instead of going down with
        // its parent: if child B carries a component of exactly exceptType and parent A does not,
        // B is kept and detached while A is destroyed.
        foreach (Transform t in Children(go.transform))
        {
            t.parent = null;
            DieAll(t.gameObject, exceptType);
        }


            // Asking for UnityEngine.Object matches every component, Transform included; the test
            // is exact type equality, so a subclass of exceptType does not spare the object.
            var arr = go.GetComponents(typeof(UnityEngine.Object));
            foreach (UnityEngine.Object o in arr)
            {
                // Returning spares only this object; its children were already handled above and
                // are detached either way.
                if (o.GetType() == exceptType)
                    return;
            }

            UnityEngine.Object.Destroy(go);

    }

    /// <summary>
    /// With a null parent nothing moves: the child keeps its current parent and position and is
    /// only renamed.
    /// </summary>
    public static GameObject SetParent(GameObject parent, GameObject child, string newName)
    {
        if (parent != null)
        {
            child.transform.parent = parent.transform;
            // Setting the world position to the parent's after parenting leaves the child at a
            // zero local position, on the parent's origin.
            child.transform.position = parent.transform.position;
        }

        child.name = newName;
        return child;
    }

    /// <summary>
    /// Unlike the renaming overload, a null parent here detaches the child to the scene root.
    /// </summary>
    public static GameObject SetParent(GameObject parent, GameObject child)
    {
        if (parent == null)
            child.transform.parent = null;
        else
        {
            child.transform.parent = parent.transform;
            child.transform.position = parent.transform.position;
        }
        return child;
    }

    public static Transform SetParent(Transform parent, Transform child)
    {
        // The parent is assigned even when null, which detaches, matching the GameObject overload
        // above.
        child.parent = parent;
        if (parent != null)
        {
            child.position= parent.position;
        }
        return child;
    }

    public static GameObject SetParent(GameObject parent, GameObject child, bool bKeepLocal)
    {
        // The local offset is read under the old parent, SetParent snaps the child to the new
        // parent's origin, and the offset is restored: local (0, 2, 0) before ends as local (0, 2,
        // 0) under the new parent.
        if (bKeepLocal)
        {
            if (child != null)
            {
                Vector3 v = child.transform.localPosition;
                SetParent(parent, child);
                child.transform.localPosition = v;
            }
        }

        else
            SetParent(parent, child);

        return child;
    }

    /// <summary>
    /// Finds the component by type name. When it is missing, the transform is set directly and null
    /// is returned, although the clone stays in the scene; a component of another type fails the
    /// cast.
    /// </summary>
    public static TPObjectSuper New(string PrefabName, Vector3 pos, Quaternion rotate, string objName)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(objName);
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return ts;
    }
    public static TPObjectSuper New(string PrefabName, Vector3 pos, Quaternion rotate, Type objType)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(objType);
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return ts;
    }
    /// <summary>
    /// GetComponent by type also finds subclasses, so any TPObjectSuper-derived component on the
    /// prefab counts.
    /// </summary>
    public static TPObjectSuper New(string PrefabName, Vector3 pos, Quaternion rotate)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return ts;
    }
    /// <summary>
    /// Sets position only; the clone keeps the rotation stored in the prefab, which the path-only
    /// instantiate leaves as it is.
    /// </summary>
    public static TPObjectSuper New(string PrefabName, Vector3 pos, string objName)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(objName);
        if (ts == null)
        {
            g.transform.position = pos;
        }
        else
        {
            ts.MoveTo(pos);
        }
        return ts;
    }
    public static TPObjectSuper New(string PrefabName, Type Component)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        return (TPObjectSuper)g.GetComponent(Component);
    }
    public static TPObjectSuper New(string PrefabName)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        return (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
    }
    /// <summary>
    /// Places the clone like New but returns the GameObject itself, so the caller gets it even when
    /// no TPObjectSuper is attached.
    /// </summary>
    public static GameObject NewGameObject(string PrefabName, Vector3 pos, Quaternion rotate)
    {
        GameObject g = InstantiatePrefab(PrefabName);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return g;
    }
    /// <summary>
    /// Prefab-reference counterparts of the path-based overloads; a null prefab gives null, and
    /// placement follows the same component-or-transform rule.
    /// </summary>
    public static TPObjectSuper New(GameObject Prefab, Vector3 pos, Quaternion rotate, Type Component)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(Component);
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return ts;
    }
    public static TPObjectSuper New(GameObject Prefab, Vector3 pos, Quaternion rotate)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return ts;
    }
    public static TPObjectSuper New(GameObject Prefab, Vector3 pos, Type Component)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(Component);
        if (ts == null)
        {
            g.transform.position = pos;
        }
        else
        {
            ts.MoveTo(pos);
        }
        return ts;
    }
    public static TPObjectSuper New(GameObject Prefab, Type Component)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        return (TPObjectSuper)g.GetComponent(Component);
    }
    public static TPObjectSuper New(GameObject Prefab, Vector3 pos)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
        if (ts == null)
        {
            g.transform.position = pos;
        }
        else
        {
            ts.MoveTo(pos);
        }
        return ts;
    }
    public static GameObject NewGameObject(GameObject Prefab, Vector3 pos, Quaternion rotate)
    {
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        TPObjectSuper ts = (TPObjectSuper)g.GetComponent(typeof(TPObjectSuper));
        if (ts == null)
        {
            g.transform.position = pos;
            g.transform.localRotation = rotate;
        }
        else
        {
            ts.MoveTo(pos);
            ts.Rotate(rotate);
        }
        return g;
    }

    /// <summary>
    /// The loaded asset is cast to GameObject, so a resource of another type throws; the clone gets
    /// identity rotation whatever the prefab's own, and a null or empty name keeps the engine's
    /// default clone name.
    /// </summary>
    public static GameObject InstantiatePrefab(string strPrefab, Vector3 newVec, string newName)
    {
        GameObject obj = (GameObject)Resources.Load(strPrefab);
        GameObject newObj = null;

        if (obj != null)
        {
            newObj = (GameObject)GameObject.Instantiate(obj, newVec, Quaternion.identity);
            if (newName != null && newName.Length>0)
            {
                newObj.name = newName;
            }
        }

        return newObj;
    }
    public static GameObject InstantiatePrefab(string strPrefab)
    {
        // A null name binds to the path-and-name overload, which instantiates at the prefab's
        // stored position.
        return TPUnity.InstantiatePrefab(strPrefab, null);
    }
    public static GameObject InstantiatePrefab(string strPrefab, Vector3 newVec)
    {
        return TPUnity.InstantiatePrefab(strPrefab, newVec, null);
    }
    public static GameObject InstantiatePrefab(string strPrefab, string newName)
    {

        GameObject obj = (GameObject)Resources.Load(strPrefab);
        GameObject newObj = null;

        if (obj != null)
        {
            // Without a position argument the clone copies the prefab's stored position and
            // rotation.
            newObj = (GameObject)GameObject.Instantiate(obj);
            if (newName != null && newName.Length > 0)
            {
                newObj.name = newName;
            }
        }

        return newObj;
    }
    /// <summary>
    /// If the resource is missing, the result is null; the spawn point is overwritten by the
    /// parent's position.
    /// </summary>
    public static GameObject InstantiatePrefab(GameObject parent, string strPrefab, Vector3 newVec, string newName)
    {
        GameObject g = InstantiatePrefab(strPrefab, newVec, newName);
        if (parent != null && g != null)
        {
            g.transform.parent = parent.transform;
            g.transform.position = parent.transform.position;
        }
        return g;
    }
    public static GameObject InstantiatePrefab(GameObject parent, string strPrefab)
    {
        // The null binds to the name parameter, not the Vector3 one, so this uses the
        // parent-and-name overload.
        return TPUnity.InstantiatePrefab(parent, strPrefab, null);
    }
    public static GameObject InstantiatePrefab(GameObject parent, string strPrefab, Vector3 newVec)
    {
        return TPUnity.InstantiatePrefab(parent, strPrefab, newVec, null);
    }
    public static GameObject InstantiatePrefab(GameObject parent, string strPrefab, string newName)
    {
        // The clone is first made at the prefab's stored transform, then moved to the parent's
        // position.
        GameObject g = InstantiatePrefab(strPrefab, newName);
        if (parent != null && g != null)
        {
            g.transform.parent = parent.transform;
            g.transform.position = parent.transform.position;
        }
        return g;
    }
    public static GameObject InstantiatePrefab(GameObject Prefab, Vector3 newVec, string newName)
    {
        GameObject newObj = null;

        if (Prefab != null)
        {
            newObj = (GameObject)GameObject.Instantiate(Prefab, newVec, Quaternion.identity);
            if (newName != null && newName.Length > 0)
            {
                newObj.name = newName;
            }
        }

        return newObj;
    }
    /// <summary>
    /// As in the other overloads, a null prefab gives null.
    /// </summary>
    public static GameObject InstantiatePrefab(GameObject Prefab)
    {
        if (Prefab == null)
            return null;
        return (GameObject)GameObject.Instantiate(Prefab);
    }
    public static TPObjectSuper InstantiatePrefab(GameObject Prefab, Type Component)
    {
        // Null for a missing prefab and also for a clone without the component; in the second case
        // the clone still exists.
        GameObject g = InstantiatePrefab(Prefab);
        if (g == null)
            return null;
        return (TPObjectSuper)g.GetComponent(Component);
    }
    public static GameObject InstantiatePrefab(GameObject Prefab, Vector3 newVec)
    {
        GameObject newObj = null;

        if (Prefab != null)
        {
            newObj = (GameObject)GameObject.Instantiate(Prefab, newVec, Quaternion.identity);
        }

        return newObj;
    }
    public static TPObjectSuper InstantiatePrefab(GameObject Prefab, Vector3 newVec, Type Component)
    {
        GameObject newObj = null;

        if (Prefab != null)
        {
            newObj = (GameObject)GameObject.Instantiate(Prefab, newVec, Quaternion.identity);
        }

        if (newObj == null)
            return null;

        return (TPObjectSuper)newObj.GetComponent(Component);
    }

    /// <summary>
    /// The unload's returned operation is not waited on, so it may still be running when GC.Collect
    /// is called.
    /// </summary>
    public static void GarbageCollection()
    {
        // Destroy all objects in all vault
        TPObjectVault.DestroyAllObjectInAllVault();

        // Unload all resouce
        Resources.UnloadUnusedAssets();

        // System clean-up all garbage
        System.GC.Collect();
    }

    public static void LoadScene(Scene scene)
    {
        // Each listed Scene value maps to one scene name given to the engine's name-based load;
        // None and any other value do nothing.
        switch (scene)
        {
            case Scene.None:
                break;
            case Scene.Afro_mode_map:
                    Application.LoadLevel("afro_mode_map");
                break;
            case Scene.Award:
                    Application.LoadLevel("award");
                break;
            case Scene.Bald_mode_map:
                    Application.LoadLevel("bald_mode_map");
                break;
            default:
                break;
        }
    }

    public static bool CheckMouseKey(KeyCode k)
    {
        // True on the press frame, while held, and on the release frame; the GetKeyUp term is what
        // adds the release frame, when GetKey already reads false.
        return ( Input.GetKeyUp(k) == true || Input.GetKey(k)  == true || Input.GetKeyDown(k) == true);
    }
}
