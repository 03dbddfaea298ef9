/*
 * Keeps key-to-object pairs in a list that Unity serializes and rebuilds a dictionary from it
 * after each load for lookup by key. The comparer orders entries by ordinal key comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReferenceCollectorData
{
    public string key;
    public UnityEngine.Object gameObject;
}

public class ReferenceCollectorDataComparer : IComparer<ReferenceCollectorData>
{
    public int Compare(ReferenceCollectorData x, ReferenceCollectorData y)
    {
        return string.Compare(x.key, y.key, StringComparison.Ordinal);
    }
}

public class ReferenceCollector: MonoBehaviour, ISerializationCallbackReceiver
{
    public List<ReferenceCollectorData> data = new List<ReferenceCollectorData>();
    private readonly Dictionary<string, UnityEngine.Object> dict = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Gives null both when the key is absent and when the stored object is not a T.
    /// </summary>
    public T Get<T>(string key) where T : class
    {
        UnityEngine.Object tempObject;
        if (!this.dict.TryGetValue(key, out tempObject))
        {
            return null;
        }
        return tempObject as T;
    }

    public UnityEngine.Object GetObject(string key)
    {
        UnityEngine.Object tempObject;
        if (!this.dict.TryGetValue(key, out tempObject))
        {
            return null;
        }
        return tempObject;
    }
    
    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Rebuilds the lookup from the list after each load; when keys repeat, the first entry in list
    /// order wins and later ones are skipped.
    /// </summary>
    public void OnAfterDeserialize()
    {
        this.dict.Clear();
        foreach (ReferenceCollectorData referenceCollectorData in this.data)
        {
            if (!this.dict.ContainsKey(referenceCollectorData.key))
            {
                this.dict.Add(referenceCollectorData.key, referenceCollectorData.gameObject);
            }
        }
    }
}
