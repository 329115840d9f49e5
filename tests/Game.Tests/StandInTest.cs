using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app afresh on the engine stand-in, with its own empty PlayerPrefs folder.</summary>
public abstract class StandInTest : IDisposable
{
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
}
