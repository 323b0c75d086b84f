// Stand-in for Unity's Object.Instantiate of a GameObject: copies the hierarchy with its
// components. Engine components copy all their state but links marked [NonSerialized]; the game's
// components copy their serialised fields (public or [SerializeField]), as Unity does. References
// to objects inside the copied hierarchy are pointed at their copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			foreach (Object o in map.Values)
			{
				if (o is GameObject)
				{
					((GameObject)o).m_isAsset = false;
					Player.Register((GameObject)o);
				}
			}
			foreach (Object o in map.Values)
			{
				if (o is Component)
				{
					Player.Added((Component)o);
				}
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			// Built as an asset so it is not registered until the whole copy is ready.
			GameObject go = new GameObject(source.name, true);
			go.m_activeSelf = source.m_activeSelf;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(source.m_components[i].GetType(), true);
				c.m_gameObject = go;
				go.m_components.Add(c);
				map[source.m_components[i]] = c;
			}
			foreach (Transform child in source.transform.m_children)
			{
				CloneTree(child.gameObject, map).transform.parent = go.transform;
			}
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsInitOnly)
					{
						continue;
					}
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
					{
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.name = from.name;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null && map.ContainsKey(o))
			{
				return map[o];
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length && copy.Rank == 1; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}
	}
}
