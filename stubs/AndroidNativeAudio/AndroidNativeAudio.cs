// Stand-in for the Android Native Audio plugin: keeps the pool, the loaded files and the playing
// streams with their volumes, as the plugin's sound pool would; no sound is made.
using System;
using System.Collections.Generic;

public static class AndroidNativeAudio
{
	private class Stream
	{
		public float volume;
		public bool paused;
	}

	private static int poolSize;
	private static readonly List<string> files = new List<string>();
	private static readonly Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
	private static int nextStreamID = 1;

	public static void makePool(int maxStreams = 16)
	{
		poolSize = maxStreams;
		streams.Clear();
	}

	/// <summary>Gives the id of the loaded file.</summary>
	public static int load(string audioFile, bool usePersistentDataPath = false, Action<int> callback = null)
	{
		files.Add(audioFile);
		int fileID = files.Count;
		if (callback != null)
			callback(fileID);
		return fileID;
	}

	/// <summary>Gives the id of the new stream, or 0 when the file id is unknown.</summary>
	public static int play(int fileID, float leftVolume = 1, float rightVolume = -1, int priority = 1, int loop = 0, float rate = 1)
	{
		if (fileID < 1 || fileID > files.Count)
			return 0;
		// A full pool drops its oldest stream, as a sound pool does.
		if (streams.Count >= poolSize && streams.Count > 0)
		{
			int oldest = int.MaxValue;
			foreach (int id in streams.Keys)
				oldest = Math.Min(oldest, id);
			streams.Remove(oldest);
		}
		int streamID = nextStreamID++;
		streams[streamID] = new Stream { volume = leftVolume };
		return streamID;
	}

	public static void pause(int streamID)
	{
		Stream stream;
		if (streams.TryGetValue(streamID, out stream))
			stream.paused = true;
	}

	public static void stop(int streamID)
	{
		streams.Remove(streamID);
	}

	public static void setVolume(int streamID, float leftVolume, float rightVolume = -1)
	{
		Stream stream;
		if (streams.TryGetValue(streamID, out stream))
			stream.volume = leftVolume;
	}
}
