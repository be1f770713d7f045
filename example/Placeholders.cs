using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of loading a scene that is not written here: every serialized field that the scene
/// would have set and the setup below leaves empty gets what the engine or the scene gives it. Strings
/// and lists become empty (as the engine's serializer leaves them), an array of art a few blank entries, art (sprites, clips, textures) a blank
/// placeholder, an engine component or object a blank one of its own (kept in a "(placeholders)" child),
/// and a reference to one of the game's own components the scene's object of that type, where there is one.
/// </summary>
public static class Placeholders
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly Engine = typeof(Object).Assembly;
    /// <summary>How many blank entries an unset array of art or engine objects gets.</summary>
    const int BlankArrayLength = 4;

    /// <summary>Fills the empty fields of every script below the given roots.</summary>
    public static void Fill(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (script.GetType().Assembly != Engine) FillObject(script, script.gameObject, 0);
    }

    static void FillObject(object target, GameObject owner, int depth)
    {
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                object value = f.GetValue(target);
                object filled = FillValue(f.FieldType, value, owner, f.Name, depth);
                if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
            }
        }
    }

    static object FillValue(Type type, object value, GameObject owner, string fieldName, int depth)
    {
        if (type == typeof(string)) return value ?? "";
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            var array = (Array)value;
            if (array == null || array.Length == 0)
                array = Array.CreateInstance(element, element.Assembly == Engine ? BlankArrayLength : 0);
            for (int i = 0; i < array.Length; i++)
                array.SetValue(FillValue(element, array.GetValue(i), owner, fieldName + i, depth), i);
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return value ?? Activator.CreateInstance(type);
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (value is Object o && o) return value;
            return Make(type, owner, fieldName);
        }
        if (depth < 3 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object made = value ?? Activator.CreateInstance(type);
            FillObject(made, owner, depth + 1);
            return made;
        }
        return value;
    }

    /// <summary>A blank engine object, or the scene's own script of the type (null where there is none).</summary>
    static Object Make(Type type, GameObject owner, string fieldName)
    {
        if (type.Assembly != Engine)
        {
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            foreach (Object found in Object.FindObjectsOfType<Component>())
                if (type.IsInstanceOfType(found)) return found;
            foreach (Component c in owner.transform.root.GetComponentsInChildren<Component>(true))
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        if (type == typeof(GameObject)) return Child(owner, fieldName, false);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(owner, fieldName, type == typeof(RectTransform)).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.IsAbstract) return null;
            bool ui = type.Namespace == "UnityEngine.UI" || type == typeof(CanvasGroup);
            GameObject go = Child(owner, fieldName, ui);
            Component c = go.AddComponent(type);
            if (type == typeof(UnityEngine.UI.Button)) Child(go, "Text", true).AddComponent<UnityEngine.UI.Text>();
            return c;
        }
        if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
        var asset = (Object)Activator.CreateInstance(type, true);
        asset.name = fieldName;
        return asset;
    }

    static GameObject Child(GameObject owner, string fieldName, bool rect)
    {
        Transform holder = owner.transform.Find("(placeholders)");
        if (holder == null)
        {
            holder = new GameObject("(placeholders)").transform;
            holder.SetParent(owner.transform, false);
        }
        var go = rect ? new GameObject(fieldName, typeof(RectTransform)) : new GameObject(fieldName);
        go.transform.SetParent(holder, false);
        return go;
    }
}
