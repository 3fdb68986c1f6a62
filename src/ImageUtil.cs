/*
 * Keeps a name-keyed cache of sprites gathered from every AtlasMap asset in one Resources folder,
 * plus the list of those atlases. Lookups try the cache first and on a miss call LoadAll, which
 * reloads only when nothing has loaded yet or the cache is empty, then look again. LoadAllAync
 * does the same loading as a coroutine spread over frames. HasLoaded, atlasMapCache and imageCache
 * are shared by all of these.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

internal class __ImageCache
{
    //图片的名字
    public string spriteName;
    //缓存的图片
    public Sprite sprite;
}
public static class ImageUtil
{
    static List<AtlasMap> atlasMapCache = new List<AtlasMap>();

    // 防止主线程的重复加载
    static bool HasLoaded = false;
    //图片所有的缓存map
	static Dictionary<string, __ImageCache> imageCache = new Dictionary<string, __ImageCache>();

    //要所有使用的UGUI的图片，必须在这里登记
    internal static void LoadAll()
    {
		if (!HasLoaded || imageCache.Count <= 0)
		{
			AtlasMap[] atlasMaps = Resources.LoadAll<AtlasMap>("UIPrefabs/Atals/");
			// With no atlases found it returns without touching the caches or HasLoaded, so the
			// next lookup tries again.
			if (atlasMaps == null || atlasMaps.Length == 0)
				return;

			if (atlasMaps.Length > 0)
			{
				atlasMapCache.Clear();
			}

			foreach (var atlasMap in atlasMaps)
			{
				atlasMapCache.Add(atlasMap);
				foreach (Sprite sp in atlasMap.Sprites)
				{
					if (sp != null)
					{
						__ImageCache imageData = new __ImageCache()
						{
							spriteName = sp.name,
							sprite = sp,
						};
						// Only atlasMapCache is cleared; sprite entries are overwritten by name,
						// so with duplicate names across atlases the last atlas wins and names
						// from earlier loads remain.
						imageCache[sp.name] = imageData;
					}
				}
			}

			HasLoaded = true;
		}
    }

    internal static System.Collections.IEnumerator LoadAllAync()
    {
        if (HasLoaded && imageCache.Count > 0)
        {
            yield break;
        }
            
        AtlasMap[] atlasMaps = Resources.LoadAll<AtlasMap>("UIPrefabs/Atals/");
        // Yields after the resource load, after each atlas and at the end, so a caller running it
        // with StartCoroutine resumes it over several frames.
        yield return 1;
        
        if (atlasMaps == null || atlasMaps.Length == 0)
            yield break;
        
        if (atlasMaps.Length > 0)
        {
            atlasMapCache.Clear();
        }
        
        foreach (var atlasMap in atlasMaps)
        {
            atlasMapCache.Add(atlasMap);
            foreach (Sprite sp in atlasMap.Sprites)
            {
                if (sp != null)
                {
                    __ImageCache imageData = new __ImageCache()
                    {
                        spriteName = sp.name,
                        sprite = sp,
                    };
                    imageCache[sp.name] = imageData;
                }
            }
            yield return 1;
        }

        HasLoaded = true;
        yield return 1;

    }

    //通过名字得到图像组件
    public static Sprite GetSprite(string imageName)
    {
		__ImageCache imageData = null;
		// A null name makes TryGetValue throw; an unknown name costs one LoadAll call and then
		// gives null.
		if (!imageCache.TryGetValue(imageName, out imageData))
		{
			LoadAll();
			//找到对应的图片
			imageCache.TryGetValue(imageName, out imageData);
        }

		if (imageData != null)
		{
			return imageData.sprite;
		}
		return null;
    }


    //读取这个图集内的所有散件
    public static List<Sprite> GetSpritesAt(string folderName)
    {
		LoadAll();
        foreach (var map in atlasMapCache)
        {
            if (map.mAtalsName == folderName)
            {
                return map.Sprites;
            }
        }
		return null;
    }

    public static List<Sprite> GetSpriteWithPrefix(string prefix)
    {
        List<Sprite> res = new List<Sprite>();
        LoadAll();
        // Collects every cached name starting with prefix, in dictionary order; an empty list
        // means no match.
        var keyList = imageCache.Keys.GetEnumerator();
        while (keyList.MoveNext())
        {
            if (keyList.Current.StartsWith(prefix))
            {
                res.Add(imageCache[keyList.Current].sprite);
            }
        }
        return res;
    }

    //是否有这个图像资源
    public static bool HasImage(string imageName)
    {
        return GetSprite(imageName) != null;
    }

    //为了方便使用，直接挂在image上的设置图片函数
    public static void SetSprite(this Image image, string spriteName)
    {
		__ImageCache imageData = null;
		if (!imageCache.TryGetValue(spriteName, out imageData))
			{
				LoadAll();
				//找到对应的图片
				imageCache.TryGetValue(spriteName, out imageData);
		}

        // An unknown name clears the image's sprite rather than leaving the old one.
        if (imageData == null)
            image.sprite = null;
        else
            image.sprite = imageData.sprite;
    }


}
