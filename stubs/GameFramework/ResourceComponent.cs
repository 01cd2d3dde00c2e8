// Stand-in for Unity Game Framework's ResourceComponent: Game Framework is served by no registry. An asset is the
// file <project root>/<asset name> (an updated copy under persistentDataPath first), loaded on a later frame;
// updates come from a resource list at UpdatePrefixUri (http(s), file:// or a folder) into persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private List<ResourceEntry> m_UpdateList = new List<ResourceEntry>();

        public ResourceMode ResourceMode { get; set; }
        public string UpdatePrefixUri { get; set; }
        public int UpdateRetryCount { get; set; } = 3;

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks)
        {
            LoadAsset(assetName, null, loadAssetCallbacks);
        }

        // The asset type is not checked: the file's extension decides what is made (callers convert).
        public void LoadAsset(string assetName, Type assetType, LoadAssetCallbacks loadAssetCallbacks)
        {
            float start = Time.realtimeSinceStartup;
            Post(() =>
            {
                string file = Path.Combine(Application.persistentDataPath, assetName);
                if (!File.Exists(file)) file = Path.Combine(Application.dataPath, "..", assetName);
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

        // Nothing is cached, so there is nothing to release.
        public void UnloadAsset(object asset)
        {
        }

        // Package mode: the files are already in place.
        public void InitResources(InitResourcesCompleteCallback initResourcesCompleteCallback)
        {
            Post(() => initResourcesCompleteCallback());
        }

        // Reads <UpdatePrefixUri>/resourcelist.json ([{"name", "length", "hash": md5 hex}]); an entry needs an update
        // when its copy under persistentDataPath is missing or differs.
        public void CheckResources(CheckResourcesCompleteCallback checkResourcesCompleteCallback)
        {
            string listUri = UpdatePrefixUri.TrimEnd('/') + "/resourcelist.json";
            string root = Application.persistentDataPath;
            Task.Run(async () =>
            {
                List<ResourceEntry> list = new List<ResourceEntry>();
                string error = null;
                try
                {
                    byte[] json;
                    using (Stream stream = await Open(listUri))
                    {
                        json = await ReadAll(stream, null);
                    }
                    using (JsonDocument doc = JsonDocument.Parse(json))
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
                            if (!File.Exists(local) || Md5(File.ReadAllBytes(local)) != entry.Hash) list.Add(entry);
                        }
                    }
                }
                catch (Exception e)
                {
                    error = "Check resources from '" + listUri + "' failed: " + e.Message;
                    list.Clear();
                }
                Post(() =>
                {
                    if (error != null) Debug.LogError(error);
                    m_UpdateList = list;
                    long total = 0;
                    foreach (ResourceEntry entry in list) total += entry.Length;
                    checkResourcesCompleteCallback(list.Count > 0, 0, list.Count, total, total);
                });
            });
        }

        // Downloads what the last CheckResources found, one file at a time, each up to UpdateRetryCount tries.
        public void UpdateResources(UpdateResourcesCompleteCallback updateResourcesCompleteCallback)
        {
            List<ResourceEntry> list = m_UpdateList;
            string prefix = UpdatePrefixUri.TrimEnd('/');
            string root = Application.persistentDataPath;
            int tries = UpdateRetryCount;
            Task.Run(async () =>
            {
                bool result = true;
                foreach (ResourceEntry entry in list)
                {
                    string uri = prefix + "/" + entry.Name;
                    string path = Path.Combine(root, entry.Name);
                    bool done = false;
                    for (int retry = 0; retry < tries && !done; retry++)
                    {
                        int triesBefore = retry;
                        Post(() => Raise(new ResourceUpdateStartEventArgs { Name = entry.Name, DownloadPath = path, DownloadUri = uri, ZipLength = entry.Length, RetryCount = triesBefore }));
                        try
                        {
                            byte[] bytes;
                            using (Stream stream = await Open(uri))
                            {
                                bytes = await ReadAll(stream, n => Post(() => Raise(new ResourceUpdateChangedEventArgs { Name = entry.Name, DownloadPath = path, DownloadUri = uri, CurrentLength = n, ZipLength = entry.Length })));
                            }
                            string hash = Md5(bytes);
                            if (hash != entry.Hash) throw new GameFrameworkException("MD5 " + hash + " differs from the list's " + entry.Hash + ".");
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            File.WriteAllBytes(path, bytes);
                            Post(() => Raise(new ResourceUpdateSuccessEventArgs { Name = entry.Name, DownloadPath = path, DownloadUri = uri, Length = bytes.Length, ZipLength = bytes.Length }));
                            done = true;
                        }
                        catch (Exception e)
                        {
                            Post(() => Raise(new ResourceUpdateFailureEventArgs { Name = entry.Name, DownloadUri = uri, RetryCount = triesBefore + 1, TotalRetryCount = tries, ErrorMessage = e.Message }));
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
            byte[] bytes = File.ReadAllBytes(file);
            if (extension == ".png" || extension == ".jpg")
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                texture.name = name;
                return texture;
            }
            if (extension == ".mp3" || extension == ".ogg") return AudioClip.Create(name, 0, 1, 44100, false);
            if (extension == ".wav") return CreateWavClip(name, bytes);
            return new TextAsset(bytes) { name = name };
        }

        // Walks the RIFF chunks for the format (channels, rate, bits) and the data size.
        private static AudioClip CreateWavClip(string name, byte[] wav)
        {
            int channels = 1, frequency = 44100, bits = 16, dataLength = 0;
            for (int i = 12; i + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, i + 10);
                    frequency = BitConverter.ToInt32(wav, i + 12);
                    bits = BitConverter.ToInt16(wav, i + 22);
                }
                else if (id == "data")
                {
                    dataLength = Math.Min(size, wav.Length - i - 8);
                }
                i += 8 + size + (size & 1);
            }
            return AudioClip.Create(name, dataLength / (channels * bits / 8), channels, frequency, false);
        }

        private static async Task<Stream> Open(string uri)
        {
            string url = EngineHost.MapUrl(uri);
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                HttpResponseMessage response = await s_Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync();
            }
            return File.OpenRead(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
        }

        // Reads to the end, reporting the length so far after each chunk (at least once).
        private static async Task<byte[]> ReadAll(Stream stream, Action<int> progress)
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
