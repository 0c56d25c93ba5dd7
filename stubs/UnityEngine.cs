// Stand-in for the engine (a host, not rebuilt) and the device's Java side: only the members the
// game's code calls.
using System;
using System.Buffers.Binary;
using System.IO;

namespace UnityEngine {
	public class Object {
		public string name;

		public override string ToString() {
			return name;
		}
	}

	public class MonoBehaviour : Object {
	}

	public class GameObject : Object {
		public GameObject(string name) {
			this.name = name;
		}

		// A component takes its GameObject's name.
		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			component.name = name;
			return component;
		}
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
	}

	public enum RuntimePlatform {
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// Set by the host.
		public static string dataPath;
		public static string streamingAssetsPath;
	}

	public static class Resources {
		// Reads <dataPath>/Resources/<path>.png; the size comes from the PNG's IHDR header.
		public static Object Load(string path) {
			string file = Application.dataPath + "/Resources/" + path + ".png";
			if (!File.Exists(file)) {
				return null;
			}
			byte[] png = File.ReadAllBytes(file);
			return new Texture2D {
				name = Path.GetFileName(path),
				width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
				height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)),
			};
		}
	}

	// The device's Java side: each call is printed on one line.
	public class AndroidJavaObject {
		protected string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public void Call(string methodName, params object[] args) {
			Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}

		public void CallStatic(string methodName, params object[] args) {
			Call(methodName, args);
		}

		// A static field stands for an object named after it, such as the game's activity.
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject {
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}
	}
}
