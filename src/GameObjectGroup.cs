/*
 * Component that selects child objects by layer mask, tag and name, where the name is either the
 * object's own name or its hierarchy path. CanPass evaluates a single object. WalkFiltered and
 * FilteredChildren walk the children in the same depth-first order, descending into grandchildren
 * only when FilterChildren is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;
using Beldero.Utils;
using Collider = UnityEngine.Collider;

public class GameObjectGroup : MonoBehaviour
{
    public bool FilterChildren = false;
    public bool FilterInverse = false;
    public bool FilterRegex = false;
    public bool FilterPath = false;
    public string FilterName = String.Empty;
    public string FilterTag = String.Empty;
    /// <summary>
    /// -1 sets every bit, so by default no layer is excluded.
    /// </summary>
    public LayerMask FilterLayers = -1;


    /// <summary>
    /// Each failed check returns FilterInverse and passing all of them returns its negation, so
    /// FilterInverse flips the whole result. Name matching uses a regex when FilterRegex is set, a
    /// substring test in path mode, and exact equality otherwise: with FilterName "Door", an object
    /// named "Door1" fails unless regex or path mode is on.
    /// </summary>
    public bool CanPass(GameObject gObj)
    {
        if ((FilterLayers & (1 << gObj.layer)) == 0) return FilterInverse;
        if (!String.IsNullOrEmpty(FilterTag) && gObj.tag != FilterTag) return FilterInverse;

        if (!String.IsNullOrEmpty(FilterName))
        {
            string name = FilterPath ? ObjectUtils.HierarchyPath(gObj.transform) : gObj.name;

            if (FilterRegex)
            {
                if (!Regex.IsMatch(name, FilterName)) return FilterInverse;
            }
            else if (FilterPath)
            {
                if (!name.Contains(FilterName)) return FilterInverse;
            }
            else
            {
                if (name != FilterName) return FilterInverse;
            }
        }
        return !FilterInverse;
    }


    public void WalkFiltered(Action<Transform> action, Transform tfm = null)
    {
        if (tfm == null) tfm = this.transform;
        int child_count = tfm.childCount;
        for (int i = 0; i < child_count; i++)
        {
            Transform child = tfm.GetChild(i);
            if (CanPass(child.gameObject))
            {
                action(child);
            }
            // Descends whether or not the child itself passed, so matching grandchildren under a
            // rejected parent are still visited.
            if (FilterChildren) WalkFiltered(action, child);
        }
    }


    /// <summary>
    /// Lazy counterpart of WalkFiltered: children are only yielded as the caller enumerates.
    /// </summary>
    public IEnumerable<Transform> FilteredChildren(Transform tfm = null)
    {
        if (tfm == null) tfm = this.transform;
        int child_count = tfm.childCount;
        for (int i = 0; i < child_count; i++)
        {
            Transform child = tfm.GetChild(i);
            if (CanPass(child.gameObject))
            {
                yield return child;
            }
            if (!FilterChildren) continue;
            foreach (var subchild in FilteredChildren(child))
            {
                yield return subchild;
            }
        }
    }
}
