// Stand-in for Unity's device and platform classes: Application, PlayerPrefs (kept in a text
// file in persistentDataPath), Time (a fixed 1/60 s frame), Screen, SystemInfo, Input, Debug,
// AndroidJavaClass and AndroidJavaObject (calls are only logged) and the attributes the game uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		French,
		German,
		Italian,
		Portuguese,
		Russian,
		Spanish
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static string persistentDataPath
		{
			get
			{
				string path = Player.dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "JigsawGame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>From the LANG variable; English unless it names one of the other languages.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				string[] codes = { "en", "fr", "de", "it", "pt", "ru", "es" };
				int index = Array.FindIndex(codes, c => lang.StartsWith(c));
				return index < 0 ? SystemLanguage.English : (SystemLanguage)index;
			}
		}

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Player.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("open url: " + url);
		}

		public static void Quit()
		{
			Debug.Log("quit");
			Player.Quit();
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							s_values[parts[0]] = int.Parse(parts[1]);
						}
					}
				}
				return s_values;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return Player.frameCount / 60f; } }
	}

	public static class Screen
	{
		public static int width { get { return Player.screenWidth; } }
		public static int height { get { return Player.screenHeight; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
		public static string operatingSystem { get { return Player.operatingSystem; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>A touch; position is in pixels from the bottom-left corner.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static KeyCode[] s_keys = new KeyCode[0];

		internal static void SetFrame(Touch[] touches, KeyCode[] keys)
		{
			s_touches = touches;
			s_keys = keys;
		}

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Array.IndexOf(s_keys, key) >= 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Break()
		{
			Console.WriteLine("Debug.Break");
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("java: " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(ReturnType);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("java: " + m_className + "." + fieldName);
			if (typeof(FieldType) == typeof(AndroidJavaObject))
			{
				return (FieldType)(object)new AndroidJavaObject(m_className + "." + fieldName);
			}
			return default(FieldType);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		public RequireComponent(Type requiredComponent)
		{
			m_type = requiredComponent;
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
