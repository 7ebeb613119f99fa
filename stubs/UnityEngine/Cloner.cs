// Stands in for the Unity engine's Instantiate: a GameObject hierarchy is cloned with its components, their
// serialized fields copied (public or [SerializeField], not [NonSerialized]; one of a type the engine does not
// serialize, a dictionary, keeps the clone's own value); references to objects inside
// the cloned hierarchy are pointed at the clones. The clones are woken (Awake, OnEnable) once all are made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		/// <summary>
		/// A new component of the type; one whose class declares no parameterless constructor (the engine calls none of its
		/// own) gets the nearest base class's.
		/// </summary>
		internal static Component New(Type type)
		{
			object made = RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null; t = t.BaseType)
			{
				ConstructorInfo constructor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (constructor != null)
				{
					constructor.Invoke(made, null);
					break;
				}
			}
			return (Component)made;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObjectRef;
			if (source == null)
			{
				return original.CopyAsset();
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> made = new List<(Component, Component)>();
			GameObject root = CloneTree(source, map, made);
			root.name = source.name + "(Clone)";
			foreach (var (from, to) in made)
			{
				CopyFields(from, to, map, 0);
			}
			if (parent != null)
			{
				root.transformComponent.SetParent(parent, worldPositionStays);
			}
			if (position.HasValue)
			{
				root.transformComponent.position = position.Value;
			}
			if (rotation.HasValue)
			{
				root.transformComponent.rotation = rotation.Value;
			}
			foreach (var (_, c) in made)
			{
				if (c.gameObjectRef.placeholder)
				{
					Placeholders.Fill(c);
				}
				EngineLoop.Track(c);
			}
			if (root.activeInHierarchy)
			{
				EngineLoop.Walk(root, true);
			}
			return map.TryGetValue(original, out object result) ? (Object)result : root;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> made)
		{
			GameObject clone = new GameObject(source.name, source.transformComponent is RectTransform);
			clone.activeSelfFlag = source.activeSelfFlag;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.placeholder = source.placeholder;
			clone.fieldTypes = source.fieldTypes;
			map[source] = clone;
			map[source.transformComponent] = clone.transformComponent;
			clone.transformComponent.CopyLocal(source.transformComponent);
			if (source.transformComponent is RectTransform)
			{
				CopyFields(source.transformComponent, clone.transformComponent, map, 0);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component copy = New(c.GetType());
				clone.Attach(copy);
				map[c] = copy;
				made.Add((c, copy));
			}
			foreach (Transform child in source.transformComponent.children)
			{
				if (child.destroyed)
				{
					continue;
				}
				GameObject childClone = CloneTree(child.gameObjectRef, map, made);
				childClone.transformComponent.parentTransform = clone.transformComponent;
				clone.transformComponent.children.Add(childClone.transformComponent);
			}
			return clone;
		}

		// The fields the engine would serialize: in the engine's own types every field not marked
		// [NonSerialized]; elsewhere public ones and [SerializeField] ones.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out FieldInfo[] found))
				{
					return found;
				}
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						{
							continue;
						}
						if (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						{
							list.Add(f);
						}
					}
				}
				found = list.ToArray();
				fieldCache[type] = found;
				return found;
			}
		}

		// A value of a type the engine does not serialize (a dictionary, a class not [Serializable]): the copy keeps its
		// own, as the engine's clone does (the engine's own types, their state, are copied).
		static readonly object Unserialized = new object();

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object value = CopyValue(f.GetValue(from), map, depth);
				if (value != Unserialized)
				{
					f.SetValue(to, value);
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			switch (value)
			{
				case null:
				case string _:
					return value;
				case Object o:
					return map.TryGetValue(o, out object mapped) ? mapped : o;
				case Array a:
					Array arr = (Array)a.Clone();
					if (!arr.GetType().GetElementType().IsPrimitive)
					{
						for (int i = 0; i < arr.Length && arr.Rank == 1; i++)
						{
							object element = CopyValue(arr.GetValue(i), map, depth + 1);
							arr.SetValue(element == Unserialized ? arr.GetValue(i) : element, i);
						}
					}
					return arr;
			}
			Type type = value.GetType();
			if (type.IsValueType && Placeholders.IsSerializableData(type) && depth <= 7)
			{
				// A serializable struct (a boxed copy): its references pointed at the clones as well.
				CopyFields(value, value, map, depth + 1);
				return value;
			}
			if (type.IsValueType || depth > 7)
			{
				return value;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element = CopyValue(item, map, depth + 1);
					list.Add(element == Unserialized ? item : element);
				}
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
				{
					copy = ctor.Invoke(null);
				}
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return type.Assembly == typeof(Object).Assembly ? value : Unserialized;
		}
	}
}
