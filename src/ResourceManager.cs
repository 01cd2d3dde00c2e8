/*
 * Wraps the framework's asynchronous asset loader so callers pass one callback that receives the
 * loaded object, or null when loading fails. A null callback is skipped. UnLoadAsset passes a
 * non-null object back to the same resource component.
 */
using GameFramework.Resource;
using System;
using UnityEngine;

public class ResourceManager
{
    public static void Load(string path,Action<System.Object> CallBack)
    {
        GameEntry.Resource.LoadAsset(path, new LoadAssetCallbacks(
            (assetName, asset, duration, userData) =>
            {
                if (CallBack!=null)
                {
                    CallBack(asset);
                }
            },
            (assetName, status, errorMessage, userData) =>
            {
                // Only this overload logs failures; the typed overload reports them just through
                // the null callback.
                Debug.LogError("资源加载失败  status ：" + status + "   errorMessage : " + errorMessage+ "   assetName:"+ assetName);
                if (CallBack != null)
                {
                    CallBack(null);
                }
            }));
    }

    public static void Load(string path,Type type,Action<System.Object> CallBack)
    {

        GameEntry.Resource.LoadAsset(path, type,new LoadAssetCallbacks(
            (assetName, asset, duration, userData) =>
            {
                // Asking for a Sprite but receiving a Texture2D yields a new sprite covering the
                // whole texture with a centered pivot. For example, a 256x128 texture gives
                // Rect(0,0,256,128) and pivot (0.5,0.5).
                if (typeof(Sprite)==type && asset.GetType() == typeof(Texture2D))
                {
                    Texture2D texture = asset as Texture2D;
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    if (CallBack != null)
                    {
                        CallBack(sprite);
                    }
                    return;
                }
                if (CallBack != null)
                {
                    CallBack(asset);
                }
            },
            (assetName, status, errorMessage, userData) =>
            {
                if (CallBack != null)
                {
                    CallBack(null);
                }
            }));
    }

    public static void UnLoadAsset(System.Object obj)
    {
        if (obj!=null)
        {
            GameEntry.Resource.UnloadAsset(obj);
        }
    }
}
