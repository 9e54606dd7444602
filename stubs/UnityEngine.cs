// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's
// scripts call, enough for them to run in a console program. Scenes are names, nothing is drawn,
// and what the engine would show is a line on standard output.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Objects here outlive every scene load, since loading a level destroys nothing.
		public static void DontDestroyOnLoad (Object target)
		{
		}
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject;

		public static void print (object message)
		{
			Debug.Log(message);
		}
	}

	public class GameObject : Object
	{
		public bool activeSelf { get; private set; } = true;
		List<MonoBehaviour> components = new List<MonoBehaviour>();

		// Nothing here looks an object up by its name, so the name is not kept.
		public GameObject (string name)
		{
		}

		// Attaches the component and runs its Awake, as the engine does.
		public T AddComponent<T> () where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Run(component, "Awake");
			return component;
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		// Runs the named method, private ones too, on each of this object's components.
		public void SendMessage (string methodName)
		{
			foreach (MonoBehaviour component in components.ToArray())
			{
				Run(component, methodName);
			}
		}

		static void Run (MonoBehaviour component, string methodName)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			System.Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Debug.Log("Loaded level " + name);
		}

		public static void OpenURL (string url)
		{
			Debug.Log("Opening URL " + url);
		}
	}
}
