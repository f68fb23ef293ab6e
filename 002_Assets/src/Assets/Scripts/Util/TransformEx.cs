/*
 * Extension methods on Transform for searching the hierarchy, turning objects on and off,
 * reparenting while keeping the local pose, and changing every Renderer below a root. The
 * recursive helpers walk depth-first, because enumerating a Transform yields only its direct
 * children. Several helpers take GetComponentsInChildren<Transform>() and remove the root itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TransformEx {
    /// <summary>
    /// Pre-order search that includes root itself; the first match in child order wins, or null if
    /// none.
    /// </summary>
    public static Transform FindDescendantsByName(this Transform root, string name) {        
        if(root.name == name) {
            return root;
        }
        foreach(Transform item in root) {
            Transform tra = item.FindDescendantsByName(name);
            if(null != tra) {
                return tra;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks only at direct children, compared by GameObject name.
    /// </summary>
    public static Transform FindEx(this Transform root, string name) {
        foreach(Transform item in root) {
            if(null == item) {
                continue;
            }
            if(item.gameObject.name == name) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The action runs on a parent before any of its children.
    /// </summary>
    public static void DoRecursively(this Transform root, Action<Transform> action) {
        action(root);
        foreach(Transform item in root) {
            item.DoRecursively(action);
        }
    }

    public static T GetChildComponent<T>(this Transform root, string name) where T : Component {
        // Transform.FindChild takes a child name or a slash path below root.
        var tran = root.FindChild(name);
        if(null == tran) {
            return null;
        }

        return tran.gameObject.GetComponent<T>();
    }

    public static void DestroyChildrenEX(this Transform t) {
        // Object.Destroy is deferred to the end of the frame, so the children are still there
        // while this loop enumerates them.
        foreach(var child in t.Cast<Transform>()) {
            GameObject.Destroy(child.gameObject);
        }
    }

    public static void ActivateChildren(this Transform t) {
        var allChildren = t.GetComponentsInChildren<Transform>().Except(new Transform[] { t });
        foreach(var tran in allChildren) {
            tran.gameObject.SetActive(true);
        }
    }

    public static void DeactivateChildren(this Transform t) {
        var allChildren = t.GetComponentsInChildren<Transform>().Except(new Transform[] { t });
        foreach(var tran in allChildren) {
            tran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates only the first match, which may be t itself, while the string overload of
    /// DeactivateChildren acts on every matching descendant except t.
    /// </summary>
    public static void ActivateChildren(this Transform t, string name) {
        var child = t.FindDescendantsByName(name);
        if(null == child) {
            return;
        }
        child.gameObject.SetActive(true);
    }

    public static void DeactivateChildren(this Transform t, string name) {
        var allChildren = t.GetComponentsInChildren<Transform>().Except(new Transform[] { t }).Where(
            x => x.gameObject.name == name
        );
        foreach(var tran in allChildren) {
            
            tran.gameObject.SetActive(false);
        }
    }

    public static Transform SetChild(
        this Transform parent, GameObject child) {
        // Delegates to the four-argument SetParent below, which keeps the child's local position
        // and rotation.
        return SetParent(child.transform, parent, false);
    }

    public static Transform SetChild(
        this Transform parent,
        GameObject child,
        bool setScale) {
        // The bool goes to Unity's Transform.SetParent as its worldPositionStays argument.
        child.transform.SetParent(parent, setScale);
        return child.transform;
    }

    public static Transform SetChild(
        this Transform parent, Transform child) {
        return SetParent(child, parent, false);
    }

    public static Transform SetChild(
        this Transform parent,
        Transform child,
        bool setScale) {
        child.SetParent(parent, setScale);
        return child.transform;
    }

    public static Transform SetParent(
        this Transform child, GameObject parent) {
        return SetParent(child, parent, false);
    }

    public static Transform SetParent(
        this Transform child,
        GameObject parent,
        bool setScale) {
        // Unity's own Transform.SetParent(Transform, bool) is chosen over this extension, so the
        // bool means worldPositionStays here too.
        child.SetParent(parent.transform, setScale);
        return child;
    }

    public static Transform SetParent(
        this Transform child, Transform parent) {
        return SetParent(child, parent, false);
    }

    public static Transform SetParent(
        this Transform child,
        Transform parent,
        bool setScale) {
            
        // Assigning parent keeps the world pose, so the saved local position and rotation are put
        // back afterward; scale is restored only with setScale. For example, under a parent scaled
        // 2, local scale 1 becomes 0.5 without it. Exceptions are swallowed and the child is
        // returned.
        try {
            var savedLocalPos = child.localPosition;
            var savedLocalRota = child.localRotation;
            var savedLocalScale = child.localScale;
            child.parent = parent;
            child.localPosition = savedLocalPos;
            child.localRotation = savedLocalRota;
            if (setScale) {
                child.localScale = savedLocalScale;
            }
        } catch { }
        return child;
    }


    public static T GetInterface<T>(this Transform tra) where T : class {
        return tra.gameObject.GetInterface<T>();
    }


    public static IList<T> GetInterfaces<T>(this Transform tra) where T : class {
        return tra.gameObject.GetInterfaces<T>();
    }

    public static void SubstituteShader(
        this Transform transform,
        Shader prev,
        Shader next,
        Action<Material> callback = null,
        Func<Transform, Material, bool> condition = null
    ) {
        // Renderer.materials returns per-renderer material instances, so shared materials are not
        // changed.
        transform.DoRecursively((Transform x) => {
            if(x.GetComponent<Renderer>()) {
                foreach(var mat in x.GetComponent<Renderer>().materials) {
                    if(mat.shader == prev) {
                        // A null condition changes every material that uses prev.
                        if(null == condition || condition(x, mat)) {
                            mat.shader = next;
                            if(null != callback) {
                                callback(mat);
                            }
                        }
                    }
                }
            }
        });
    }

    public static void SetVisibility(
        this Transform transform,
        bool visible
    ) {
        transform.DoRecursively((Transform x) => {
            if(x.GetComponent<Renderer>()) {
                x.GetComponent<Renderer>().enabled = visible;
            }
        });
    }

    /// <summary>
    /// Position and rotation are copied in world space, but scale is copied as local scale.
    /// </summary>
    public static void CopyFrom(this Transform transform, Transform transformOther) {
        transform.position = transformOther.position;
        transform.rotation = transformOther.rotation;
        transform.localScale = transformOther.localScale;
    }

    public static IEnumerable<Transform> GetChildAll(this Transform t) {
        return t.GetComponentsInChildren<Transform>().Except(new Transform[] { t });
    }

    /// <summary>
    /// Returns the position among direct children only, or -1 when c is not one.
    /// </summary>
    public static int ChildOfIndex(this Transform t, Transform c) {
        var i = 0;
        foreach(Transform otherChild in t) {
            if(otherChild == c) {
                return i;
            }
            i++;
        }
        return -1;
    }
    /// <summary>
    /// GetComponent(string) looks up by type name; the result is the nearest self-or-ancestor that
    /// has it, or null.
    /// </summary>
    public static Transform FindUpward(this Transform t, string componentName) {
        if(null == t.gameObject.GetComponent(componentName)) {
            if(null == t.parent) {
                return null;
            }
            return t.parent.FindUpward(componentName);
        }

        return t;
    }

    /// <summary>
    /// Returns null without a parent; Except also drops duplicates and removes transform from its
    /// siblings.
    /// </summary>
    public static IEnumerable<Transform> Sibling(this Transform transform) {
        var parent = transform.parent;
        if(null == parent) {
            return null;
        }

        List<Transform> childs = new List<Transform>();
        foreach(var child in parent) {
            childs.Add((Transform)child);
        }
        return childs.Except(new Transform[] { parent, transform });
    }
}
