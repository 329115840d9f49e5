// Stand-in for the Google Play OBB downloader plugin: the game's data ships inside this build, so
// the downloader is available and the main expansion file is present; nothing is downloaded.
using UnityEngine;

public interface IGooglePlayObbDownloader
{
	string PublicKey { get; set; }
	string GetExpansionFilePath();
	string GetMainOBBPath();
	string GetPatchOBBPath();
	void FetchOBB();
}

public static class GooglePlayObbDownloadManager
{
	private class Downloader : IGooglePlayObbDownloader
	{
		public string PublicKey { get; set; }

		public string GetExpansionFilePath()
		{
			return Application.persistentDataPath + "/obb/" + Application.identifier;
		}

		public string GetMainOBBPath()
		{
			return GetExpansionFilePath() + "/main." + Application.identifier + ".obb";
		}

		/// <summary>There is no patch file.</summary>
		public string GetPatchOBBPath() { return null; }

		public void FetchOBB() { Debug.Log("OBB: the main expansion file is present, nothing to fetch"); }
	}

	private static readonly Downloader downloader = new Downloader();

	public static IGooglePlayObbDownloader GetGooglePlayObbDownloader() { return downloader; }

	public static bool IsDownloaderAvailable() { return true; }
}
