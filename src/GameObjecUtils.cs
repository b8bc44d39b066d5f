/*
 * Extension that looks for a component on the object itself, then on its children if useChildren
 * is set, then on its parents if useParent is set. The first match wins, and null is returned when
 * none is found.
 */
using UnityEngine;

public static class GameObjecUtils
{
    public static T GetComponentInHierarchy<T>(this GameObject gameObject, bool useChildren = false, bool useParent = false) where T : MonoBehaviour
    {
        T component = null;

        component = gameObject.GetComponent<T>();

        if (component == null && useChildren)
        {
            component = gameObject.GetComponentInChildren<T>();            
        }

        if(component == null && useParent)
        {
            component = gameObject.GetComponentInParent<T>();
        }
           
        return component;
    }
}
