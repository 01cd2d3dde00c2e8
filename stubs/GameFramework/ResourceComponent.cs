// Stand-in for Unity Game Framework's ResourceComponent (assets are files): served by no registry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using GameFramework.Resource;
using NLayer;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private List<ResourceEntry> m_UpdateList = new List<ResourceEntry>();

        public ResourceMode ResourceMode { get; set; }
        public string UpdatePrefixUri { get; set; }

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks)
        {
            LoadAsset(assetName, null, loadAssetCallbacks);
        }

        // On a later frame; in Updatable mode the persistent copy first, else <project root>/<asset name>; the extension picks the kind.
        public void LoadAsset(string assetName, Type assetType, LoadAssetCallbacks loadAssetCallbacks)
        {
            // The assetType argument is not used here.
            float start = Time.realtimeSinceStartup;
            Post(() =>
            {
                string file = Path.Combine(Application.persistentDataPath, assetName);
                if (ResourceMode != ResourceMode.Updatable || !File.Exists(file)) file = Path.Combine(Application.dataPath, "..", assetName);
                if (!File.Exists(file))
                {
                    loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.NotExist, "Can not find asset '" + assetName + "'.", null);
                    return;
                }
                object asset;
                try
                {
                    asset = ReadAsset(file);
                }
                catch (Exception e)
                {
                    loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.AssetError, "Can not read asset '" + assetName + "': " + e.Message, null);
                    return;
                }
                loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, Time.realtimeSinceStartup - start, null);
            });
        }

        // Nothing is pooled here, so an unloaded engine asset is released at once.
        public void UnloadAsset(object asset)
        {
            UnityEngine.Object unityAsset = asset as UnityEngine.Object;
            if (unityAsset != null) UnityEngine.Object.DestroyImmediate(unityAsset);
        }

        public void InitResources(InitResourcesCompleteCallback initResourcesCompleteCallback)
        {
            // Nothing is read here, and the callback only follows a frame later; Game Framework
            // first reads the package's version list.
            Post(() => initResourcesCompleteCallback());
        }

        // Finds the resourcelist.json entries ({name, length, hash: md5}) whose persistent copy is missing or differs.
        public void CheckResources(CheckResourcesCompleteCallback checkResourcesCompleteCallback)
        {
            string listUri = UpdatePrefixUri.TrimEnd('/') + "/resourcelist.json";
            string root = Application.persistentDataPath;
            Task.Run(async () =>
            {
                List<ResourceEntry> list = new List<ResourceEntry>();
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(await Download(listUri, null)))
                    {
                        foreach (JsonElement item in doc.RootElement.EnumerateArray())
                        {
                            ResourceEntry entry = new ResourceEntry
                            {
                                Name = item.GetProperty("name").GetString(),
                                Length = item.GetProperty("length").GetInt32(),
                                Hash = item.GetProperty("hash").GetString().ToLowerInvariant()
                            };
                            string local = Path.Combine(root, entry.Name);
                            // A file is judged here only by the MD5 of its whole content; Game
                            // Framework compares lengths and CRC32 hash codes from its version
                            // lists.
                            if (!File.Exists(local) || Md5(File.ReadAllBytes(local)) != entry.Hash) list.Add(entry);
                        }
                    }
                }
                catch (Exception e)
                {
                    Post(() => Debug.LogError("Check resources from '" + listUri + "' failed: " + e.Message));
                    list.Clear();
                }
                Post(() =>
                {
                    m_UpdateList = list;
                    long total = 0;
                    foreach (ResourceEntry entry in list) total += entry.Length;
                    // removedCount is always 0 and the zip total equals the plain total here, as
                    // the list gives one length per file; Game Framework reports both from its
                    // version list.
                    checkResourcesCompleteCallback(list.Count > 0, 0, list.Count, total, total);
                });
            });
        }

        // Downloads what the last CheckResources found, one file at a time, each up to 3 tries.
        public void UpdateResources(UpdateResourcesCompleteCallback updateResourcesCompleteCallback)
        {
            const int Tries = 3;
            List<ResourceEntry> list = m_UpdateList;
            string prefix = UpdatePrefixUri.TrimEnd('/');
            string root = Application.persistentDataPath;
            Task.Run(async () =>
            {
                bool result = true;
                foreach (ResourceEntry entry in list)
                {
                    string uri = prefix + "/" + entry.Name;
                    bool done = false;
                    for (int retry = 1; retry <= Tries && !done; retry++)
                    {
                        Raise(new ResourceUpdateStartEventArgs { Name = entry.Name });
                        try
                        {
                            byte[] bytes = await Download(uri, n => Raise(new ResourceUpdateChangedEventArgs { Name = entry.Name, CurrentLength = n }));
                            string hash = Md5(bytes);
                            if (hash != entry.Hash) throw new InvalidDataException("MD5 " + hash + " differs from the list's " + entry.Hash + ".");
                            string path = Path.Combine(root, entry.Name);
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            File.WriteAllBytes(path, bytes);
                            Raise(new ResourceUpdateSuccessEventArgs { Name = entry.Name, ZipLength = bytes.Length });
                            done = true;
                        }
                        catch (Exception e)
                        {
                            Raise(new ResourceUpdateFailureEventArgs { Name = entry.Name, DownloadUri = uri, RetryCount = retry, TotalRetryCount = Tries, ErrorMessage = e.Message });
                        }
                    }
                    result &= done;
                }
                Post(() => updateResourcesCompleteCallback(result));
            });
        }

        private static object ReadAsset(string file)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (extension == ".prefab") return PrefabFile.Load(file);
            if (extension == ".mp3")
            {
                using (MpegFile mp3 = new MpegFile(file))
                {
                    // The clip gets the mp3's channels, rate and length but no samples, since no
                    // data is set on it; an AudioClip loaded through Game Framework holds the
                    // decoded audio.
                    return AudioClip.Create(name, (int)(mp3.Length / mp3.Channels / sizeof(float)), mp3.Channels, mp3.SampleRate, false);
                }
            }
            byte[] bytes = File.ReadAllBytes(file);
            if (extension == ".png" || extension == ".jpg")
            {
                Texture2D texture = new Texture2D(2, 2) { name = name };
                texture.LoadImage(bytes);
                return texture;
            }
            return new TextAsset(bytes) { name = name };
        }

        // Reads an http(s), file:// or path address, reporting the length so far per chunk (at least once).
        private static async Task<byte[]> Download(string uri, Action<int> progress)
        {
            string url = EngineHost.MapUrl(uri);
            bool web = url.StartsWith("http://") || url.StartsWith("https://");
            using (Stream stream = web ? await s_Http.GetStreamAsync(url) : File.OpenRead(url.StartsWith("file://") ? new Uri(url).LocalPath : url))
            {
                MemoryStream memory = new MemoryStream();
                byte[] buffer = new byte[65536];
                int n;
                do
                {
                    n = await stream.ReadAsync(buffer, 0, buffer.Length);
                    memory.Write(buffer, 0, n);
                    if (progress != null && (n > 0 || memory.Length == 0)) progress((int)memory.Length);
                }
                while (n > 0);
                return memory.ToArray();
            }
        }

        private static string Md5(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        }

        private sealed class ResourceEntry
        {
            public string Name;
            public int Length;
            public string Hash;
        }
    }
}
