/*
 * Lets Unity save a Dictionary by copying its pairs into parallel keys and values arrays before
 * serialization and rebuilding the dictionary from them afterwards. Concrete Serializable
 * subclasses fix the type arguments so Unity can serialize them, and New gives one with an empty
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SerializableDictionary<K, V> : ISerializationCallbackReceiver 
{
    [SerializeField]
    private K[] keys;

    [SerializeField]
    private V[] values;
    public Dictionary<K, V> dictionary;

    public static T New<T>() where T : SerializableDictionary<K, V>, new() 
	{
        var d = new T();
        d.dictionary = new Dictionary<K, V>();
        return d;
    }

    public void OnAfterDeserialize() 
	{
        var count = keys.Length;
        dictionary = new Dictionary<K, V>(count);

        for (var i = 0; i < count; i++) 
		{
            // Indexer assignment means a repeated key keeps its last value instead of throwing.
            dictionary[keys[i]] = values[i];
        }

        keys = null;
        values = null;
    }

    public void OnBeforeSerialize() 
	{
        var count = dictionary.Count;
        keys = new K[count];
        values = new V[count];

        var i = 0;

        foreach (KeyValuePair<K, V> kvp in dictionary) 
		{
            keys[i] = kvp.Key;
            values[i] = kvp.Value;
            i++;
        }
    }
}

[System.Serializable]
public class StringIntDictionary : SerializableDictionary<string, int>
{

}

[System.Serializable]
public class GameObjectFloatDictionary : SerializableDictionary<GameObject, float>
{
	
}
