/*
 * Loads textures into UITexture widgets, either through ResourceManager.Load or from an asset
 * bundle, depending on BuildSetting._useResources. A lazily created singleton component runs the
 * loading coroutines and sits under a persistent PlatformControllerBase object. The shared static
 * _ResourceCheck_Name list lets only one load per bundle name run at a time: each load waits while
 * its name is listed, adds it, assigns the texture, then removes it. A ten-second connection timer
 * calls ResourceManager.FailedWaitforConnect unless FinishWaitforConnect stops it first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using GodLib;

public class ResourceLoader : MonoBehaviour
{
    private static ResourceLoader s_Instance = null;

    [HideInInspector]
    public static List<string> _ResourceCheck_Name = new List<string>();

    public static ResourceLoader instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as null, so a destroyed instance
            // is found again or recreated.
            if (!s_Instance)
            {
                s_Instance = FindObjectOfType(typeof(ResourceLoader)) as ResourceLoader;
                if (!s_Instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "ResourceLoader";
                    s_Instance = obj.AddComponent(typeof(ResourceLoader)) as ResourceLoader;

                    // Only a newly created loader is marked to survive scene loads.
                    DontDestroyOnLoad(s_Instance);

                }
            }

            return s_Instance;
        }
    }

    public void Init()
    {
    }

    void Awake()
    {
        // Base GameObject
        GameObject _platform = GameObject.Find("PlatformControllerBase");

        if (_platform == null)
        {
            _platform = new GameObject("PlatformControllerBase");
            DontDestroyOnLoad(_platform);
        }

        _platform.transform.localPosition = Vector3.zero;
        _platform.transform.localScale = Vector3.one;
        _platform.transform.localRotation = Quaternion.identity;

        transform.parent = _platform.transform;
    }

    public void Load_Texture(string textureName, UITexture texture2D, bool Perfect = false)
    {
        MLog.Log(string.Format("Load_Texture: textureName:{0}", textureName));

        if (BuildSetting._useResources)
        {
            StartCoroutine(Load_Resource_Texture(textureName, texture2D, Perfect));
        }
        else
        {
            StartCoroutine(Load_AssetBundle_Texture(textureName, texture2D, Perfect));
        }
    }

    #region API
    public IEnumerator Load_Resource_Texture(string textureName, UITexture texture2D, bool Perfect = false)
    {
        textureName = textureName.ToLower();
        // The bundle name is the lowercased path up to the first slash, so "UI/Icon" gives "ui". A
        // name without a slash makes IndexOf return -1, and Substring then throws.
        string bundleName = textureName.Substring(0, textureName.IndexOf("/"));
        while (_ResourceCheck_Name.Contains(bundleName))
            yield return null;

        // With a null target the name is never added, and the Remove below finds nothing to
        // remove.
        if (texture2D != null)
        {
            _ResourceCheck_Name.Add(bundleName);

            MLog.Log(string.Format("bundleName:{0}, textureName:{1}", bundleName, textureName));
            texture2D.mainTexture = ResourceManager.Load(textureName) as Texture2D;

            if (Perfect)
                texture2D.MakePixelPerfect();
        }

        _ResourceCheck_Name.Remove(bundleName);
    }

    public IEnumerator Load_AssetBundle_Texture(string textureName, UITexture texture2D, bool Perfect = false)
    {
        textureName = textureName.ToLower();
        string bundleName = textureName.Substring(0, textureName.IndexOf("/"));
        while (_ResourceCheck_Name.Contains(bundleName))
            yield return null;

        _ResourceCheck_Name.Add(bundleName);
        yield return null;

        AssetBundle aBundle = ResourceManager.GetAssetBundle(textureName);

        if (aBundle != null)
        {
            // The claim is released before exiting so that loads waiting on this bundle can go on.
            if (!aBundle.Contains(textureName))
            {
                MLog.LogError("Invalid objName : " + textureName + ", in AssetBundle : " + bundleName);
                _ResourceCheck_Name.Remove(bundleName);
                yield break;
            }

            if (texture2D != null)
            {
                texture2D.mainTexture = aBundle.LoadAsset(textureName) as Texture2D;
                if (Perfect)
                    texture2D.MakePixelPerfect();
            }
        }

        _ResourceCheck_Name.Remove(bundleName);
    }
    #endregion

    #region API  - Wait
    public void WaitforConnect()
    {
        // Stopping before starting resets the ten-second timer instead of running two timers at
        // once.
        StopCoroutine("CoWaitforConnect");
        StartCoroutine("CoWaitforConnect");
    }

    IEnumerator CoWaitforConnect()
    {
        yield return new WaitForSeconds(10);

        ResourceManager.FailedWaitforConnect();
    }

    public void FinishWaitforConnect()
    {
        StopCoroutine("CoWaitforConnect");
    }
    #endregion
}
