//用于下载网络图片，以及使用缓存
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Receiver for downloaded textures. IsActive is checked just before delivery, and TextureComplete
/// may receive null when the URL is empty or the load fails.
/// </summary>
public interface IDownTexture
{
    bool IsActive();
    void TextureComplete(string url, Texture2D texture);
}

/// <summary>
/// Tracks one URL: its cache file path, the texture once loaded, and the receivers still waiting
/// for it.
/// </summary>
public class DownTextureVO
{
    private string url;
    private string path;
    private Texture2D texture;
    private List<IDownTexture> callbackList = new List<IDownTexture>();
    private List<IDownTexture> sendList = new List<IDownTexture>();

    public DownTextureVO(string path, string url, IDownTexture callback)
    {
        this.url = url;
        // The cache file name is the cache folder plus the hash code of the URL string, so the
        // same URL maps to the same file name.
        this.path = path + url.GetHashCode();
        this.AddCallback(callback);
    }

    public string Path
    {
        get
        {
            return this.path;
        }
    }

    public string Url
    {
        get
        {
            return this.url;
        }
    }

    public bool HasCallback
    {
        get { return this.callbackList != null && this.callbackList.Count > 0; }
    }

    public void AddCallback(IDownTexture callback)
    {
        if (callback == null)
        {
            return;
        }
        // A receiver already in the list is not added again, so it gets a single delivery.
        if (this.callbackList.Count == 0 || this.callbackList.IndexOf(callback) == -1)
        {
            this.callbackList.Add(callback);
        }
    }

    public bool HasTexture
    {
        get
        {
            return this.texture != null;
        }
    }

    public void SendCallback(Texture2D texture)
    {
        // A null texture keeps whatever was stored before, and receivers are still notified.
        if (texture != null)
        {
            this.texture = texture;
        }
        this.SendCallback();
    }


    public void SendCallback()
    {
        if (!this.HasCallback)
        {
            return;
        }
        // Receivers move to sendList and the pending list is cleared before any callback runs.
        // This way each receiver is served once, and one that re-registers inside TextureComplete
        // waits for a later round. Inactive receivers are dropped without a call.
        this.sendList.Clear();
        this.sendList.AddRange(this.callbackList);
        this.callbackList.Clear();
        for (int i = 0; i < sendList.Count; i++)
        {
            IDownTexture t = this.sendList[i];
            if (t != null && t.IsActive())
            {
                t.TextureComplete(this.url, this.texture);
            }
        }
    }
}

/// <summary>
/// Singleton created on first use on its own GameObject. It caches images under
/// persistentDataPath/ImageCache and serves requests from a coroutine loop.
/// </summary>
public class TextureTool : MonoBehaviour
{
    private static TextureTool mInstance;

    private string path;
    private Dictionary<string, DownTextureVO> dataDic = new Dictionary<string, DownTextureVO>();
    private List<DownTextureVO> dataList = new List<DownTextureVO>();

    private static TextureTool Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("TextureTool").AddComponent<TextureTool>();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    private void Init()
    {
        // The folder must exist before UpdateDown writes PNG files into it.
        path = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        StartCoroutine(this.UpdateDown());
    }


    public static void DownTexture(string url, IDownTexture callback)
    {
        TextureTool.Instance.AddDownTexture(url, callback);
    }

    private void AddDownTexture(string url, IDownTexture callback)
    {
        // An empty URL is answered at once with a null texture and is never queued.
        if (string.IsNullOrEmpty(url))
        {
            if (callback != null)
            {
                callback.TextureComplete(url, null);
            }
            return;
        }
        DownTextureVO data;
        // A URL that already has its texture is answered at once. Otherwise the receiver waits for
        // the loop, which picks up new entries at the end of its next pass.
        if (this.dataDic.TryGetValue(url, out data))
        {
            data.AddCallback(callback);
            if (data.HasTexture)
            {
                data.SendCallback();
            }
        }
        else
        {
            this.dataDic.Add(url, new DownTextureVO(this.path, url, callback));
        }
    }



    private IEnumerator UpdateDown()
    {
        // Each pass waits a frame and serves every queued entry from disk or the network. It then
        // rebuilds the queue from all entries that still have waiting receivers.
        while (true)
        {
            yield return 1;
            for (int i = 0; i < dataList.Count; i++)
            {
                DownTextureVO dataVO = this.dataList[i];
                if (dataVO.HasTexture)
                {
                    dataVO.SendCallback();
                }
                else
                {
                    WWW www = null;
                    Texture2D texture = null;
                    // The disk cache is tried first, and a read error falls through to a network
                    // download.
                    if (File.Exists(dataVO.Path)) //读取本地
                    {
                        www = new WWW("file://" + dataVO.Path);
                        yield return www;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            texture = www.texture;
                        }
                        else
                        {
                            www.Dispose();
                            www = null;
                        }
                    }
                    if (www == null)//下载图片
                    {
                        www = new WWW(dataVO.Url);
                        yield return www;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            texture = www.texture;
                            // Waits one more frame after the download before encoding and writing
                            // the PNG cache file.
                            yield return 1;
                            System.IO.File.WriteAllBytes(dataVO.Path, texture.EncodeToPNG());
                        }
                    }
                    www.Dispose();
                    // After a failed download the texture stays null, so receivers get null unless
                    // an earlier texture was stored.
                    dataVO.SendCallback(texture);
                }
            }
            this.dataList.Clear();
            foreach (DownTextureVO t in this.dataDic.Values)
            {
                if (t.HasCallback)
                {
                    this.dataList.Add(t);
                }
            }
        }
    }
}
