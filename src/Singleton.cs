/*
 * Base of the game's managers: one live instance per type, reached with X.Instance or
 * Singleton<X>.Instance. The first call finds the instance in the scene or creates it: from the
 * Resources prefab that the type's [Prefab] attribute names when there is one, else on a new
 * GameObject. A persistent instance is kept across scene loads. While the application quits,
 * Instance answers null, so OnDestroy handlers that check it do not create the manager again.
 */
using System;
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    private static bool applicationIsQuitting;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            if (instance == null)
            {
                PrefabAttribute prefabAttribute =
                    (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));

                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    instance = Create(prefabAttribute);
                }

                if (prefabAttribute != null && prefabAttribute.Persistent)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            return instance;
        }
    }

    protected virtual void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }

    private static T Create(PrefabAttribute prefabAttribute)
    {
        T created = null;
        string objectName = typeof(T).Name;

        if (prefabAttribute != null)
        {
            objectName = prefabAttribute.Name;
            GameObject prefab = Resources.Load<GameObject>(prefabAttribute.Name);

            if (prefab != null)
            {
                // Awake of the clone runs here; if it asks for Instance, FindObjectOfType finds it.
                GameObject clone = Instantiate(prefab);
                clone.name = objectName;
                created = clone.GetComponent<T>();
            }
        }

        if (created == null)
        {
            created = new GameObject(objectName).AddComponent<T>();
        }

        return created;
    }
}
