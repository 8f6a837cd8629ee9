/*
 * Copies a component's game object under a new parent, keeping the original's local position,
 * scale and rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CloneTool
    {
        public static T Clone<T>(T original, Transform parent)
            where T : MonoBehaviour
        {
            var go = Object.Instantiate(original.gameObject) as GameObject;
            // Reparenting keeps the world position, so the local values are copied afterwards to
            // match the original's placement under its own parent.
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.localRotation = original.transform.localRotation;
            return go.GetComponent<T>();
        }

        public static void CloneAdd<T>(T original, Transform parent, List<T> list)
            where T : MonoBehaviour
        {
            var t = Clone(original, parent);
            list.Add(t);
        }
    }
