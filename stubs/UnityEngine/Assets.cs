// A stand-in for the Unity engine (not Unity's code): textures, resources, animation, colliders, shaders and asset bundles.
// A stand-in asset bundle is a zip archive; each entry is an asset named by its file name without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal Texture2D(string name)
		{
			this.name = name;
		}
	}

	public class Shader : Object
	{
	}

	public class Collider : Component
	{
	}

	public static class Resources
	{
		// Reads the resources shipped beside the program, in its Resources folder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, name + ".*").Any())
				return null;
			return new Texture2D(name);
		}
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		string _playing;

		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.ContainsKey(name))
					_states[name] = new AnimationState();
				return _states[name];
			}
		}

		public bool Play()
		{
			_playing = clip.name;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return _playing == name;
		}
	}

	public class AssetBundle : Object
	{
		ZipArchive _archive;

		internal AssetBundle(byte[] bytes)
		{
			_archive = new ZipArchive(new MemoryStream(bytes));
		}

		public Object Load(string name)
		{
			if (_archive == null || !_archive.Entries.Any(e => Path.GetFileNameWithoutExtension(e.Name) == name))
				return null;
			return new Texture2D(name);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			_archive.Dispose();
			_archive = null;
		}
	}
}
