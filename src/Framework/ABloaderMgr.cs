/*
 * Loads Unity AssetBundles from files under Application.persistentDataPath that are named after
 * the bundle, caches them by name, and hands out assets by their file name without extension.
 * getBundle loads a missing bundle on demand through addBundles, so getAsset and GetAllAssetNames
 * still work for bundles that Awake did not preload. The dictionary is the shared cache, while
 * assetBundlePath and assetBundle are overwritten on every load. The constructor publishes the
 * first instance through Instance, and later instances keep their own cache.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

namespace Framework
{
public class ABloaderMgr : Mgr
{
    /// <summary>
    /// Keyed by the name passed to addBundles. A name is added only once a bundle object exists, so
    /// ContainsKey serves as the loaded test.
    /// </summary>
    public Dictionary<string, AssetBundle> BundlesDictionary;
    private AssetBundle assetBundle;
    private string assetBundlePath;

    // 单例实例
    private static ABloaderMgr _instance = null;
    public static ABloaderMgr Instance
    {
        get { return _instance; }
    }

    public ABloaderMgr(MainProgram gameMain) : base(gameMain)
    {
        if (BundlesDictionary == null)
        {
            BundlesDictionary = new Dictionary<string, AssetBundle>();
        }

        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Preloads four bundles. A missing file only logs an error, so startup goes on and a later
    /// getBundle call tries that file again.
    /// </summary>
    public override void Awake()
    {
        // 确保字典已初始化
        if (BundlesDictionary == null)
        {
            BundlesDictionary = new Dictionary<string, AssetBundle>();

        }

        // 加载必需的资源包

            addBundles("characterimg");
        addBundles("bgm");
        addBundles("triggerclip");
        addBundles("dia");

    }

    private void setPath(string bundleName)
    {
        // Example: bundleName "bgm" gives <persistentDataPath>/bgm, a file with no extension.
        assetBundlePath = System.IO.Path.Combine(Application.persistentDataPath, bundleName);
    }

    public void addBundles(string name)
    {
        // 检查是否已加载
        if (BundlesDictionary.ContainsKey(name))
        {
            Debug.Log("AssetBundle '" + name + "' 已经加载过了");
            return;
        }

        setPath(name);

        // 检查Unity是否已加载该资源包，避免重复加载
        if (IsBundleAlreadyLoaded(name))
        {
            Debug.LogWarning("AssetBundle '" + name + "' 已经被Unity内部加载，跳过加载");
            return;
        }

        // 检查文件是否存在
        if (!System.IO.File.Exists(assetBundlePath))
        {
            Debug.LogError("AssetBundle文件不存在: " + assetBundlePath);
            return;
        }

        // A null result or a thrown exception is logged and leaves the cache unchanged, so the
        // next getBundle call for the name retries the file.
        try
        {
            // 加载AssetBundle
            assetBundle = AssetBundle.LoadFromFile(assetBundlePath);

            if (assetBundle != null)
            {
                BundlesDictionary.Add(name, assetBundle);
                Debug.Log("成功加载AssetBundle: " + name);
            }
            else
            {
                Debug.LogError("加载AssetBundle失败: " + name);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("加载AssetBundle时出错 " + name + ": " + e.Message);
        }
    }

    // 检查AssetBundle是否已被Unity加载
    private bool IsBundleAlreadyLoaded(string bundleName)
    {
        // Matches Unity's loaded bundles by their name property. A match is also added to the
        // cache, so addBundles returns early and getBundle still finds the bundle.
        AssetBundle[] loadedBundles = AssetBundle.GetAllLoadedAssetBundles();
        foreach (var bundle in loadedBundles)
        {
            if (bundle.name == bundleName)
            {
                // 如果字典中没有，但Unity已加载，则记录
                if (!BundlesDictionary.ContainsKey(bundleName))
                {
                    BundlesDictionary.Add(bundleName, bundle);
                }
                return true;
            }
        }
        return false;
    }

    // 获取指定名称的AssetBundle
    public AssetBundle getBundle(string name)
    {
        // Looks in the cache, then tries one load and looks again. Null comes back only when that
        // load failed.
        if (BundlesDictionary.ContainsKey(name))
        {
            return BundlesDictionary[name];
        }

        Debug.LogWarning("资源包 '" + name + "' 未加载，尝试加载...");
        addBundles(name);

        // 再次检查
        if (BundlesDictionary.ContainsKey(name))
        {
            return BundlesDictionary[name];
        }

        Debug.LogError("加载资源包失败: " + name);
        return null;
    }

    // 获取指定名称的資源（object类型）
    public object getAsset(string bundleName, string assetName)
    {
        AssetBundle bundle = getBundle(bundleName);

        if (bundle == null)
        {
            Debug.LogError("获取资源包失败: " + bundleName);
            return null;
        }

        // 获取资源包中所有资源
        string[] assetNames = bundle.GetAllAssetNames();

        // Compares the name against each entry's file name without folder or extension,
        // case-sensitively, and loads the first match. Example: entry "assets/sfx/hit.wav" matches
        // assetName "hit".
        foreach (string name in assetNames)
        {
            // 获取文件名（不含扩展名）
            string currentAssetName = System.IO.Path.GetFileNameWithoutExtension(name);

            if (assetName == currentAssetName)
            {
                return bundle.LoadAsset(name);
            }
        }

        Debug.LogError("在资源包 '" + bundleName + "' 中未找到资源: " + assetName);
        return null;
    }


    // 获取指定名称的资源（泛型方法）
    public T getAsset<T>(string bundleName, string assetName) where T : Object
    {
        AssetBundle bundle = getBundle(bundleName);

        if (bundle == null)
        {
            Debug.LogError("获取资源包失败: " + bundleName);
            return null;
        }

        string[] assetNames = bundle.GetAllAssetNames();

        // 遍历查找资源
        foreach (string name in assetNames)
        {
            string currentAssetName = System.IO.Path.GetFileNameWithoutExtension(name);

            if (assetName == currentAssetName)
            {
                // 尝试加载指定类型的资源
                T asset = bundle.LoadAsset<T>(name);
                // Only the first name match is tried. If it is not a T, the method returns null
                // without checking later entries that have the same name.
                if (asset != null)
                {
                    return asset;
                }
                else
                {
                    Debug.LogError("资源类型不匹配: 期望 " + typeof(T).Name + ", 但实际类型不同");
                    return null;
                }
            }
        }

        Debug.LogError("在资源包 '" + bundleName + "' 中未找到资源: " + assetName);
        return null;
    }

    // 获取资源包中所有资源名称
    public string[] GetAllAssetNames(string bundleName)
    {
        AssetBundle bundle = getBundle(bundleName);
        if (bundle != null)
        {
            return bundle.GetAllAssetNames();
        }
        // A bundle that cannot be loaded yields an empty array, not null.
        return new string[0];
    }

    // 释放指定名称的资源包
    public void UnloadBundle(string bundleName, bool unloadAllLoadedObjects = false)
    {
        // Unknown names are ignored. With unloadAllLoadedObjects false, assets already loaded from
        // the bundle stay alive.
        if (BundlesDictionary.TryGetValue(bundleName, out AssetBundle bundle))
        {
            bundle.Unload(unloadAllLoadedObjects);
            BundlesDictionary.Remove(bundleName);
            Debug.Log("已释放资源包: " + bundleName);
        }
    }

    // 释放所有资源包
    public void UnloadAllBundles(bool unloadAllLoadedObjects = false)
    {
        foreach (var bundle in BundlesDictionary)
        {
            if (bundle.Value != null)
            {
                bundle.Value.Unload(unloadAllLoadedObjects);
            }
        }
        // Clearing happens after the loop, because removing entries while enumerating a Dictionary
        // throws.
        BundlesDictionary.Clear();
        Debug.Log("已释放所有资源包");
    }

    // 检查资源包是否已加载
    public bool IsBundleLoaded(string bundleName)
    {
        return BundlesDictionary.ContainsKey(bundleName);
    }


    public void OnSceneUnloaded()
    {
    }
   
}
}
