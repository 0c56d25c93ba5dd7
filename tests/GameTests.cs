using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using Xunit;

// Each test runs the example's start on a main script of its own in a new data folder.
public class GameTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own temporary folder.
	/// </summary>
	private readonly string dir = Directory.CreateTempSubdirectory().FullName;

	// fails(f, ...) asserts that calling f raises a Lua error, and gives its message.
	private const string Prelude = "local function fails(f, ...) local ok, e = pcall(f, ...) assert(not ok, 'no error') return e end\n";

	private string Run(string lua, int exitCode = 0) {
		string script = Path.Combine(dir, "main.lua");
		File.WriteAllText(script, Prelude + lua);
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetError(output);
		int code = Program.Main(new[] { script });
		Assert.True(code == exitCode, output.ToString());
		return output.ToString();
	}

	// Writes the header of a PNG of that size under Resources/, all that the engine reads of it.
	private void Png(string path, int width, int height) {
		// The first 16 bytes are the header before the size; Resources.Load reads the width at
		// offset 16 and the height at offset 20.
		byte[] png = new byte[24];
		new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(png, 0);
		BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
		BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
		string file = Path.Combine(dir, "Resources", path + ".png");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, png);
	}

	// Each call that reached the device stand-in is printed on a line of its own.
	private static void AssertPrinted(string output, params string[] lines) {
		foreach (string line in lines) {
			// The trailing newline makes a match end at the line's end, so "vibrate()" does not
			// match inside "vibrate(200, short)".
			Assert.Contains(line + "\n", output);
		}
	}

	[Fact]
	public void StartSeesTheClassesAndReportsMissingFunctions() {
		// No OnView is defined, so the view's start only reports it and the run still exits with
		// 0.
		string output = Run("for _, n in ipairs{'XPluginSDK', 'XResource', 'XScene', 'XUtil', 'XView'} do assert(type(_G[n]) == 'table', n) end");
		Assert.Contains("Lua function OnView not found", output);
	}

	[Fact]
	public void ScriptErrorExitsWithLuasMessage() {
		Assert.Contains("main.lua:2: boom", Run("error('boom')", 1));
	}

	[Fact]
	public void ClassesRefuseConstructionAndNameTheirType() {
		Run("for _, n in ipairs{'XPluginSDK', 'XResource', 'XScene', 'XUtil', 'XView'} do\n"
			+ " assert(fails(_G[n].New) == n .. ' class does not have a constructor function')\n"
			+ " assert(tostring(_G[n].GetClassType()) == n)\n"
			+ "end");
	}

	[Fact]
	public void EqualityComparesTheObjects() {
		// Both reads push the same object id; equality goes through the metatable's __eq, not
		// userdata identity.
		Run("assert(XPluginSDK.Instance == XPluginSDK.Instance)\n"
			+ "assert(XPluginSDK.Instance ~= XUtil.GetClassType())");
	}

	[Fact]
	public void WrongArgumentsRaiseLuaErrors() {
		// A call with '.' instead of ':' passes no receiver, so OnStartLevel('level-3') counts one
		// argument against the two it needs.
		Run("assert(fails(XUtil.Platform, 1) == 'expected 0 arguments, got 1')\n"
			+ "assert(fails(XUtil.Encode, 'a', 1) == 'bad argument #1: number expected, got string')\n"
			+ "assert(fails(XPluginSDK.Instance.OnStartLevel, 'level-3') == 'expected 2 arguments, got 1')\n"
			+ "assert(fails(XPluginSDK.OnStartLevel, 'x', 'level-3') == 'bad argument #1: XPluginSDK expected, got string')\n"
			+ "assert(fails(XPluginSDK.Instance.AddBannerAd, XPluginSDK.Instance, 'top') == 'bad argument #2: boolean expected, got string')\n"
			+ "assert(fails(XResource.Load) == 'expected 1 arguments, got 0')\n"
			+ "assert(fails(XUtil.TextureIsOk, 'x') == 'bad argument #1: Texture expected, got string')");
	}

	[Fact]
	public void EncodePacksTwoNumbers() {
		// (1 << 16) | 3 is 65536 + 3 = 65539; with 2.9 the test expects the fraction cut, giving 2
		// << 16 = 131072.
		Run("assert(XUtil.Encode(1, 3) == 65539 and math.type(XUtil.Encode(1, 3)) == 'integer')\n"
			+ "assert(XUtil.Encode(2.9, 0) == 131072)");
	}

	[Fact]
	public void PathForWWWFollowsThePlatform() {
		string path = dir + "/StreamingAssets/data/a.bytes";
		Run($"assert(XUtil.Platform() == 'LinuxPlayer')\nassert(XUtil.PathForWWW('data/a.bytes') == 'file://{path}')");
		// Restored in finally so later tests see LinuxPlayer again.
		Application.platform = RuntimePlatform.Android;
		try {
			Run($"assert(XUtil.Platform() == 'Android')\nassert(XUtil.PathForWWW('data/a.bytes') == '{path}')");
		} finally {
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}

	[Fact]
	public void LoadedTexturesAreCheckedBySize() {
		Png("icons/big", 64, 32);
		// 8x8 is the size TextureIsOk treats as a failed load.
		Png("icons/error", 8, 8);
		Run("local big = XResource.Load('icons/big')\n"
			+ "assert(tostring(big) == 'big' and XUtil.TextureIsOk(big))\n"
			+ "assert(not XUtil.TextureIsOk(XResource.Load('icons/error')))\n"
			+ "assert(XResource.Load('icons/none') == nil and not XUtil.TextureIsOk(nil))");
	}

	[Fact]
	public void AndroidCallsReachTheDevice() {
		string output = Run("XUtil.CallAndroidStaticFunc('com.game.Tools', 'vibrate', 200, 'short')\n"
			+ "XUtil.CallAndroidStaticFunc('com.game.Tools', 'vibrate')\n"
			+ "XUtil.CallAndroidInstanceFunc('com.game.Share', 'shareText', 'hello')\n"
			+ "XUtil.CallAndroidActivityFunc('showToast', 'hi there')");
		// The activity's class name starts with the UnityPlayer class, so only its tail,
		// currentActivity, is matched.
		AssertPrinted(output, "com.game.Tools.vibrate(200, short)", "com.game.Tools.vibrate()", "com.game.Share.shareText(hello)", "currentActivity.showToast(hi there)");
	}

	[Fact]
	public void SdkStartUpAndLevelEventsReachTheActivity() {
		string output = Run("local sdk = XPluginSDK.Instance\n"
			+ "sdk:OnInitTD('td-app-7', 'channel-9') sdk:OnInitBugly('bugly-3', 'v1.2') sdk:OnStartLevel('level-1')\n"
			+ "sdk:OnFinishLevel('level-1', true) sdk:OnFinishLevel('level-2', false)");
		// Booleans print through their .NET text, True and False.
		AssertPrinted(output, "currentActivity.OnInitTD(td-app-7, channel-9)", "currentActivity.OnInitBugly(bugly-3, v1.2)", "currentActivity.OnStartLevel(level-1)",
			"currentActivity.OnFinishLevel(level-1, True)", "currentActivity.OnFinishLevel(level-2, False)");
	}

	[Fact]
	public void AdsReachTheActivity() {
		string output = Run("local sdk = XPluginSDK.Instance\nsdk:OnInitAdview('adkey-5') sdk:AddBannerAd(true) sdk:RequestAndShowInstl()");
		AssertPrinted(output, "currentActivity.OnInitAdview(adkey-5)", "currentActivity.AddBannerAd(True)", "currentActivity.RequestAndShowInstl()");
	}

	[Fact]
	public void ViewsAndScenesReachTheirFunctions() {
		// Main starts the view before the scene, so OnScene can compare against the view that
		// OnView stored.
		string output = Run("function OnView(v)\n"
			+ " view = v\n"
			+ " assert(tostring(v.EventRoot) == 'EventRoot' and tostring(v:GetClassType()) == 'XView')\n"
			+ " assert(fails(function() return XView.EventRoot end):find('unknown member name EventRoot$'))\n"
			+ "end\n"
			+ "function OnScene(s)\n"
			+ " assert(tostring(s:GetClassType()) == 'XScene' and s == s and s ~= view and view ~= s)\n"
			+ "end");
		Assert.DoesNotContain("not found", output);
	}
}
