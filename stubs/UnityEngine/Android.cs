// Part of the stand-in for the Unity engine: AndroidJavaClass / AndroidJavaObject, reaching C# classes named like the Java ones.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The C# type whose full name is the Java class name (the Plugins assembly holds the activity stand-in).</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly Type type;

		public AndroidJavaClass(string className) : base(null)
		{
			try { Assembly.Load("Plugins"); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((type = a.GetType(className)) != null) return;
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		/// <summary>The static field or property of that name.</summary>
		public T GetStatic<T>(string fieldName)
		{
			const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = type.GetField(fieldName, all);
			if (f != null) return (T)f.GetValue(null);
			PropertyInfo p = type.GetProperty(fieldName, all);
			if (p != null) return (T)p.GetValue(null);
			throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
		}
	}

	/// <summary>Wraps a C# object; Call invokes its method of that name through reflection.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly object target;

		public AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		object Invoke(string methodName, object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					try { return m.Invoke(target, args); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		public void Dispose() { }
	}
}
