/*
 * Gives MonoBehaviour singletons a shared teardown. MonoInstanceControl keeps a static registry
 * that AllDestroy walks to call each entry's Destroy. MonoSingleInstance<T> lazily creates its T
 * on a new GameObject when Instance is read. Destroy clears the init flag and the cached instance,
 * so the next read builds a fresh object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  파기 할수 있는 기능
/// </summary>
public abstract class MonoInstanceControl : MonoBehaviour
{

    private static List<MonoInstanceControl> InstanceList = new List<MonoInstanceControl>();

    protected void AddInterface(MonoInstanceControl target)
    {
        InstanceList.Add(target);
    }

    protected void RemoveInterface(MonoInstanceControl target)
    {
        InstanceList.Remove(target);
    }

    public static void AllDestroy()
    {
        // Walks backward because each Destroy calls RemoveInterface, which shrinks the list; a
        // forward index would skip entries.
        for (int i = InstanceList.Count - 1; i >= 0; --i)
        {
            InstanceList[i].Destroy();
        }
        InstanceList.Clear();
    }

    public abstract void Destroy();
}

public class MonoSingleInstance<T> : MonoInstanceControl
    where T : MonoInstanceControl
{
    private static T _Instance;
    protected static bool IsDestory;
    private static bool IsInit = false;

    public static T Instance
    {
        get
        {
            // Creates only when nothing is cached and either no instance was made yet or IsDestory
            // is set.
            if (_Instance == null && (IsInit == false || IsDestory))
            {
                _Instance = new GameObject().AddComponent<T>();
                if (UIRoot.list.Count > 0)
                {
                    _Instance.transform.localScale = UIRoot.list[0].cachedTransform.localScale;
                }

                // Unless IsDestory is set, the created object survives scene loads.
                if (IsDestory == false)
                    DontDestroyOnLoad(_Instance.gameObject);
                IsInit = true;
            }
            return _Instance;
        }
    }

    #region property

    protected static bool IsInstance
    {
        get { return _Instance != null; }
    }
    #endregion

    protected virtual void Awake()
    {
        name = typeof(T).ToString();
    }

    void OnDistroy()
    {
        _Instance = null;
        RemoveInterface(this);
    }
    public override void Destroy()
    {
        if (_Instance != null)
        {
            IsInit = false;
            GameObject.Destroy(_Instance.gameObject);
            RemoveInterface(this);
            _Instance = null;
        }
    }
}
