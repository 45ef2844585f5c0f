/*
 * Caches one object per runtime type. GetInstance falls back to FindObjectOfType and caches the
 * result, while RegisterInstance stores an object directly and replaces any earlier one of the
 * same type.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceController : MonoBehaviour {

    static private Dictionary<System.Type, object> allInstances = new Dictionary<System.Type, object>();

    static public object GetInstance(System.Type instanceType)
    {
        object instance = null;

        if (allInstances.ContainsKey(instanceType))
        {
            instance = allInstances[instanceType];
        }

        // A destroyed Unity object compares equal to null, so a stale cache entry triggers a fresh
        // scene search.
        if (instance == null || instance.Equals(null))
        {
            Object foundInstance = FindObjectOfType(instanceType);
            if (foundInstance != null)
            {
                instance = foundInstance;
                allInstances[instanceType] = instance;
            }
        }

        return instance;
    }

    static public void RegisterInstance(object instance)
    {
        allInstances[instance.GetType()] = instance;
    }
}
