// Stand-in for the game engine (Unity), which cannot be had here: how Instantiate copies an object and
// its children, field by field, as the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Serialization
{
    internal static class Copier
    {
        /// <summary>
        /// Copies the object with its children and components into the scene. References to parts of
        /// the copied hierarchy point at the copy's parts; lists and arrays are copied afresh.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject part in Engine.Hierarchy(original))
            {
                copies[part] = part.Copy();
                foreach (Component component in part.components) copies[component] = component.Copy();
            }
            foreach (object copy in copies.Values)
            {
                for (Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, Remapped(field.GetValue(copy), copies));
                if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                if (copy is GameObject gameObject) Engine.scene.Add(gameObject);
            }
            var root = (GameObject)copies[original];
            root.name = original.name + "(Clone)";
            root.transform.parent = null;
            root.transform.position = position;
            root.transform.localRotation = rotation;
            return root;
        }

        static object Remapped(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy)) return copy;
            if (value is Array array)
            {
                var fresh = (Array)array.Clone();
                for (int i = 0; i < fresh.Length; i++) fresh.SetValue(Remapped(fresh.GetValue(i), copies), i);
                return fresh;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var fresh = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) fresh.Add(Remapped(item, copies));
                return fresh;
            }
            return value;
        }
    }
}
