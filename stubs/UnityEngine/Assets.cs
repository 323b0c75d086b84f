// Stand-in for Unity's assets and loading: Resources (read from the Resources/ folder beside the
// game's assembly), TextAsset, AudioClip, AudioSource, AsyncOperation, WaitForSeconds and WWW
// (file:// addresses only; any other address answers with an error and nothing is sent).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		float m_endTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		/// <summary>True for the clip's length in game time after Play.</summary>
		public bool isPlaying { get { return clip != null && Time.time < m_endTime; } }

		public void Play()
		{
			m_endTime = Time.time + (clip == null ? 0f : clip.length);
			Debug.Log("play: " + (clip == null ? "nothing" : clip.name) + " at volume " + volume);
		}

		public void Stop()
		{
			m_endTime = 0f;
		}

		public void Pause()
		{
			m_endTime = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("sfx: " + (clip == null ? "nothing" : clip.name) + " at volume " + volumeScale * volume);
		}
	}

	public class AsyncOperation
	{
		internal int m_doneFrame;

		public bool isDone { get { return Player.frameCount >= m_doneFrame; } }
	}

	public sealed class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
			Debug.Log("www: " + url);
			if (url.StartsWith("file://"))
			{
				try
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				}
				catch (IOException e)
				{
					error = e.Message;
				}
			}
			else
			{
				error = "no network in this build: " + url;
			}
			if (bytes == null)
			{
				bytes = new byte[0];
			}
		}

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public void Dispose()
		{
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// path.txt gives a TextAsset, path.wav an AudioClip, path.mesh a blank mesh prefab (a
		/// GameObject outside the scene with a MeshFilter and a MeshRenderer); missing gives null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object asset;
			if (!s_cache.TryGetValue(key, out asset))
			{
				asset = Read(Path.Combine(AppContext.BaseDirectory, "Resources", path), systemTypeInstance);
				if (asset != null)
				{
					asset.name = Path.GetFileName(path);
				}
				s_cache[key] = asset;
			}
			return asset;
		}

		static Object Read(string file, Type type)
		{
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
			{
				return new TextAsset(File.ReadAllText(file + ".txt"));
			}
			if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
			{
				return new AudioClip { length = WavLength(File.ReadAllBytes(file + ".wav")) };
			}
			if ((typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) && File.Exists(file + ".mesh"))
			{
				GameObject prefab = new GameObject(Path.GetFileName(file), true);
				Mesh mesh = new Mesh();
				mesh.name = file;
				prefab.AddComponent<MeshFilter>().sharedMesh = mesh;
				prefab.AddComponent<MeshRenderer>();
				return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			return null;
		}

		/// <summary>The data chunk's size over the format chunk's bytes per second.</summary>
		static float WavLength(byte[] wav)
		{
			int bytesPerSecond = 0;
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, i, 4);
				if (id == "fmt ")
				{
					bytesPerSecond = BitConverter.ToInt32(wav, i + 16);
				}
				else if (id == "data" && bytesPerSecond > 0)
				{
					return (float)BitConverter.ToInt32(wav, i + 4) / bytesPerSecond;
				}
			}
			return 0f;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { m_doneFrame = Player.frameCount + 1 };
		}
	}
}
