/*
 * Puts textures on NGUI UITexture widgets and shares them by name or URL with a user count.
 * ApplyTexture loads through ResourceManager and DownLoadApplyTexture downloads with WWW; both
 * store the texture in _resources and count users in _textures. ReleaseTexture lowers the count
 * and unloads at zero, and ReleaseAllTextures unloads whatever the widgets in _textureList show.
 * CoSetUnreleasingTexture keeps its downloads in _dicTextureItem by URL with no release path, and
 * later calls for a URL wait on the first download.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TextureManager : MonoBehaviour {
    // 사 용중인텍스추어
    public List<UITexture> _textureList = new List<UITexture>();

    // 픈철 <문자렬url,텍스추어사용자수>
    public Dictionary<string, int> _textures = new Dictionary<string, int>();

    // 사 용중인텍스추어!
    // 전 체사 용중인,모든Texture目 록
    // 픈철 <문자렬url,텍스추어>
    public Dictionary<string, Texture> _resources = new Dictionary<string, Texture>();

    /// <summary>
    /// One entry per URL for CoSetUnreleasingTexture; an entry is removed when its download fails,
    /// so a later call downloads again.
    /// </summary>
    public Dictionary<string, TextureItem> _dicTextureItem = new Dictionary<string, TextureItem>();
    /// <summary>
    /// Same items in a list; on failure only the dictionary entry is removed, so a failed item can
    /// stay here in DOWNLOADING state.
    /// </summary>
    public List<TextureItem> _lstTextureItem = new List<TextureItem>();

    [Serializable]
    public class TextureItem {
        public enum State {
            DOWNLOADING = 0,
            DONE = 1,
        }

        /// <summary>
        /// DOWNLOADING until the downloaded texture is stored, then DONE.
        /// </summary>
        public State _State;
        public string _URL;
        public Texture2D _Texture;
        public int _Width;
        public int _Height;
        public int _Size;
    }

    static private TextureManager _TextureManager = null;

    /// <summary>
    /// Creates a container object that survives scene loads and adds the component when no instance
    /// exists yet.
    /// </summary>
    static public TextureManager instance {
        get {
            if(_TextureManager == null) {
                GameObject container = new GameObject();
                container.name = "TextureManagerContainer";
                DontDestroyOnLoad(container);
                _TextureManager = container.AddComponent(typeof(TextureManager)) as TextureManager;
            }
            return _TextureManager;
        }
    }

    /// <summary>
    /// An instance placed in a scene registers itself; a later Awake replaces the stored reference.
    /// </summary>
    void Awake() {
        _TextureManager = this;
    }

    public void ApplyTexture(UITexture uiTex, string textureName) {
        if(null == uiTex) {
            MLog.LogError("uiTex == null");
            return;
        }

        // The old texture is released under its own cached name first, otherwise its user count
        // would never drop.
        if(null != uiTex.mainTexture) {
            ReleaseShownTexture(uiTex);
        }

        Texture tex = null;
        // 저장되여 있는텍스추어는elite새로만들지 않고이전Texture이용
        if(_resources.ContainsKey(textureName)) {
            tex = _resources[textureName];
        } else {
            tex = ResourceManager.Load(textureName) as Texture;
        }

        if(null == tex) {
            MLog.LogError("tex == null:" + textureName);
            return;
        }

        if(null == uiTex) {
            MLog.LogError("uiTex == null");
            return;
        }

        // Removing and re-adding moves the widget to the end and keeps one entry per widget.
        if(this._textureList.Contains(uiTex)) {
            this._textureList.Remove(uiTex);
        }
        if(!this._textureList.Contains(uiTex)) {
            this._textureList.Add(uiTex);
        }

        // Each apply gives the widget a fresh material rather than sharing one.
        var newMat = new Material(Shader.Find("Unlit/Transparent Colored"));
        uiTex.material = newMat;
        uiTex.mainTexture = tex;

        // Two widgets applying "A" leave its count at 2; one release brings it to 1 and the
        // texture stays cached.
        if(this._textures.ContainsKey(textureName)) {
            this._textures[textureName]++;
        } else {
            this._textures.Add(textureName, 1);
            this._resources.Add(textureName, tex);
        }
    }

    public IEnumerator CoSetUnreleasingTexture(UITexture uiTex, string url, string materialName = null) {
        if(null == uiTex) {
            Debug.LogError("uiTexi null;");
            yield break;
        }

        // A known URL either waits frame by frame for the running download or uses the finished
        // texture; if the entry disappears because the download failed, it ends with no texture
        // set.
        if(this._dicTextureItem.ContainsKey(url)) {
            if (this._dicTextureItem[url]._State == TextureItem.State.DOWNLOADING) {
                while(true) {
                    if(false == this._dicTextureItem.ContainsKey(url)) {
                        yield break;
                    }

                    if(this._dicTextureItem[url]._State != TextureItem.State.DOWNLOADING) {
                        break;
                    }
                    yield return null;
                }
            }

            // Only mainTexture is set on this path; the material is left as the widget has it.
            if (this._dicTextureItem[url]._State == TextureItem.State.DONE) {
                uiTex.mainTexture = this._dicTextureItem[url]._Texture;
            }

            yield break;
        }
        if(false == this._dicTextureItem.ContainsKey(url)) {
            var item = new TextureItem();
            item._State = TextureItem.State.DOWNLOADING;
            item._URL = url;
            this._dicTextureItem.Add(url, item);
            this._lstTextureItem.Add(item);
        }

        var curItem = this._dicTextureItem[url];
        WWW www = new WWW(url);
        // Polls each frame until the request finishes or reports an error.
        while(false == www.isDone && true == string.IsNullOrEmpty(www.error)) {
            yield return null;
        }

        // Removing the entry makes coroutines waiting on this URL stop, and lets a later call try
        // again.
        if(false == string.IsNullOrEmpty(www.error)) {
            Debug.LogError(www.error.ToString());
            www.Dispose();
            this._dicTextureItem.Remove(url);
            yield break;
        }
        if(null == www.textureNonReadable) {
            Debug.LogError("tex null;");
            this._dicTextureItem.Remove(url);
            yield break;
        }

        curItem._State = TextureItem.State.DONE;

        curItem._Texture = www.textureNonReadable;

        // Without a material name, a new Unlit/Transparent Colored material is used; otherwise the
        // named material is loaded through ResourceManager.
        if(string.IsNullOrEmpty(materialName)) {
            uiTex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        } else {
            uiTex.material = ResourceManager.Load(materialName) as Material;
        }

        uiTex.mainTexture = curItem._Texture;
        curItem._Width = curItem._Texture.width;
        curItem._Height = curItem._Texture.height;
        curItem._Size = www.size;

        yield break;
    }
    
    // the texture the widget shows, released under its own name (not the name of the one that replaces it)
    private void ReleaseShownTexture(UITexture uiTex) {
        // FirstOrDefault gives a null key when no cached entry holds the shown texture, and the
        // null is replaced because ReleaseTexture uses the name as a dictionary key.
        string oldName = _resources.FirstOrDefault(p => p.Value == uiTex.mainTexture).Key;
        ReleaseTexture(uiTex, oldName ?? string.Empty);
    }

    public IEnumerator DownLoadApplyTexture(UITexture uiTex, string url) {
        Texture tex = null;

        // The widget's current texture is released before the new one is looked up.
        if(null != uiTex.mainTexture) {
            ReleaseShownTexture(uiTex);
        }

        // 저장되여 있는텍스추어는elite 새로만들지 않고이전Texture이용
        if(this._resources.ContainsKey(url)) {
            tex = this._resources[url];
        }

        if(null == tex) {
            WWW downloadFile = new WWW(url);
            // Waits until the download finishes, whether it succeeded or failed.
            yield return new Ev.WaitForCondition(() => {
                return downloadFile.isDone;
            });
            // On failure the widget is hidden; a later successful call shows it again.
            if(downloadFile.error != null) {
                MLog.LogError(downloadFile.error.ToString());
                downloadFile.Dispose();
                downloadFile = null;
                uiTex.gameObject.SetActive(false);
                yield break;
            }
            tex = downloadFile.textureNonReadable;
            downloadFile.Dispose();
            downloadFile = null;
        }

        if(null == tex) {
            MLog.LogError("tex == null");
            yield break;
        }

        if(null == uiTex) {
            MLog.LogError("uiTex == null");
            yield break;
        }

        uiTex.gameObject.SetActive(true);

        if(false == this._textureList.Contains(uiTex)) {
            this._textureList.Add(uiTex);
        }

        var newMat = new Material(Shader.Find("Unlit/Transparent Colored"));
        uiTex.material = newMat;
        uiTex.material.mainTexture = tex;
        // An already cached URL only gains a user; the first use adds the count and the texture.
        if(this._textures.ContainsKey(url)) {
            this._textures[url]++;
            yield break;
        }
        this._textures.Add(url, 1);
        this._resources.Add(url, tex);
    }

    public void ReleaseTexture(UITexture targetTex, string textureName) {
        if(null == targetTex) {
            MLog.LogError("targetTex == null");
            return;
        }
        // Calls with no shown texture are rejected; ReleaseShownTexture only calls in when
        // mainTexture is set.
        if(null == targetTex.mainTexture) {
            MLog.LogError("targetTex.mainTexture == null");
            return;
        }
        if(this._textureList.Contains(targetTex)) {
            this._textureList.Remove(targetTex);
        }
        // The widget keeps showing the texture until the count reaches zero; only then is it
        // cleared and the asset unloaded.
        if(this._textures.ContainsKey(textureName)) {
            this._textures[textureName]--;
            if(this._textures[textureName] <= 0) {
                Texture oldTex = targetTex.mainTexture;
                targetTex.mainTexture = null;
                targetTex.material = null;
                this._textures.Remove(textureName);
                this._resources.Remove(textureName);
                Resources.UnloadAsset(oldTex);
            }
        }
    }

    /// <summary>
    /// Unloads every listed widget's texture regardless of counts, then clears all three
    /// collections; _dicTextureItem is left as is.
    /// </summary>
    public void ReleaseAllTextures() {
        for (int i = 0; i < _textureList.Count; i++) {
            if (null != _textureList[i]) {
                Texture oldTex = _textureList[i].mainTexture;
                if (null != _textureList[i].material) {
                    _textureList[i].material.mainTexture = null;
                }
                _textureList[i].material = null;
                Resources.UnloadAsset(oldTex);
            }
        }
        _textureList.Clear();
        _textures.Clear();
        _resources.Clear();
    }
}
