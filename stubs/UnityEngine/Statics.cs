// Stand-in for the game engine's static services (Unity 4 API): Random (System.Random-backed, the
// int range excludes its upper bound), Time (set by the host's frame loop), Resources (a Texture for
// each image under the Resources folder) and Application's data folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		public static int seed { set { generator = new System.Random(value); } }
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range( int min, int max ) { return max <= min ? min : generator.Next(min, max); }
		public static float Range( float min, float max ) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Resources
	{
		// The project's Resources folder: the first one found above the program.
		public static string folder = Find(AppContext.BaseDirectory, "Resources");

		public static Object Load( string path )
		{
			if ( !File.Exists(Path.Combine(folder, path + ".png")) ) return null;
			return new Texture { name = path };
		}

		public static void UnloadUnusedAssets() { }

		public static string Find( string start, string name )
		{
			for ( DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent ) {
				if ( Directory.Exists(Path.Combine(d.FullName, name)) ) return Path.Combine(d.FullName, name);
			}
			return name;
		}
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create), "NavalCampaign");
	}
}
