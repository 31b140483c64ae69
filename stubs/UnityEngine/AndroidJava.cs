// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass (not the engine's code): there is no Java
// VM; a Java class name is bound to a C# type with AndroidJavaClass.Register, and calls reach that type's methods,
// fields and properties by name through reflection: CallStatic the static ones, Call and Get an object's own.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal static Dictionary<string, Type> s_Classes = new Dictionary<string, Type>();
		const BindingFlags kAll = BindingFlags.Public | BindingFlags.NonPublic;

		internal Type m_Type;
		internal object m_Object;

		internal AndroidJavaObject(Type type)
		{
			m_Type = type;
		}

		internal static Type Bind(string className)
		{
			Type t;
			if (!s_Classes.TryGetValue(className, out t))
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		object Invoke(string methodName, BindingFlags flags, object[] args)
		{
			if ((flags & BindingFlags.Instance) != 0 && m_Object == null)
				throw new Exception("java.lang.NoSuchMethodError: " + methodName + " is not a method of the class object");
			foreach (MethodInfo m in m_Type.GetMethods(flags))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke((flags & BindingFlags.Static) != 0 ? null : m_Object, BindingFlags.DoNotWrapExceptions, null, args, null);
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		object GetMember(string name, BindingFlags flags)
		{
			object target = (flags & BindingFlags.Static) != 0 ? null : m_Object;
			FieldInfo f = m_Type.GetField(name, flags);
			if (f != null)
				return f.GetValue(target);
			PropertyInfo p = m_Type.GetProperty(name, flags);
			if (p != null)
				return p.GetValue(target);
			throw new Exception("java.lang.NoSuchFieldError: " + name);
		}

		// a returned C# object comes back wrapped when an AndroidJavaObject is asked for
		static ReturnType Wrap<ReturnType>(object v)
		{
			if (typeof(ReturnType) == typeof(AndroidJavaObject) && v != null && !(v is AndroidJavaObject))
			{
				AndroidJavaObject o = new AndroidJavaObject(v.GetType());
				o.m_Object = v;
				return (ReturnType)(object)o;
			}
			return v == null ? default(ReturnType) : (ReturnType)v;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, kAll | BindingFlags.Instance, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(methodName, kAll | BindingFlags.Static, args)); }
		public FieldType Get<FieldType>(string fieldName) { return Wrap<FieldType>(GetMember(fieldName, kAll | BindingFlags.Instance)); }

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Bind(className))
		{
		}

		// host side: which C# type stands for a Java class
		public static void Register(string javaClassName, Type csType)
		{
			s_Classes[javaClassName] = csType;
		}
	}
}
