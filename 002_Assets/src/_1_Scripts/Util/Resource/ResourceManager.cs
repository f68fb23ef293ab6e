/*
 * Manages the game's asset bundles, its language choice and a cache of loaded resources, all
 * through static state. At start, CheckInternalBundle reads a zipped JSON manifest from
 * StreamingAssets, or a copy cached in PlayerPrefs, and InstallInternalBundle loads the bundles it
 * lists. CheckUpdateBundle then fetches the server manifest for the current patch version and
 * keeps only bundles whose stored version differs. DownloadProcess runs DownloadUpdateBundle until
 * every kept bundle is loaded or one fails. Loaded bundles go into a name-to-bundle table, and a
 * second table maps each asset path to its bundle, so Load can find an asset by path alone.
 * Per-bundle CRC and version, the last applied versions and the cached manifest persist in
 * PlayerPrefs; a failure sets a flag that wipes them on the next start and shows a restart popup.
 * When BuildSetting._useResources is set, or a path contains ExcludeAssetBundle, loading goes
 * through Resources instead.
 */
using GodLib;
using ICSharpCode.SharpZipLib.Zip;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ResourceManager
{
    #region BundleInfo

    /// <summary>
    /// One manifest entry: the bundle name, its version number, the CRC passed to Unity's cache
    /// loader and its size, which is summed for download progress. Equals compares all four fields
    /// and reads the argument's fields directly, so it needs a non-null argument.
    /// </summary>
    public class BundleInfo : IEquatable<BundleInfo>
    {
        public string bundleName = string.Empty;

        public int version;

        public uint crc;

        /// <summary>
        /// Stays 0 when the manifest entry has no size value, because LoadBundleInfoList only
        /// parses size when it is present.
        /// </summary>
        public uint size;

        public BundleInfo()
        {
        }

        public bool Equals(BundleInfo other)
        {
            return this.bundleName == other.bundleName && this.version == other.version && this.crc == other.crc && this.size == other.size;
        }
    }
    #endregion

    /// <summary>
    /// Pairs a path with the Resources.LoadAsync request started for it, so FinalizeLoadAsync can
    /// store the finished asset under that same path.
    /// </summary>
    public class AsyncLoadingItem
    {
        public ResourceRequest _request;

        public string _path = string.Empty;

        public AsyncLoadingItem()
        {
        }
    }

    #region ENUM
    /// <summary>
    /// LT_BEGIN and LT_KOREAN share the value 0, so a test for LT_BEGIN is a test for Korean.
    /// GetLanguage turns each value into the short code used in folder names, URLs and PlayerPrefs.
    /// </summary>
    public enum LANGUAGE_TYPE
    {
        LT_BEGIN = 0,
        LT_KOREAN = 0,
        LT_ENGLISH = 1,
        LT_JAPANESE = 2,
        LT_CHINESE = 3,
        LT_TAIWAN = 4,
        LT_MAX = 5
    }

    /// <summary>
    /// DownloadProcess sets DOWNLOAD, LOADING and FINISH. DownloadUpdateBundle and
    /// FailedWaitforConnect set FAILED, and that value also ends DownloadProcess's wait loop.
    /// </summary>
    public enum DOWNLOAD_STATE
    {
        NONE,
        INSTALL_FILE,
        DOWNLOAD,
        LOADING,
        FINISH,
        FAILED
    }
    #endregion

    public const int MAX_DOWNLOAD_CORUTINE_COUNT = 5;
    private const int MAX_REBOOT_COUNT_FOR_CACHE_CLEAR = 3;
    public static DOWNLOAD_STATE DownloadState { get; set; }

    /// <summary>
    /// Manifest file name, shared by the StreamingAssets path and the server URL. The file is a zip
    /// whose first entry holds the JSON manifest.
    /// </summary>
    private static string _bundleInfoFileName = "patch_result.assetbundle";

    /// <summary>
    /// Loaded bundles keyed by lowercased bundle name. Every add goes through AddBundleToTable,
    /// which also advances the progress counters.
    /// </summary>
    private static Dictionary<string, AssetBundle> _bundleTable = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Maps an asset path, lowercased and cut at its first dot, to the lowercased name of the
    /// bundle that holds it. Each AddBundleNameToTable call rebuilds it from scratch.
    /// </summary>
    private static Dictionary<string, string> _bundleNameTable = new Dictionary<string, string>();

    /// <summary>
    /// Entries from the active local manifest. CheckInternalBundle fills it and
    /// InstallInternalBundle walks it.
    /// </summary>
    private static List<BundleInfo> _internalBundleInfoList = new List<BundleInfo>();

    /// <summary>
    /// Holds only bundles whose stored version differs from the server manifest.
    /// DownloadUpdateBundle removes entries from the front as it processes them.
    /// </summary>
    private static List<BundleInfo> _updateBundleInfoList = new List<BundleInfo>();

    /// <summary>
    /// Set by DownloadProcess once no download is left to do. IsReady also requires data and
    /// strings to have loaded.
    /// </summary>
    private static bool _isReady = false;

    /// <summary>
    /// Set as soon as DownloadUpdateBundle takes a bundle. It makes DownloadProcess restart through
    /// the clearing scene instead of marking ready.
    /// </summary>
    private static bool _useDownload = false;

    /// <summary>
    /// AddBundleToTable increments _curBundleCount for every bundle it adds, and DownloadProcess
    /// waits until that count equals this total.
    /// </summary>
    private static int _totalBundleCount = 0;

    private static int _curBundleCount = 0;

    /// <summary>
    /// Sum of the manifest size values of the bundles queued for update; _curDownloadBundleSize
    /// grows by each bundle's size as it loads.
    /// </summary>
    public static long _totalDownloadBundleSize = 0L;

    public static long _curDownloadBundleSize = 0L;

    public static bool _isCheckUpdateBundleError = false;

    public static bool _isCheckedUpdateBundle = false;

    /// <summary>
    /// Set when the server patch version differs from the last applied one. CheckUpdateBundle never
    /// sets it back to false, only Clear does, and DownloadProcess uses it to choose DOWNLOAD over
    /// LOADING.
    /// </summary>
    public static bool _isShowWifiPopup = false;

    /// <summary>
    /// Set when the packaged manifest version differs from LAST_VERSION_INTERNAL. It makes installs
    /// overwrite the stored CRC and version records and use the manifest CRC.
    /// </summary>
    public static bool _isNewInternalBundle = false;

    /// <summary>
    /// True only after CheckInternalBundle succeeds with bundle data. Outside Resources mode,
    /// GetFont falls back to the Resources font while this is false.
    /// </summary>
    public static bool _useBundleInfoCacheData = false;

    public static bool _isInternalBundleFontDataLoaded = false;

    public static bool _isInternalBundleLoaded = false;

    public static int _internalBundleInfoVersion = 0;

    public static string _updateBundleInfoDataString = string.Empty;

    public static string _internalBundleInfoDataString = string.Empty;

    private static int _patchAchieveRate = 0;
    private const int DOWNLOADUPDATEBUNDLE_MAX_RETRY_COUNT = 5;

    /// <summary>
    /// Loaded objects keyed by the exact path string passed to Load, neither lowercased nor keyed
    /// by type. It is only read or written when GameGlobal.UseResourceCaching is on.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> _resCacheTable = new Dictionary<string, UnityEngine.Object>();

    private static List<AsyncLoadingItem> _asyncLoadingList = new List<AsyncLoadingItem>();


    private static ResourceManager.LANGUAGE_TYPE _langType = ResourceManager.LANGUAGE_TYPE.LT_BEGIN;

    public static ResourceManager.LANGUAGE_TYPE LangType
    {
        get
        {
            return _langType;
        }
        set
        {
            // Values that are not members of LANGUAGE_TYPE become LT_BEGIN. The code saved is
            // GetLanguage's, so Korean is stored as kr, which LoadLangType maps back to ko on the
            // next start.
            _langType = (Enum.IsDefined(typeof(ResourceManager.LANGUAGE_TYPE), value) ? value : ResourceManager.LANGUAGE_TYPE.LT_BEGIN);
            PlayerPrefs.SetString("LOCAL_LANGUAGE", ResourceManager.GetLanguage(_langType));
        }
    }

    /// <summary>
    /// Language used to pick localized art folders; it returns the same value as LangType.
    /// </summary>
    public static ResourceManager.LANGUAGE_TYPE ArtLangType
    {
        get
        {
            return _langType;
        }
    }

    /// <summary>
    /// Takes the saved language code, or on first run the controller's current language, normalizes
    /// aliases, then maps the result to a LANGUAGE_TYPE. For example zh-Hant becomes ct and then
    /// LT_TAIWAN, while any unlisted code such as en or fr ends as LT_ENGLISH. Setting LangType
    /// also saves the code, so later starts read it from PlayerPrefs.
    /// </summary>
    public static void LoadLangType()
    {
        string text = string.Empty;
        if (PlayerPrefs.HasKey("LOCAL_LANGUAGE"))
        {
            text = PlayerPrefs.GetString("LOCAL_LANGUAGE");
        }
        else
        {
            text = JoypleController.instance.GetCurrentLanguage();
        }
        // Aliases are folded first so the second chain only has to handle ko, jp, cs and ct. kr is
        // accepted because GetLanguage saves Korean as kr.
        if (text == "kr")
        {
            text = "ko";
        }
        else if (text == "ja")
        {
            text = "jp";
        }
        else if (text == "zt")
        {
            text = "ct";
        }
        else if (text == "zh-Hant")
        {
            text = "ct";
        }
        else if (text == "zh")
        {
            text = "cs";
        }
        else if (text == "zh-Hans")
        {
            text = "cs";
        }
        if (text == "ko")
        {
            LangType = ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
        }
        else if (text == "jp")
        {
            LangType = ResourceManager.LANGUAGE_TYPE.LT_JAPANESE;
        }
        else if (text == "cs")
        {
            LangType = ResourceManager.LANGUAGE_TYPE.LT_CHINESE;
        }
        else if (text == "ct")
        {
            LangType = ResourceManager.LANGUAGE_TYPE.LT_TAIWAN;
        }
        else
        {
            LangType = ResourceManager.LANGUAGE_TYPE.LT_ENGLISH;
        }
    }

    /// <summary>
    /// These codes serve as folder names in StreamingAssets and server paths and as the saved
    /// PlayerPrefs value. LT_ENGLISH and any unlisted value give en.
    /// </summary>
    public static string GetLanguage(ResourceManager.LANGUAGE_TYPE langType)
    {
        switch (langType)
        {
            case ResourceManager.LANGUAGE_TYPE.LT_BEGIN:
                return "kr";
            case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
                return "jp";
            case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
                return "cs";
            case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN:
                return "ct";
            default:
                return "en";
        }
    }

    /// <summary>
    /// In Resources mode every call unloads unused assets and empties the bundle table before it
    /// reports ready. Otherwise it needs the download flag, and DataManager and StringManager must
    /// have finished loading.
    /// </summary>
    public static bool IsReady()
    {
        if (BuildSetting._useResources)
        {
            UnloadUnusedBundle(true);
            _bundleTable.Clear();
            return true;
        }
        return ResourceManager._isReady && DataManager.instance.isLoad && StringManager.Instance().IsLoad;
    }

    public static void SetReady(bool b)
    {
        ResourceManager._isReady = b;
    }

    /// <summary>
    /// Percentage of the current bundle batch already added, computed in AddBundleToTable. It is
    /// fixed at 100 in Resources mode.
    /// </summary>
    public static int GetPatchAchieveRate()
    {
        if (BuildSetting._useResources)
        {
            return 100;
        }
        return ResourceManager._patchAchieveRate;
    }

    /// <summary>
    /// Only calls Resources.UnloadUnusedAssets; bundles in the table stay loaded.
    /// </summary>
    public static void UnloadUnusedBundle(bool unloadAllLoadedObjects = false)
    {
        Resources.UnloadUnusedAssets();
        return;
    }

    /// <summary>
    /// Resets tables, lists, counters and flags so the check and download sequence can run again.
    /// It only drops references: bundles are not unloaded, and the language, the resource cache and
    /// _useBundleInfoCacheData keep their values.
    /// </summary>
    public static void Clear()
    {
        ResourceManager._bundleTable.Clear();
        ResourceManager._bundleNameTable.Clear();
        ResourceManager._internalBundleInfoList.Clear();
        ResourceManager._updateBundleInfoList.Clear();
        ResourceManager._patchAchieveRate = 0;
        ResourceManager._isReady = false;
        ResourceManager._useDownload = false;
        ResourceManager._totalBundleCount = 0;
        ResourceManager._curBundleCount = 0;
        ResourceManager._totalDownloadBundleSize = 0L;
        ResourceManager._curDownloadBundleSize = 0L;
        ResourceManager._isCheckUpdateBundleError = false;
        ResourceManager._isCheckedUpdateBundle = false;
        ResourceManager._isShowWifiPopup = false;
        ResourceManager._isNewInternalBundle = false;
        ResourceManager._isInternalBundleFontDataLoaded = false;
        ResourceManager._isInternalBundleLoaded = false;
        ResourceManager._internalBundleInfoVersion = 0;
        ResourceManager._updateBundleInfoDataString = string.Empty;
        ResourceManager._internalBundleInfoDataString = string.Empty;
    }

    /// <summary>
    /// Unload(false) frees the bundle but keeps alive any objects already loaded from it. The
    /// argument must match the table's lowercased key.
    /// </summary>
    public static void UnloadBundle(string bundleName)
    {
        if (ResourceManager._bundleTable.ContainsKey(bundleName))
        {
            ResourceManager._bundleTable[bundleName].Unload(false);
            ResourceManager._bundleTable.Remove(bundleName);
        }
    }

    /// <summary>
    /// Unload(true) also destroys objects loaded from each bundle, so anything still using them
    /// loses its assets. The name map and load flags are reset, so bundles must be installed again
    /// before bundle loads can succeed.
    /// </summary>
    public static void FullUnloadBundle()
    {
        foreach (AssetBundle current in ResourceManager._bundleTable.Values)
        {
            current.Unload(true);
        }
        ResourceManager._isInternalBundleLoaded = false;
        ResourceManager._isInternalBundleFontDataLoaded = false;
        ResourceManager._bundleNameTable.Clear();
        ResourceManager._bundleTable.Clear();
    }

    /// <summary>
    /// Wipes stored bundle state so the next check treats every bundle as new. Unless
    /// noUsePlayerPrefs is true, the manifest cached in PlayerPrefs is used in place of the
    /// argument when it is present. CRC and version keys are removed for every bundle except those
    /// whose name contains font. Then the flags and version markers are deleted and Unity's bundle
    /// cache is emptied.
    /// </summary>
    public static void ClearBundleInfoData(string bundleInfoDataString, bool noUsePlayerPrefs = false)
    {
        string json = bundleInfoDataString;
        if (!noUsePlayerPrefs && PlayerPrefs.HasKey("BUNDLE_INFO_CACHE_DATA") && PlayerPrefs.GetString("BUNDLE_INFO_CACHE_DATA") != string.Empty)
        {
            json = PlayerPrefs.GetString("BUNDLE_INFO_CACHE_DATA");
        }
        JSONNode jSONNode = JSONNode.Parse(json);
        int i = 0;
        int count = jSONNode.Count;
        while (i < count)
        {
            JSONNode jSONNode2 = jSONNode[i];
            string value = jSONNode2["bundleName"].Value;
            if (!value.Contains("font"))
            {
                ResourceManager.DeleteBundleInfoToPlayerPrefs(value);
            }
            i++;
        }
        PlayerPrefs.DeleteKey("CLEAR_BUNDLE_INFO_CACHE_DATA");
        PlayerPrefs.DeleteKey("CHANGE_LOCAL");
        PlayerPrefs.DeleteKey("BUNDLE_INFO_CACHE_DATA");
        PlayerPrefs.DeleteKey("LAST_VERSION_INTERNAL");
        PlayerPrefs.DeleteKey("LAST_VERSION_UPDATE");
        Caching.CleanCache();
    }

    /// <summary>
    /// Returns the highest version among the manifest entries, or 0 for an empty array; entries
    /// versioned 3, 7 and 5 give 7.
    /// </summary>
    public static int GetBundleInfoVersion(string strJson)
    {
        int num = 0;
        JSONNode jSONNode = JSONNode.Parse(strJson);
        for (int i = 0; i < jSONNode.Count; i++)
        {
            JSONNode jSONNode2 = jSONNode[i];
            int asInt = jSONNode2["version"].AsInt;
            if (num < asInt)
            {
                num = asInt;
            }
        }
        return num;
    }

    /// <summary>
    /// Parses a manifest JSON array into BundleInfo entries. In update mode an entry is left out
    /// when its version equals the one stored under BUNDLE_VERSION_INFO_, and each kept entry's
    /// size is added to _totalDownloadBundleSize. For example, stored 4 and manifest 4 skips the
    /// bundle, while stored 4 and manifest 5 keeps it. A parse error is logged and the method
    /// returns false, but list still gets the entries read before the error.
    /// </summary>
    public static bool LoadBundleInfoList(string strJson, bool isUpdateBundle, out List<BundleInfo> list)
    {
        bool flag = false;
        List<BundleInfo> list2 = new List<BundleInfo>();
        try
        {
            JSONNode jSONNode = JSONNode.Parse(strJson);
            for (int i = 0; i < jSONNode.Count; i++)
            {
                BundleInfo bundleInfo = new BundleInfo();
                JSONNode jSONNode2 = jSONNode[i];
                bundleInfo.bundleName = jSONNode2["bundleName"].Value;
                bundleInfo.version = jSONNode2["version"].AsInt;
                // The crc value is converted from its string form, so a non-numeric value throws
                // and fails the whole list.
                bundleInfo.crc = Convert.ToUInt32(jSONNode2["crc"].Value);
                if (!string.IsNullOrEmpty(jSONNode2["size"].Value))
                {
                    bundleInfo.size = Convert.ToUInt32(jSONNode2["size"].Value);
                }
                int num = 0;
                // Stored records are keyed by the language-prefixed name, so each _local bundle
                // keeps a separate version per language.
                string bundleNameWithLangPath = ResourceManager.GetBundleNameWithLangPath(bundleInfo.bundleName);
                if (PlayerPrefs.HasKey("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath))
                {
                    num = PlayerPrefs.GetInt("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath);
                }
                if (isUpdateBundle)
                {
                    if (num != bundleInfo.version)
                    {
                        ResourceManager._totalDownloadBundleSize += (long)((ulong)bundleInfo.size);
                    }
                    else
                    {
                        continue;
                    }
                }
                list2.Add(bundleInfo);
            }
        }
        catch (Exception ex)
        {
            MLog.LogCritical((object)("LoadBundleInfoList : " + ex.ToString()));
            flag = true;
        }
        list = list2;
        return !flag;
    }

    /// <summary>
    /// Chooses the manifest that describes the locally installable bundles and fills
    /// _internalBundleInfoList and the asset-to-bundle map from it. It exits with no bundles in
    /// Resources mode, or when there are no packaged bundles and no cached manifest. On success it
    /// sets _useBundleInfoCacheData and the progress total. On failure it sets the clear flag for
    /// the next start and shows a restart popup.
    /// </summary>
    public static IEnumerator CheckInternalBundle()
    {
        _internalBundleInfoList.Clear();
        if ((BuildSetting._useResources) || (!BuildSetting._useInternalBundle && !PlayerPrefs.HasKey("BUNDLE_INFO_CACHE_DATA")))
        {
            _curBundleCount = 0;
            _totalBundleCount = 0;
            _useBundleInfoCacheData = false;
            yield break;
        }
        // For Japanese this gives streamingAssetsPath/files/jp/patch_result.assetbundle.
        string bundleInfoFilePath = string.Format("{0}/files/{1}/{2}", new object[]
        {
            Application.streamingAssetsPath,
            GetLanguage(LangType),
            _bundleInfoFileName
        });
        MLog.LogInfo(("StreamingAssets Path : " + bundleInfoFilePath));
        bool isError = false;
        string bundleInfoDataString = string.Empty;
        if (BuildSetting._useInternalBundle)
        {
            using (WWW www = new WWW(bundleInfoFilePath))
            {
                // Polls once per frame until the request is done or has an error; the yield on the
                // request itself then returns once it has completed.
                while (!www.isDone && string.IsNullOrEmpty(www.error))
                {
                    yield return null;
                }
                yield return www;
                if (www.error != null)
                {
                    isError = true;
                    MLog.LogError(("CheckInternalBundle Error : " + www.error.ToString()));
                }
                else
                {
                    // The manifest is zipped. UnZipFiles returns an empty string on any problem,
                    // and this method counts that as an error.
                    bundleInfoDataString = UnZipFiles(www.bytes);
                    if (string.IsNullOrEmpty(bundleInfoDataString))
                    {
                        isError = true;
                        MLog.LogError("CheckInternalBundle Error bundleInfoString is Null");
                    }
                }
            }
        }
        // If the stored major or minor version differs from this build's, or a clear flag was left
        // by an earlier failure, stored bundle records are wiped first.
        if (!PlayerPrefs.HasKey("MAJOR_VERSION") || !PlayerPrefs.HasKey("MINOR_VERSION") || PlayerPrefs.GetInt("MAJOR_VERSION", 0) != (int)BuildSetting.MajorVersion || PlayerPrefs.GetInt("MINOR_VERSION", 0) != (int)BuildSetting.MinorVersion)
        {
            ClearBundleInfoData(bundleInfoDataString, false);
        }
        else if (PlayerPrefs.HasKey("CLEAR_BUNDLE_INFO_CACHE_DATA"))
        {
            ClearBundleInfoData(bundleInfoDataString, false);
        }
        if (!isError)
        {
            if (BuildSetting._useInternalBundle)
            {
                _internalBundleInfoVersion = GetBundleInfoVersion(bundleInfoDataString);
                // When the packaged manifest version is below the last recorded internal version,
                // stored records are wiped again, this time based only on the packaged manifest.
                if (_internalBundleInfoVersion < PlayerPrefs.GetInt("LAST_VERSION_INTERNAL", 0))
                {
                    ClearBundleInfoData(bundleInfoDataString, true);
                }
            }
            // The manifest cached by DownloadProcess after an update replaces the packaged one
            // unless CHANGE_LOCAL is set. A wipe earlier in this method deletes that cache, so
            // after a wipe the packaged manifest is used.
            if (!BuildSetting._useResources && !PlayerPrefs.HasKey("CHANGE_LOCAL") && PlayerPrefs.HasKey("BUNDLE_INFO_CACHE_DATA") && !string.IsNullOrEmpty(PlayerPrefs.GetString("BUNDLE_INFO_CACHE_DATA")))
            {
                bundleInfoDataString = PlayerPrefs.GetString("BUNDLE_INFO_CACHE_DATA");
            }
            // A version that is newer or older both mark the packaged bundles as new, so their CRC
            // and version records are overwritten during install.
            if (BuildSetting._useInternalBundle && _internalBundleInfoVersion != PlayerPrefs.GetInt("LAST_VERSION_INTERNAL", 0))
            {
                _isNewInternalBundle = true;
            }
            if (!LoadBundleInfoList(bundleInfoDataString, false, out _internalBundleInfoList))
            {
                isError = true;
                MLog.LogError("CheckInternalBundle Error LoadBundleInfoList return false");
            }
            else
            {
                AddBundleNameToTable(bundleInfoDataString);
            }
        }
        if (isError)
        {
            PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);
            // The popup appears only when an UpdateLogic object exists in the scene. Its confirm
            // action calls ClearSceneChange.
            UpdateLogic logic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;
            if (logic)
            {
                GameGlobal.Instance().StartCoroutine(logic._popup.Show(string.Empty, StringManager.Instance().GetString("Restart_notice_02", null), new Action(ClearSceneChange), "UpdatePopup_button_ok", null, string.Empty, true, false));
            }
            yield break;
        }
        // The progress counters now count internal bundles, so InstallInternalBundle moves
        // _patchAchieveRate from 0 to 100.
        _curBundleCount = 0;
        _totalBundleCount = _internalBundleInfoList.Count;
        _useBundleInfoCacheData = true;
    }

    /// <summary>
    /// Loads each bundle in _internalBundleInfoList from StreamingAssets through Unity's cache and
    /// registers it and its PlayerPrefs records through LoadBundle. containStr and excludeStr are
    /// checked against each bundle name, so the list can be installed over several calls. The loop
    /// first waits until Caching is ready. The first failure sets the clear flag, shows the restart
    /// popup and stops the loop, so later bundles stay unloaded.
    /// </summary>
    public static IEnumerator InstallInternalBundle(string containStr = "", string excludeStr = "")
    {
        while (!Caching.ready)
        {
            yield return null;
        }
        using(List<BundleInfo>.Enumerator iter = ResourceManager._internalBundleInfoList.GetEnumerator() )
        while (iter.MoveNext())
        {
            BundleInfo bundleInfo = iter.Current;
            if (
                (util.CheckStringContain(bundleInfo.bundleName, containStr) 
                && util.CheckStringExclude(bundleInfo.bundleName, excludeStr)) == false)
            {
                continue;
            }
            string bundleNameWithLangPath = ResourceManager.GetBundleNameWithLangPath(bundleInfo.bundleName);
            string path = string.Format("{0}/files/{1}", Application.streamingAssetsPath, bundleNameWithLangPath);
            // LAST_VERSION_UPDATE defaults to the internal version, so with no update recorded the
            // comparison holds and the stored CRC is used unless the packaged bundles are new. For
            // example, internal 3 with update 5 reuses the stored CRC, while internal 6 with
            // update 5 uses the manifest CRC.
            int num = PlayerPrefs.GetInt("LAST_VERSION_INTERNAL", 0);
            int version = PlayerPrefs.GetInt("LAST_VERSION_UPDATE", num);
            uint crc = bundleInfo.crc;
            if (PlayerPrefs.HasKey("BUNDLE_CRC_INFO_" + bundleNameWithLangPath) && num <= version && !ResourceManager._isNewInternalBundle)
            {
                // The CRC was stored as a signed int, and this cast restores the same 32 bits: a
                // stored -1294967296 becomes 3000000000.
                crc = (uint)PlayerPrefs.GetInt("BUNDLE_CRC_INFO_" + bundleNameWithLangPath);
            }
            util.Timer timer = new util.Timer();
            // The version argument is the constant 1 for every bundle.
            using (WWW wwwBundle = WWW.LoadFromCacheOrDownload(path, 1, (uint)crc))
            {
                while (!wwwBundle.isDone && string.IsNullOrEmpty(wwwBundle.error))
                {
                    yield return null;
                }
                yield return wwwBundle;
                if (wwwBundle.error != null || wwwBundle.assetBundle == null)
                {
                    PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);
                    UpdateLogic logic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;
                    if (logic)
                    {
                        GameGlobal.Instance().StartCoroutine(logic._popup.Show(string.Empty, StringManager.Instance().GetString("Restart_notice_02", null), new Action(ClearSceneChange), "UpdatePopup_button_ok", null, string.Empty, true, false));
                    }				
					MLog.LogCritical(string.Format("InstallInternalBundle Error :  [{0}] - [{1}]", bundleInfo.bundleName, wwwBundle.error));
                    break;
                }

                // Internal bundles overwrite their stored records only when the packaged manifest
                // is new; otherwise records written by earlier updates are kept.
                ResourceManager.LoadBundle(wwwBundle.assetBundle, bundleInfo, ResourceManager._isNewInternalBundle, false);
                timer.PrintElapsedTime("Asset Bundle Load : " + bundleNameWithLangPath);
            }
        }
    }

    /// <summary>
    /// Downloads the server manifest for GameGlobal's patch version and the current language, then
    /// keeps in _updateBundleInfoList only the bundles whose stored version differs. Results are
    /// reported only through flags: _isCheckUpdateBundleError on any failure, and
    /// _isCheckedUpdateBundle on success or when bundle updates are off.
    /// </summary>
    public static IEnumerator CheckUpdateBundle()
    {
        _updateBundleInfoList.Clear();
        if (!GameGlobal.Instance().UseBundleUpdate)
        {
            _isCheckedUpdateBundle = true;
            yield break;
        }
        // With patch version 12 and Japanese, this gives WebDefineURL.BundlePath followed by
        // 12/jp/patch_result.assetbundle.
        string patchResultFileURL = string.Format("{0}{1}/{2}/{3}", new object[]
        {
            WebDefineURL.BundlePath,
            GameGlobal.Instance()._patch_Version,
            GetLanguage(LangType),
            _bundleInfoFileName,
        });
        MLog.LogInfo("[ResourceManager::CheckUpdateBundle] patchResultFileURL : " + patchResultFileURL);
        using (WWW www = new WWW(patchResultFileURL))
        {
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }
            yield return www;
            if (www.error != null)
            {
                MLog.LogCritical(string.Format("[ResourceManager::CheckUpdateBundle] CheckPatchList Error ({0})", www.error));
                _isCheckUpdateBundleError = true;
            }
            else
            {
                string bundleInfoDataString = UnZipFiles(www.bytes);
                if (string.IsNullOrEmpty(bundleInfoDataString))
                {
                    MLog.LogCritical("[ResourceManager::CheckUpdateBundle] CheckPatchList Error : BundleInfoData is Null or Empty");
                    _isCheckUpdateBundleError = true;
                }
                else
                {
                    // Reset before LoadBundleInfoList adds up the sizes of the bundles that need
                    // downloading.
                    _totalDownloadBundleSize = 0L;
                    _curDownloadBundleSize = 0L;
                    if (!LoadBundleInfoList(bundleInfoDataString, true, out _updateBundleInfoList))
                    {
                        _isCheckUpdateBundleError = true;
                    }
                    else
                    {
                        // The map rebuilt from the server manifest replaces the one built from the
                        // local manifest. The manifest text is kept so DownloadProcess can cache
                        // it once every bundle has loaded.
                        AddBundleNameToTable(bundleInfoDataString);
                        _updateBundleInfoDataString = bundleInfoDataString;
                        // The last applied patch version defaults to the packaged manifest
                        // version. Any difference from the server patch version turns on the
                        // download notice.
                        int last_version = PlayerPrefs.GetInt("LAST_VERSION_UPDATE", _internalBundleInfoVersion);
                        if (!_isShowWifiPopup)
                        {
                            _isShowWifiPopup = ((GameGlobal.Instance()._patch_Version == last_version) ? false : true);
                        }
                        if (_isShowWifiPopup)
                        {
                            // Unity's bundle cache is emptied when the patch version is 1, or when
                            // the last applied version is more than 10 above it. Last 25 and patch
                            // 12 give 13 and clear it; last 20 and patch 12 give 8 and do not.
                            if (GameGlobal.Instance()._patch_Version == 1 || 10 < last_version - GameGlobal.Instance()._patch_Version)
                            {
                                Caching.CleanCache();
                            }
                        }
                        _isCheckedUpdateBundle = true;
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Takes bundles one at a time from the front of _updateBundleInfoList, downloads each through
    /// Unity's cache with its manifest CRC and loads it as an update bundle. Each bundle gets up to
    /// five attempts. After the fifth failure the reboot counter advances, DownloadState becomes
    /// FAILED, a restart popup is shown and the coroutine ends with the rest of the list
    /// unprocessed. DownloadProcess starts this coroutine and watches the bundle counter it
    /// advances.
    /// </summary>
    public static IEnumerator DownloadUpdateBundle()
    {
        while (_updateBundleInfoList.Count != 0)
        {
            _useDownload = true;
            BundleInfo bundleInfo = _updateBundleInfoList[0];
            _updateBundleInfoList.RemoveAt(0);
            string bundleNameWithLangPath = GetBundleNameWithLangPath(bundleInfo.bundleName);
            string path = string.Format("{0}{1}/{2}", new object[]
            {
                WebDefineURL.BundlePath,
                GameGlobal.Instance()._patch_Version,
                bundleNameWithLangPath,
            });
            // The old copy is taken out of the table first so that the newly loaded bundle can be
            // added again.
            ResourceManager.UnloadBundle(bundleInfo.bundleName);
            int count = 1;
            for (; count <= 5; count++)
            {
                util.Timer timer = new util.Timer();
                using (WWW wwwBundle = WWW.LoadFromCacheOrDownload(path, 1, bundleInfo.crc))
                {
                    while (!wwwBundle.isDone && string.IsNullOrEmpty(wwwBundle.error))
                    {
                        // Called every frame while the request runs; FinishWaitforConnect is only
                        // called after a successful load.
                        ResourceLoader.instance.WaitforConnect();
                        yield return null;
                    }
                    yield return wwwBundle;
                    if (wwwBundle.error != null || wwwBundle.assetBundle == null)
                    {
                        if (count == 5)
                        {
                            // After three recorded failures the clear flag is set instead of
                            // counting further. Counts 0, 1 and 2 are raised to 1, 2 and 3, and a
                            // fourth failed session sets CLEAR_BUNDLE_INFO_CACHE_DATA.
                            int rebootCount = PlayerPrefs.GetInt("REBOOT_COUNT_FOR_CACHE_CLEAR", 0);
                            if (rebootCount >= 3)
                            {
                                PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);
                            }
                            else
                            {
                                PlayerPrefs.SetInt("REBOOT_COUNT_FOR_CACHE_CLEAR", rebootCount + 1);
                            }
                            MLog.LogCritical(string.Format("Bundle Download Error ({0})", wwwBundle.error));
                            DownloadState = ResourceManager.DOWNLOAD_STATE.FAILED;
                            UpdateLogic logic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;
                            if (logic)
                            {
                                GameGlobal.Instance().StartCoroutine(logic._popup.Show(string.Empty, StringManager.Instance().GetString("Restart_notice_02", null), new Action(ClearSceneChange), "UpdatePopup_button_ok", null, string.Empty, true, false));
                            }
                            yield break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    ResourceLoader.instance.FinishWaitforConnect();
                    // Size progress grows by each bundle's full manifest size once the bundle
                    // loads, not by bytes as they arrive.
                    _curDownloadBundleSize += bundleInfo.size;
                    ResourceManager.LoadBundle(wwwBundle.assetBundle, bundleInfo, true, false);
                    timer.PrintElapsedTime("Asset Bundle Load : " + bundleNameWithLangPath);
                    break;
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Decompresses only the first entry of a zip held in memory, copying through a 4096-byte
    /// buffer until Read returns 0. The result is decoded as ASCII, with every space and newline
    /// removed, including spaces inside JSON string values. It returns an empty string when the
    /// archive has no entry or any exception is thrown, and callers treat empty as a failed
    /// manifest.
    /// </summary>
    public static string UnZipFiles(byte[] btData)
    {
        string result;
        using (MemoryStream memoryStream = new MemoryStream(btData))
        {
            using (ZipInputStream zipInputStream = new ZipInputStream(memoryStream))
            {
                try
                {
                    ZipEntry nextEntry = zipInputStream.GetNextEntry();
                    if (nextEntry == null)
                    {
                        result = string.Empty;
                    }
                    else
                    {
                        byte[] array = new byte[4096];
                        using (MemoryStream memoryStream2 = new MemoryStream())
                        {
                            int count;
                            do
                            {
                                count = zipInputStream.Read(array, 0, array.Length);
                                memoryStream2.Write(array, 0, count);
                            }
                            while (count > 0);
                            string text = Encoding.ASCII.GetString(memoryStream2.ToArray());
                            text = text.Replace(" ", string.Empty);
                            text = text.Replace("\n", string.Empty);
                            memoryStream2.Close();
                            result = text;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MLog.LogCritical("UnZipFiles Error : " + ex.ToString());
                    result = string.Empty;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Handles a lost connection the same way DownloadUpdateBundle handles its last failed attempt.
    /// It advances the reboot counter or sets the clear flag, sets DownloadState to FAILED and
    /// shows the Restart_notice_01 popup.
    /// </summary>
    public static void FailedWaitforConnect()
    {
        int rebootCount = PlayerPrefs.GetInt("REBOOT_COUNT_FOR_CACHE_CLEAR", 0);
        if (rebootCount >= 3)
        {
            PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);
        }
        else
        {
            PlayerPrefs.SetInt("REBOOT_COUNT_FOR_CACHE_CLEAR", rebootCount + 1);
        }
        MLog.LogCritical(string.Format("Bundle Download Error ", new object[0]));
        DownloadState = ResourceManager.DOWNLOAD_STATE.FAILED;
        UpdateLogic logic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;
        if (logic)
        {
            GameGlobal.Instance().StartCoroutine(logic._popup.Show(string.Empty, StringManager.Instance().GetString("Restart_notice_01", null), new Action(ClearSceneChange), "UpdatePopup_button_ok", null, string.Empty, true, false));
        }
    }

    /// <summary>
    /// Runs the update download after CheckUpdateBundle and decides how the session continues. It
    /// resets the counters to the update list, starts DownloadUpdateBundle on GameGlobal and waits
    /// frame by frame until every bundle has loaded or the state is FAILED. On success it records
    /// the patch version and caches the server manifest for CheckInternalBundle to use on the next
    /// start. If anything was downloaded it leaves _isReady false and restarts through scene_clear;
    /// otherwise, or when already ready, it sets FINISH and marks ready.
    /// </summary>
    public static IEnumerator DownloadProcess()
    {
        if (!ResourceManager._isReady)
        {
            while (!Caching.ready)
            {
                yield return null;
            }
            if (ResourceManager._isShowWifiPopup)
            {
                ResourceManager.DownloadState = ResourceManager.DOWNLOAD_STATE.DOWNLOAD;
            }
            else
            {
                ResourceManager.DownloadState = ResourceManager.DOWNLOAD_STATE.LOADING;
            }
            // With an empty update list the total is 0, so the wait below ends at once and no
            // restart happens.
            ResourceManager._totalBundleCount = ResourceManager._updateBundleInfoList.Count;
            ResourceManager._curBundleCount = 0;
            GameGlobal.Instance().StartCoroutine(ResourceManager.DownloadUpdateBundle());
            // DownloadUpdateBundle adds bundles through AddBundleToTable, which advances
            // _curBundleCount, so equality means every queued bundle has loaded.
            while (ResourceManager._curBundleCount != ResourceManager._totalBundleCount && ResourceManager.DownloadState != ResourceManager.DOWNLOAD_STATE.FAILED)
            {
                yield return null;
            }
            if (ResourceManager.DownloadState == ResourceManager.DOWNLOAD_STATE.FAILED)
            {
                yield break;
            }
            // CHANGE_LOCAL is removed so that the next CheckInternalBundle uses the manifest
            // cached here.
            PlayerPrefs.DeleteKey("CHANGE_LOCAL");
            if (GameGlobal.Instance().UseBundleUpdate)
            {
                PlayerPrefs.SetInt("LAST_VERSION_UPDATE", GameGlobal.Instance()._patch_Version);
                if (!string.IsNullOrEmpty(ResourceManager._updateBundleInfoDataString))
                {
                    PlayerPrefs.SetString("BUNDLE_INFO_CACHE_DATA", ResourceManager._updateBundleInfoDataString);
                }
            }
            ResourceManager.DownloadState = ResourceManager.DOWNLOAD_STATE.FINISH;
            if (ResourceManager._useDownload)
            {
                ResourceManager._useDownload = false;
                UpdateLogic logic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;
                if (logic)
                {
                    GameGlobal.Instance().StartCoroutine(logic._popup.Show("UpdatePopup_2_title", "resource_update_notice", new Action(ClearSceneChange), "UpdatePopup_button_ok", null, string.Empty, true, false));
                }
                else
                {
                    ClearSceneChange();
                }
                yield break;
            }
        }
        ResourceManager.DownloadState = ResourceManager.DOWNLOAD_STATE.FINISH;
        ResourceManager._isReady = true;
        yield break;
    }

    /// <summary>
    /// Initializes DataManager and loads strings for the current language. When web translation
    /// sync is on, it waits at the end of each frame until StringManager reports loaded, which
    /// IsReady also requires.
    /// </summary>
    public static IEnumerator LoadData()
    {
        DataManager.instance.Init();
        string rang = ResourceManager.GetLanguage(_langType);
        StringManager.Instance().LoadData(rang);
        if (BuildSetting._isSyncWebTranslation)
        {
            StringManager.Instance().SyncFromWebServer(null, rang);
            while (!StringManager.Instance().IsLoad)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        yield break;
    }

    public static void ClearSceneChange()
    {
        SceneManager.LoadScene("scene_clear");
    }

    public static void LoadExcludeBundleString()
    {
        string text = ResourceManager.GetLanguage(_langType);
        StringManager.Instance().LoadFirstData(text);
    }

    /// <summary>
    /// Two-step lookup: the lowercased object path gives a bundle name from _bundleNameTable, and
    /// that name gives the loaded bundle. A miss at either step is logged and returns null, so a
    /// bundle listed in a manifest but not yet installed also gives null. Names in _bundleNameTable
    /// are already lowercase, so the final key matches.
    /// </summary>
    public static AssetBundle GetAssetBundle(string objName)
    {
        if (!ResourceManager._bundleNameTable.ContainsKey(objName.ToLower()))
        {
            MLog.LogCritical("Cannot find asset bundle name by objName: " + objName);
            return null;
        }
        string text = ResourceManager._bundleNameTable[objName.ToLower()];
        if (!ResourceManager._bundleTable.ContainsKey(text.ToLower()))
        {
            MLog.LogCritical("Cannot find obj: " + objName + ", from asset bundle : " + text);
            return null;
        }
        return ResourceManager._bundleTable[text];
    }

    /// <summary>
    /// Checks numbered bundles bundleName_0, bundleName_1 and so on, stopping at the first missing
    /// number, and returns the first one that contains the object. For ui it checks ui_0, then
    /// ui_1, and stops at the first absent key; it returns null if no bundle holds the object.
    /// </summary>
    public static AssetBundle GetAssetBundle(string bundleName, string objName)
    {
        int num = 0;
        while (true)
        {
            string key = bundleName + "_" + num;
            if (!ResourceManager._bundleTable.ContainsKey(key.ToLower()))
            {
                break;
            }
            AssetBundle assetBundle = ResourceManager._bundleTable[key.ToLower()];
            if (assetBundle.Contains(objName.ToLower()))
            {
                return assetBundle;
            }
            num++;
        }
        return null;
    }

    /// <summary>
    /// Finds the bundle for the lowercased path and loads the asset named by the last path segment;
    /// for ui/popup/button the logged prefix is ui and the asset name is button. A path with no
    /// slash makes Substring throw, and the catch logs it and returns null. If a typed load finds
    /// nothing, the code scans the bundle's asset names for one that, cut at its first dot, equals
    /// assets/resources/ plus the path.
    /// </summary>
    private static UnityEngine.Object GetAssetBundleObjByPath(string path, Type type = null)
    {
        path = path.ToLower();
        try
        {
            string text = path.Substring(0, path.IndexOf("/"));
            string[] array = path.Split(new char[]
            {
                '/'
            });
            string text2 = array[array.Length - 1];
            AssetBundle assetBundle = ResourceManager.GetAssetBundle(path);
            if (assetBundle != null)
            {
                if (!assetBundle.Contains(text2))
                {
                    MLog.LogCritical("Invalid objName : " + path + ", in AssetBundle : " + text);
                    return null;
                }
                if (type == null)
                {
                    return assetBundle.LoadAsset(text2);
                }
                UnityEngine.Object @object = assetBundle.LoadAsset(text2, type);
                if (@object != null)
                {
                    return @object;
                }
                string[] allAssetNames = assetBundle.GetAllAssetNames();
                for (int i = 0; i < allAssetNames.Length; i++)
                {
                    string text3 = "assets/resources/" + path;
                    string b = allAssetNames[i].Substring(0, allAssetNames[i].IndexOf("."));
                    if (text3.Equals(b))
                    {
                        // A component cannot be loaded directly from a prefab entry, so the
                        // GameObject is loaded and the component is taken from it.
                        if (type.IsSubclassOf(typeof(Component)))
                        {
                            GameObject gameObject = assetBundle.LoadAsset(allAssetNames[i]) as GameObject;
                            if (gameObject != null)
                            {
                                return gameObject.GetComponent(type);
                            }
                        }
                        else
                        {
                            UnityEngine.Object object2 = assetBundle.LoadAsset(allAssetNames[i]);
                            if (object2.GetType().IsSubclassOf(type))
                            {
                                return object2;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MLog.LogCritical(string.Format("Exception:{0}, GetAssetBundle Failed. path:{1}, ", ex, path));
        }
        return null;
    }

    /// <summary>
    /// In Resources mode, or for ExcludeAssetBundle paths, the asset is actually loaded to test for
    /// it. Otherwise the code only checks that the path maps to a bundle and that the bundle is
    /// loaded; the asset itself is not opened.
    /// </summary>
    public static bool Has(string path)
    {
        if (BuildSetting._useResources || path.Contains("ExcludeAssetBundle"))
        {
            return Resources.Load(path) != null;
        }
        path = path.ToLower();
        if (!ResourceManager._bundleNameTable.ContainsKey(path))
        {
            return false;
        }
        string text = ResourceManager._bundleNameTable[path];
        return ResourceManager._bundleTable.ContainsKey(text.ToLower());
    }

    public static void ClearResourceCache()
    {
        _resCacheTable.Clear();
    }

    /// <summary>
    /// Replaces the sprite of each SpriteRenderer in a GameObject, inactive children included, with
    /// one cut from a same-named texture in the language art folder: Sprite_local/ for Korean,
    /// otherwise Sprite_en/, Sprite_jp/ and so on. The new sprite keeps the old rect and is pivoted
    /// at its center. Renderers with no sprite, and textures that cannot be found, are left
    /// unchanged. Only an object whose type is exactly GameObject is processed.
    /// </summary>
    public static void AdjustSpriteRendererLocalizing(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj.GetType() != typeof(GameObject))
        {
            return;
        }
        GameObject gameObject = obj as GameObject;
        SpriteRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        if (componentsInChildren == null || componentsInChildren.Length == 0)
        {
            return;
        }
        string str;
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_BEGIN)
        {
            str = string.Format("Sprite_local/", new object[0]);
        }
        else
        {
            str = string.Format("Sprite_{0}/", ResourceManager.GetLanguage(ResourceManager.ArtLangType));
        }
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (componentsInChildren[i].sprite != null)
            {
                Texture2D texture2D = ResourceManager.Load<Texture2D>(string.Format("{0}{1}", str, componentsInChildren[i].sprite.texture.name));
                if (texture2D != null)
                {
                    componentsInChildren[i].sprite = Sprite.Create(texture2D, componentsInChildren[i].sprite.rect, Vector2.one * 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Returns the cached object when caching is on. Otherwise it loads from Resources in Resources
    /// mode or for ExcludeAssetBundle paths, and from bundles in all other cases. Only non-null
    /// results are cached, so a missing asset is searched for again on every call.
    /// </summary>
    public static UnityEngine.Object Load(string path)
    {
        if (GameGlobal.UseResourceCaching && _resCacheTable.ContainsKey(path))
        {
            return _resCacheTable[path];
        }
        UnityEngine.Object cachingObj = null;
        if (BuildSetting._useResources || path.Contains("ExcludeAssetBundle"))
        {
            cachingObj = UnityEngine.Resources.Load(path);
        }
        else
        {
            cachingObj = ResourceManager.GetAssetBundleObjByPath(path, null);
        }
        if (cachingObj != null && GameGlobal.UseResourceCaching && !_resCacheTable.ContainsKey(path))
        {
            _resCacheTable.Add(path, cachingObj);
        }
        return cachingObj;
    }

    /// <summary>
    /// Works the same way as Load, with a type. The cache is keyed by path alone, so a path already
    /// cached as another type gives null from the cast instead of a fresh load.
    /// </summary>
    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        if (GameGlobal.UseResourceCaching && _resCacheTable.ContainsKey(path))
        {
            return _resCacheTable[path] as T;
        }
        T cachingObj = default(T);
        if (BuildSetting._useResources || path.Contains("ExcludeAssetBundle"))
        {
            cachingObj = Resources.Load<T>(path);
        }
        else
        {
            cachingObj = ResourceManager.GetAssetBundleObjByPath(path, typeof(T)) as T;
        }
        if (cachingObj != null && GameGlobal.UseResourceCaching && !_resCacheTable.ContainsKey(path))
        {
            _resCacheTable.Add(path, cachingObj);
        }
        return cachingObj;
    }

    /// <summary>
    /// Works the same way, with a runtime Type; a cache hit is returned whatever type was
    /// requested.
    /// </summary>
    public static UnityEngine.Object Load(string path, Type type)
    {
        if (GameGlobal.UseResourceCaching && _resCacheTable.ContainsKey(path))
        {
            return _resCacheTable[path];
        }
        UnityEngine.Object cachingObj = null;
        if (BuildSetting._useResources || path.Contains("ExcludeAssetBundle"))
        {
            cachingObj = Resources.Load(path, type);
        }
        else
        {
            cachingObj = ResourceManager.GetAssetBundleObjByPath(path, type);
        }
        if (cachingObj != null && GameGlobal.UseResourceCaching && !_resCacheTable.ContainsKey(path))
        {
            _resCacheTable.Add(path, cachingObj);
        }
        return cachingObj;
    }

    /// <summary>
    /// Starts Resources.LoadAsync only when caching is on and the path is not yet cached, even in
    /// bundle mode. Calling it again before FinalizeLoadAsync stores the result queues the same
    /// path a second time.
    /// </summary>
    public static void LoadAsync(string path)
    {
        if (GameGlobal.UseResourceCaching && !_resCacheTable.ContainsKey(path))
        {
            ResourceManager.AsyncLoadingItem item = new ResourceManager.AsyncLoadingItem();
            item._path = path;
            item._request = Resources.LoadAsync(path);
            _asyncLoadingList.Add(item);
        }
    }

    /// <summary>
    /// Call repeatedly until it returns true. Each call moves finished requests into the cache,
    /// walking backward so that RemoveAt skips no item, and returns true only when nothing is
    /// pending.
    /// </summary>
    public static bool FinalizeLoadAsync()
    {
        for (int i = _asyncLoadingList.Count - 1; i >= 0; i--)
        {
            AsyncLoadingItem item = _asyncLoadingList[i];
            if (item._request.isDone)
            {
                if (GameGlobal.UseResourceCaching && !_resCacheTable.ContainsKey(item._path))
                {
                    _resCacheTable.Add(item._path, item._request.asset);
                }
                _asyncLoadingList.RemoveAt(i);
            }
        }

        if (_asyncLoadingList.Count > 0)
        {
            return false;
        }
        return true;
    }

    public static int GetRemainedLoadAsyncCount()
    {
        return _asyncLoadingList.Count;
    }

    public static Font _ArialFont = null;

    public static Font _ArialUnicodeMSFont = null;

    /// <summary>
    /// Loaded once from Resources and kept in a static field, so later calls return the same font.
    /// </summary>
    public static Font GetFontArialUnicodeMS()
    {
        if( _ArialUnicodeMSFont == null )
        {
            _ArialUnicodeMSFont = Load<Font>("ExcludeAssetBundle/Font/arialuni");
        }
        return _ArialUnicodeMSFont;
    }

    /// <summary>
    /// Returns the Resources font when isNull is set, when the bundle font data is not marked
    /// loaded, or when no bundle manifest was used outside Resources mode. With isFontCheck, the
    /// font name comes from DataManager for the current language and is loaded from Font_local;
    /// otherwise a fixed Font_local font is loaded.
    /// </summary>
    public static Font GetFont(bool isNull = false, bool isFontCheck = false)
    {
        if (isNull || !_isInternalBundleFontDataLoaded || (!_useBundleInfoCacheData && !BuildSetting._useResources))
        {
            return Load<Font>("ExcludeAssetBundle/Font/arialuni");
        }
        if( isFontCheck )
        {
            string fontType = DataManager.instance.GetFontType(LangType);
            if (_langType == LANGUAGE_TYPE.LT_BEGIN)
            {
                return Load<Font>(string.Format("Font_local/{0}", fontType));
            }
            else
            {
                return Load<Font>(string.Format("Font_local/{0}", fontType));
            }
        }

        if (_langType == LANGUAGE_TYPE.LT_BEGIN)
        {
            return Load<Font>("Font_local/font_joyple");
        }
        return Load<Font>("Font_local/font_joyple");
    }

    /// <summary>
    /// Clones the prefab, optionally sets its layer through NGUITools, parents it and resets its
    /// local position, rotation and scale, so the clone sits at its parent's origin. Passing -1
    /// keeps the prefab's layer, and a null prefab is logged and gives null.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent, int layer = -1)
    {
        if (prefab == null)
        {
            MLog.LogCritical("ResourceManager.Instantiate prefab is NULL");
            return null;
        }
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(prefab);
        if (layer != -1)
        {
            NGUITools.SetLayer(gameObject, layer);
        }
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        return gameObject;
    }

    /// <summary>
    /// Adds the bundle under its own name, which advances progress, then records its CRC and
    /// version.
    /// </summary>
    public static void LoadBundle(AssetBundle bundle, BundleInfo bundleInfo, bool isUpdateBundle, bool isNewInternalBundle = false)
    {
        ResourceManager.AddBundleToTable(bundle.name, bundle);
        ResourceManager.SaveBundleInfoToPlayerPrefs(bundleInfo, isUpdateBundle, isNewInternalBundle);
    }

    /// <summary>
    /// Rebuilds the asset-to-bundle map from a manifest and discards the previous map. Each
    /// includeFiles entry is cut at its first dot and lowercased, so a/b.prefab becomes the key
    /// a/b. When two bundles list the same key, the later one wins.
    /// </summary>
    public static void AddBundleNameToTable(string strJson)
    {
        _bundleNameTable.Clear();
        JSONNode jSONNode = JSONNode.Parse(strJson);
        for (int i = 0; i < jSONNode.Count; i++)
        {
            JSONNode jSONNode2 = jSONNode[i];
            string value = jSONNode2["bundleName"].Value;
            JSONArray asArray = jSONNode2["includeFiles"].AsArray;
            foreach (JSONNode jSONNode3 in asArray)
            {
                string text = jSONNode3.Value;
                text = text.Substring(0, text.IndexOf("."));
                if (_bundleNameTable.ContainsKey(text.ToLower()))
                {
                    _bundleNameTable.Remove(text.ToLower());
                }
                _bundleNameTable.Add(text.ToLower(), value.ToLower());
            }
        }
    }

    /// <summary>
    /// Adds the bundle under its lowercased name and updates progress: with 4 bundles in the batch,
    /// the third add gives 100 * 3 / 4 = 75. The two checks only log and do not stop the add, and
    /// _totalBundleCount must be set for the batch beforehand.
    /// </summary>
    public static void AddBundleToTable(string bundleName, UnityEngine.AssetBundle bundle)
    {
        if( bundle == null )
        {
            MLog.LogInfoFormat("AddBundleToTable: {0} is null", bundleName);
        }

        if ( _bundleTable.ContainsKey( bundleName ) )
        {
            MLog.LogInfoFormat("AddBundleToTable: {0} is Contained Key", bundleName);
        }
        _bundleTable.Add(bundleName.ToLower(), bundle);
        _curBundleCount++;
        _patchAchieveRate = 100 * _curBundleCount / _totalBundleCount;
    }

    /// <summary>
    /// Removes the CRC and version records stored under the language-prefixed name.
    /// </summary>
    public static void DeleteBundleInfoToPlayerPrefs(string bundleName)
    {
        string bundleNameWithLangPath = ResourceManager.GetBundleNameWithLangPath(bundleName);
        PlayerPrefs.DeleteKey("BUNDLE_CRC_INFO_" + bundleNameWithLangPath);
        PlayerPrefs.DeleteKey("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath);
    }

    /// <summary>
    /// Update bundles and new packaged bundles overwrite the stored CRC and version. Other packaged
    /// bundles only fill in missing records, so records written by earlier updates survive a
    /// reinstall. The CRC is stored as a signed int and read back with a cast to uint.
    /// </summary>
    public static void SaveBundleInfoToPlayerPrefs(BundleInfo bundleInfo, bool isUpdateBundle, bool isNewInternalBundle)
    {
        string bundleNameWithLangPath = ResourceManager.GetBundleNameWithLangPath(bundleInfo.bundleName);
        if (isUpdateBundle || isNewInternalBundle)
        {
            PlayerPrefs.SetInt("BUNDLE_CRC_INFO_" + bundleNameWithLangPath, (int)bundleInfo.crc);
            PlayerPrefs.SetInt("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath, bundleInfo.version);
        }
        else
        {
            if (!PlayerPrefs.HasKey("BUNDLE_CRC_INFO_" + bundleNameWithLangPath))
            {
                PlayerPrefs.SetInt("BUNDLE_CRC_INFO_" + bundleNameWithLangPath, (int)bundleInfo.crc);
            }
            if (!PlayerPrefs.HasKey("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath))
            {
                PlayerPrefs.SetInt("BUNDLE_VERSION_INFO_" + bundleNameWithLangPath, bundleInfo.version);
            }
        }
    }

    /// <summary>
    /// Bundles whose name contains _local are per language and get the language code as a folder:
    /// ui_local becomes jp/ui_local for Japanese. All other bundles are shared between languages.
    /// </summary>
    private static string GetBundleNameWithLangPath(string bundleName)
    {
        if (bundleName.Contains("_local"))
        {
            return string.Format("{0}/{1}", ResourceManager.GetLanguage(LangType), bundleName);
        }
        return bundleName;
    }

    /// <summary>
    /// Loads the title background for the current language: Chinese and Taiwan have their own
    /// images, and every other language uses the en image. When the texture is not 768 pixels high,
    /// the widget is sized from the screen shape with integer math. On a 2400 by 1080 screen,
    /// height is 1280 * 1080 / 2400 = 576 and width is 1280 * 576 / 720 = 1024.
    /// </summary>
    public static void SetTitleBgTexture(UITexture uiTex)
    {
        if ( uiTex == null )
        {
            return;
        }

        string image = "ExcludeAssetBundle/Update_Patch/Sprite/common_title_background_en";
        if (LangType == LANGUAGE_TYPE.LT_CHINESE)
        {
            image = "ExcludeAssetBundle/Update_Patch/Sprite/common_title_background_cs";
        }
        if (LangType == LANGUAGE_TYPE.LT_TAIWAN)
        {
            image = "ExcludeAssetBundle/Update_Patch/Sprite/common_title_background_ct";
        }

        UtilForNGUI.SetTexture2(uiTex, image, null);

        if (uiTex.mainTexture.height != 768)
        {
            uiTex.height = 1280 * Screen.height / Screen.width;
            uiTex.width = 1280 * uiTex.height / 720;
        }
    }

    /// <summary>
    /// Set as a side effect of each Get_ConsiderLetterboxSize call, so it reflects the most recent
    /// screen check.
    /// </summary>
    private static bool _isLetterboxSize = false;
    public static bool IsLetterboxSize
    {
        get { return _isLetterboxSize; }
        private set { _isLetterboxSize = value; }
    }

    /// <summary>
    /// Loads the letterbox variant of a GameObject when Has finds it, otherwise the plain name. It
    /// returns null if the loaded object is not a GameObject.
    /// </summary>
    public static GameObject Load_ConsiderLetterboxSize(string name)
    {
        string name_ConsiderLetterboxSize = Get_ConsiderLetterboxSize(name);

        GameObject ret;
        if (Has(name_ConsiderLetterboxSize))
        {
            ret = Load(name_ConsiderLetterboxSize) as GameObject;
        }
        else
        {
            ret = Load(name) as GameObject;
        }

        return ret;
    }


    /// <summary>
    /// A screen whose width divided by height, rounded to two decimals, is below 1.34 counts as
    /// letterbox. 1024 by 768 gives 1.33 and the _LetterboxSize name; 1920 by 1080 gives 1.78 and
    /// the plain name. Portrait screens give values below 1, so they count as letterbox too.
    /// </summary>
    public static string Get_ConsiderLetterboxSize(string name)
    {
        double aspectRatio = (double)(Screen.width) / (double)(Screen.height);
        aspectRatio = System.Math.Round(aspectRatio, 2, System.MidpointRounding.AwayFromZero);

        if (aspectRatio < 1.34f)
        {
            IsLetterboxSize = true;
            return name + "_LetterboxSize";
        }
        else
        {
            IsLetterboxSize = false;
            return name;
        }

    }
}
