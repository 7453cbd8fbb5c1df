/*
 * Covers downloading from start to finish. The first test runs against a local game server from
 * the title through the download scene. It checks that the manager and the saved cache both hold
 * the master version unpacked from a bundled dummy resource. The second serves two zipped assets
 * from an HttpListener on a free local port: one valid, and one whose zip bytes don't match the
 * hash in its row. It checks fetching, caching, repeated loading and error reporting. Zipped
 * builds the asset rows, and Missing turns the callback-based cache check into a blocking call.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using GameServer;
using Ionic.Zip;
using MsgPack;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class DownloadTests
{
	[Fact]
	public void Download_LoadsAndCachesTheMasterData_ThenGoesOnIntoTheGame()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			MasterDataManager.ClearCache();
			TitleStage.Title();
			TutorialManager.Initialize(RuntimeData.UserID);
			string next = TutorialManager.GetNextProgressSceneName();

			TitleStage.NextScene<DownloadTopController>("Download_Top_01");
			TitleScene.GotoDownloadScene();
			// The download scene ends by loading the scene the tutorial names as next, so reaching
			// it means the download is done; up to 3000 frames are allowed.
			Assert.True(EngineLoop.RunUntil(() => next == SceneManager.LoadingSceneName, 3000));

			// The expected version is read directly from the dummy resource with MsgPack,
			// independent of what the manager parsed.
			int version = new ObjectPacker().Unpack<ResponseData_DownloadMasterData>(Resources.Load<TextAsset>("Dummy/DummyMasterData").bytes).current_master_version;
			Assert.Equal(version, MasterDataManager.MasterVersion);
			// What the next launch finds: the master tables cached, and the assets of that version.
			Assert.True(SaveDataAccessor<SDMasterCache>.Load());
			Assert.Equal(version, SaveDataAccessor<SDMasterCache>.Data.version);
			Assert.Equal(version, SaveDataAccessor<SDMasterCache>.Data.asset_cache_version);
			Assert.Contains(SaveDataAccessor<SDMasterCache>.Data.files, f => "constant" == f.name);
		}
	}

	[Fact]
	public void Assets_AreFetchedWhenMissing_KeptByTheirHash_AndABrokenOneIsReported()
	{
		// The resource server: a zipped asset, and one whose bytes aren't what its hash says.
		byte[] content = { 1, 2, 3, 4 };
		var zipped = new MemoryStream();
		using (var zip = new ZipFile())
		{
			zip.AddEntry("a.bin", content);
			zip.Save(zipped);
		}
		var files = new Dictionary<string, byte[]> { { "/a.zip", zipped.ToArray() }, { "/b.zip", new byte[] { 9 } } };
		var listener = new HttpListener();
		string url = "http://127.0.0.1:" + TitleStage.FreePort() + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// Closing the listener in the finally block makes GetContext throw
				// HttpListenerException, which ends this background loop.
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				byte[] body = files[context.Request.Url.AbsolutePath];
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		try
		{
			TestGame.Start(url);
			NetworkSetting.UseNetworkInfo.resUrl = url;
			AssetData a = Zipped("a", content, files["/a.zip"]);
			// b's row records the hash of a single byte 8, while the server sends byte 9 for
			// /b.zip, so b's download fails its hash check.
			AssetData b = Zipped("b", content, new byte[] { 8 });
			// The cache directory is removed so that a counts as missing even if an earlier run
			// cached it.
			if (Directory.Exists(DWResources.AssetCacheDirectory))
			{
				Directory.Delete(DWResources.AssetCacheDirectory, true);
			}

			Assert.Equal(new[] { a }, Missing(a));
			var notified = new List<DownloadAssetEvent.NotifyType>();
			var events = new DownloadAssetEvent { OnNotify = (type, asset, args) => notified.Add(type) };
			DWResources.DownloadAndCacheAssetList(new[] { a }, events);
			Assert.True(EngineLoop.RunUntil(() => notified.Contains(DownloadAssetEvent.NotifyType.Complete), 3000));
			Assert.Equal(content, File.ReadAllBytes(DWResources.AssetCacheDirectory + a.FileName));
			Assert.Empty(Missing(a));
			// The cached file loads as often as it is unloaded and asked for again.
			for (int i = 0; i < 2; i++)
			{
				DWResources.LoadedAssetBundle loaded = null;
				DWResources.LoadAssetBundle(a, bundle => loaded = bundle);
				Assert.True(EngineLoop.RunUntil(() => null != loaded, 300));
				Assert.Equal(content, loaded.Bytes);
				DWResources.UnloadAssetBundle(a.BundleName);
			}

			AssetData failed = null;
			events.OnError = (type, asset, args) => { failed = asset; return true; };
			notified.Clear();
			DWResources.DownloadAndCacheAssetList(new[] { b }, events);
			Assert.True(EngineLoop.RunUntil(() => null != failed, 3000));
			// Once the error is reported the download is cancelled, and five more frames let any
			// late Complete notification arrive before the checks.
			DWResources.CancelDownloadAndCacheAssetList();
			EngineLoop.RunFrames(5);
			Assert.Same(b, failed);
			Assert.DoesNotContain(DownloadAssetEvent.NotifyType.Complete, notified);
			Assert.False(File.Exists(DWResources.AssetCacheDirectory + b.FileName));
		}
		finally
		{
			listener.Close();
		}
	}

	/// <summary>An asset row as the master gives it: a zip to fetch holding the asset's file.</summary>
	static AssetData Zipped(string name, byte[] content, byte[] zip)
	{
		return new AssetData
		{
			AssetType = AssetData.Type.ZipArchive,
			BundleName = name + ".bin",
			FileName = name + ".bin",
			Hash = SystemUtility.ComputeHashMD5(content),
			Size = content.Length,
			DownloadFileList = new[] { new AssetData.DownloadFile { FileType = AssetData.Type.ZipArchive, Path = name + ".zip", Hash = SystemUtility.ComputeHashMD5(zip) } },
		};
	}

	static AssetData[] Missing(AssetData asset)
	{
		AssetData[] missing = null;
		// The check reports through a callback; the list it hands back holds the assets not yet
		// cached, for example [a] before the download and empty after it.
		DWResources.CheckCachedAssetList(new[] { asset }, null, list => missing = list, false);
		Assert.True(EngineLoop.RunUntil(() => null != missing, 300));
		return missing;
	}
}
