// Stand-in of what Unity's serializer gives a new component: empty arrays, lists and strings for its
// serialized fields, and, under a placeholder, blank placeholders for its null object fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class NonSerializedAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

	static class Serialization
	{
		const int MaxPlaceholderDepth = 3;
		[ThreadStatic] static int s_depth;

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(System.NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		internal static void FillDefaults(Component c, bool placeholder)
		{
			for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (placeholder && typeof(Object).IsAssignableFrom(ft) && s_depth < MaxPlaceholderDepth)
					{
						s_depth++;
						try { f.SetValue(c, MakePlaceholder(c, f.Name, ft)); }
						finally { s_depth--; }
					}
					else if (!ft.IsAbstract && !ft.IsInterface && ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Object).IsAssignableFrom(ft))
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		static Object MakePlaceholder(Component owner, string name, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract && type != typeof(Object) && type != typeof(Component)) return null;
				if (type.Assembly == owner.GetType().Assembly && typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
				GameObject go = null;
				foreach (Transform child in owner.transform)
					if (child.name == name) { go = child.gameObject; break; }
				if (go == null)
				{
					go = GameObject.CreatePlaceholder(name);
					go._autoComponents = owner.gameObject._autoComponents;
					go.transform.SetParent(owner.transform, false);
				}
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				if (type == typeof(Transform)) return go.transform;
				if (type == typeof(Component)) return go.transform;
				return go.GetComponents(type).FirstOrDefault() ?? go.AddComponent(type);
			}
			if (type.IsAbstract) return null;
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null) return null;
			var asset = (Object)ctor.Invoke(null);
			asset.name = name;
			return asset;
		}
	}
}
