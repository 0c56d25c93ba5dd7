using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: sets its paths from the main script's folder, builds the scene's
/// objects and starts them, the XGame first.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string script = Path.GetFullPath(args[0]);
		Application.dataPath = Path.GetDirectoryName(script);
		Application.streamingAssetsPath = Application.dataPath + "/StreamingAssets";

		XGame game = new GameObject("XGame").AddComponent<XGame>();
		game.mainScript = script;
		XView view = new GameObject("View").AddComponent<XView>();
		view.EventRoot = new GameObject("EventRoot");
		view.luaFunction = "OnView";
		XScene scene = new GameObject("Scene").AddComponent<XScene>();
		scene.luaFunction = "OnScene";
		try {
			game.Start();
			view.Start();
			scene.Start();
		} catch (Exception e) {
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		return 0;
	}
}
