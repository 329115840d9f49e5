using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app afresh on the engine stand-in, with its own empty PlayerPrefs folder.
/// A test that begins with <c>if (RunInFreshApp()) return;</c> runs in a fresh copy of the game's
/// assemblies, so every static (singletons, flags, SDK events) starts as in a new process.</summary>
public abstract class StandInTest : IDisposable
{
	static bool insideFreshApp = false;
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected StandInTest()
	{
		Environment.SetEnvironmentVariable("STANDIN_PERSISTENT_DATA_PATH", dataPath);
		Host.echoLog = false;
		Host.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>Runs the calling test in a fresh app and answers true; inside the fresh app it answers false, and the test goes on.</summary>
	protected bool RunInFreshApp(object[] arguments = null, [CallerMemberName] string test = "")
	{
		if (insideFreshApp) return false;
		var app = new FreshApp();
		try
		{
			var tests = app.LoadFromAssemblyName(GetType().Assembly.GetName());
			tests.GetType(nameof(StandInTest)).GetField(nameof(insideFreshApp), BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			var type = tests.GetType(GetType().FullName);
			var instance = (IDisposable)Activator.CreateInstance(type);
			try { type.GetMethod(test).Invoke(instance, arguments); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			finally { instance.Dispose(); }
		}
		finally { app.Unload(); }
		return true;
	}

	/// <summary>The game's, the stand-ins', the example's and these tests' assemblies loaded anew; the rest is shared.</summary>
	class FreshApp : AssemblyLoadContext
	{
		static readonly string[] own = { "Game", "Stubs", "Example", typeof(StandInTest).Assembly.GetName().Name };

		public FreshApp() : base(isCollectible: true) { }

		protected override Assembly Load(AssemblyName name) =>
			Array.IndexOf(own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}
}
