/// <summary>
/// Owns the persistent UI hierarchy: the lazily created singleton instantiates a UIRoot prefab
/// under its container, records its pivots and cameras, and parents scene roots, popups, toasts,
/// HUD and chat beneath them. Scene roots are cached per scene, and CreateCurrentRootUI swaps the
/// active one after purging some cached roots. Popups fill five stacked slots, each with its own
/// pivot, camera and DEPTH layer, and the lookup and backboard methods walk those slots. Many
/// methods do nothing while GameGlobal reports SCENE_GAME, and HUD setters refresh a lazily created
/// HUD for the current scene.
/// </summary>
public class GUIManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Holds the singleton's container object; Destroy tears it down and clears this field so the
    /// next Instance access builds a new one.
    /// </summary>
    private static UnityEngine.GameObject _container;
    public object _GuiRootArg;
    private UnityEngine.GameObject _goUIRoot;
    private GUIUpdateResolution _guiUpdateResolution;
    private GUIChat _guiChat;
    /// <summary>
    /// Five popup slots indexed by depth and filled by CreatePopupInfos; index 0 uses layer DEPTH1
    /// and index 4, the top slot, uses DEPTH5.
    /// </summary>
    private GUIManager.PopupInfo[] _arrPopupInfo = new GUIManager.PopupInfo[5];
    /// <summary>
    /// Cached scene UI roots, so returning to a scene can reactivate its root instead of
    /// instantiating the prefab again.
    /// </summary>
    private System.Collections.Generic.Dictionary<GameGlobal.SCENE, UnityEngine.GameObject> _dicGoUiRoot = new System.Collections.Generic.Dictionary<GameGlobal.SCENE, UnityEngine.GameObject>();
    public GUIManager() {
    }
    private static GUIManager _instance = null;
    public static GUIManager Instance {
        get {
            // Unity's overloaded bool conversion treats a destroyed component as false, so a
            // manager destroyed along with its container is rebuilt here as well.
            if (!(bool)(UnityEngine.Object)_instance) {
                _container = new UnityEngine.GameObject();
                ((UnityEngine.Object)_container).name = "GUIManagerContainer";
                _instance = _container.AddComponent<GUIManager>();
                // Initialize runs before the instance is returned, so pivots, cameras and popup
                // slots are set by the time any caller uses them.
                _instance.Initialize();
                GodLib.MLog.Log((object)"UIManagerContainer was created");
            }
            return _instance;
        }
    }
    private void Start() {
        // DontDestroyOnLoad on a component applies to its whole GameObject, so the container and
        // the instantiated UIRoot under it survive scene loads.
        UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this);
    }
    /// <summary>
    /// Set only at the end of Initialize, after every pivot, camera and popup slot has been looked
    /// up.
    /// </summary>
    public bool _Initialized {
        get;
        private set;
    }
    public UnityEngine.Transform _pivotUIRoot {
        get;
        private set;
    }
    public UnityEngine.Transform _PivotToast {
        get;
        private set;
    }
    public UnityEngine.Transform _PivotAlwaysOnTop {
        get;
        private set;
    }
    public UnityEngine.Transform _PivotAlwaysOnTopAnchorBottom {
        get;
        private set;
    }
    public UnityEngine.GameObject _goCurrentRootUI {
        get;
        private set;
    }
    public GUIhud _guiHud {
        get;
        private set;
    }
    public UnityEngine.Camera _CameraUIRoot {
        get;
        private set;
    }
    public UnityEngine.Camera _CameraAlwaysOnTop {
        get;
        private set;
    }
    public GUIUpdateResolution GUIUpdateResolution {
        get {
            return this._guiUpdateResolution;
        }
    }
    /// <summary>
    /// Creates the chat object on first use from the OutGame Chat prefab and caches it; if the
    /// prefab fails to load, null is returned and the next call tries again.
    /// </summary>
    public GUIChat GetChat() {
        if ((UnityEngine.Object)this._guiChat == (UnityEngine.Object)null) {
            UnityEngine.GameObject prefab = (object)ResourceManager.Load("UI/Prefab/OutGame/Chat") as UnityEngine.GameObject;
            if ((UnityEngine.Object)prefab != (UnityEngine.Object)null) {
                UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefab);
                ((UnityEngine.Object)gameObject).name = ((UnityEngine.Object)gameObject).name.Replace("(Clone)", string.Empty);
                this._guiChat = gameObject.AddComponent<GUIChat>();
                // Assigning transform.parent keeps the world transform, so local position and
                // scale are reset afterwards to sit at the pivot's origin.
                gameObject.transform.parent = this._pivotUIRoot;
                gameObject.transform.localPosition = UnityEngine.Vector3.zero;
                gameObject.transform.localScale = UnityEngine.Vector3.one;
            }
        }
        return this._guiChat;
    }
    /// <summary>
    /// Needs _goUIRoot set. Slot n (0 to 4) takes child PivotPopup/Popup{n+1}, that pivot's Camera
    /// child and layer DEPTH{n+1}; the pivot is then hidden until a popup is placed in it.
    /// </summary>
    private void CreatePopupInfos() {
        for (int index = 0; index < 5; ++index) {
            this._arrPopupInfo[index] = new GUIManager.PopupInfo();
            this._arrPopupInfo[index]._Pivot = util.Find(this._goUIRoot, "PivotPopup/Popup" + (index + 1).ToString(), false).transform;
            this._arrPopupInfo[index]._Camera = util.GetComponent<UnityEngine.Camera>(this._arrPopupInfo[index]._Pivot.gameObject, "Camera", false);
            this._arrPopupInfo[index]._Layer = UnityEngine.LayerMask.NameToLayer("DEPTH" + (index + 1).ToString());
            this._arrPopupInfo[index]._Pivot.gameObject.SetActive(false);
        }
    }
    private void Initialize() {
        // Order matters below: the root must exist before any Find, and _PivotToast must be set
        // before SetActiveToastCamera reads it.
        UnityEngine.Object obj = ResourceManager.Load("ExcludeAssetBundle/UIRoot");
        this._goUIRoot = (object)UnityEngine.Object.Instantiate(obj) as UnityEngine.GameObject;
        this._goUIRoot.transform.parent = this.transform;
        ((UnityEngine.Object)this._goUIRoot).name = "UIRoot";
        this._guiUpdateResolution = this._goUIRoot.GetComponent<GUIUpdateResolution>();
        this._pivotUIRoot = util.Find(this._goUIRoot, "PivotUIRoot", false).transform;
        this._CameraUIRoot = util.GetComponent<UnityEngine.Camera>(this._pivotUIRoot.gameObject, "Camera", false);
        this.CreatePopupInfos();
        this._PivotToast = util.Find(this._goUIRoot, "PivotToast", false).transform;
        this._PivotAlwaysOnTop = util.Find(this._goUIRoot, "PivotAlwaysOnTop", false).transform;
        this._PivotAlwaysOnTopAnchorBottom = util.Find(this._goUIRoot, "PivotAlwaysOnTop/AnchorBottom", false).transform;
        this._CameraAlwaysOnTop = util.GetComponent<UnityEngine.Camera>(this._PivotAlwaysOnTop.gameObject, "Camera", false);
        // The toast camera starts switched off, except that SetActiveToastCamera does nothing
        // while the current scene is SCENE_GAME.
        this.SetActiveToastCamera(false);
        this._Initialized = true;
    }
    /// <summary>
    /// Nulls both statics after destroying the container, so isNull reports true and the next
    /// Instance access rebuilds everything; Unity performs the destruction at the end of the frame.
    /// </summary>
    public static void Destroy() {
        GameGlobal.Instance().StopWaitNextSpeed();
        UnityEngine.Object.Destroy((UnityEngine.Object)GUIManager._container);
        GUIManager._instance = (GUIManager)null;
        GUIManager._container = (UnityEngine.GameObject)null;
    }
    /// <summary>
    /// The prefab name and component type come from GameGlobal's current scene message, not from
    /// sceneType, so that message has to describe the same scene.
    /// </summary>
    public UIRootEx CreateCurrentRootUI(GameGlobal.SCENE sceneType) {
        System.Collections.Generic.Dictionary<GameGlobal.SCENE, UnityEngine.GameObject>.Enumerator enumerator = this._dicGoUiRoot.GetEnumerator();
        System.Collections.Generic.List<GameGlobal.SCENE> sceneList = new System.Collections.Generic.List<GameGlobal.SCENE>();
        // Going to login drops every cached root plus the HUD and chat; the HUD and chat destroy
        // calls repeat per entry but return early once their object is gone.
        if (sceneType == GameGlobal.SCENE.SCENE_LOGIN) {
            while (enumerator.MoveNext()) {
                sceneList.Add(enumerator.Current.Key);
                UnityEngine.Object.Destroy((UnityEngine.Object)enumerator.Current.Value);
                GUIManager.Instance.DestroyBaseHud();
                GUIManager.Instance.DestroyChat();
            }
        } else {
            // Other scenes drop only cached login, character-creation and room roots, so those
            // three are always rebuilt: asking for SCENE_ROOM with a cached room root destroys it
            // here and falls through to instantiation.
            while (enumerator.MoveNext()) {
                if (enumerator.Current.Key != GameGlobal.SCENE.SCENE_LOGIN && enumerator.Current.Key != GameGlobal.SCENE.SCENE_CHARCREATE && enumerator.Current.Key != GameGlobal.SCENE.SCENE_ROOM) {
                    continue;
                }
                sceneList.Add(enumerator.Current.Key);
                UnityEngine.Object.Destroy((UnityEngine.Object)enumerator.Current.Value);
            }
        }
        // Keys are removed after enumeration because changing a Dictionary while enumerating it
        // throws.
        for (int index = 0; index < sceneList.Count; ++index)
            this._dicGoUiRoot.Remove(sceneList[index]);
        if ((UnityEngine.Object)this._goCurrentRootUI != (UnityEngine.Object)null)
            this._goCurrentRootUI.SetActive(false);
        string componentName = GameGlobal.Instance().currentSceneMsg._ComponentName;
        if (this._dicGoUiRoot.ContainsKey(sceneType)) {
            this._goCurrentRootUI = this._dicGoUiRoot[sceneType];
            this._goCurrentRootUI.SetActive(true);
            // HUD refreshes follow the assignment of _goCurrentRootUI because SetJoyHud reads the
            // GUIshop component from it.
            this.SetHudBackgroundColor();
            this.SetGoldEggHud();
            this.SetJoyHud();
            // A cached root already carries the component added when it was created, so it is
            // looked up by name rather than added again.
            return this._goCurrentRootUI.GetComponent(componentName) as UIRootEx;
        }
        UnityEngine.GameObject original = ResourceManager.Load_ConsiderLetterboxSize(GameGlobal.Instance().currentSceneMsg._PrefabName);
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(original);
        ((UnityEngine.Object)gameObject).name = ((UnityEngine.Object)original).name;
        if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null) {
            this._dicGoUiRoot.Add(sceneType, gameObject);
            // The root script type is resolved from its name at run time and attached to the new
            // instance.
            UIRootEx rootEx = gameObject.AddComponent(System.Type.GetType(componentName)) as UIRootEx;
            this._goCurrentRootUI = gameObject;
            gameObject.transform.parent = this._pivotUIRoot;
            gameObject.transform.localScale = UnityEngine.Vector3.one;
            gameObject.transform.localPosition = UnityEngine.Vector3.zero;
            this.SetHudBackgroundColor();
            this.SetGoldEggHud();
            this.SetJoyHud();
            return rootEx;
        }
        return (UIRootEx)null;
    }
    /// <summary>
    /// Destroys the current root and forgets its cache entry, so the next CreateCurrentRootUI for
    /// that scene instantiates it fresh.
    /// </summary>
    public void ReleaseCurrentRootUI() {
        if ((UnityEngine.Object)this._goCurrentRootUI == (UnityEngine.Object)null)
            return;
        foreach (System.Collections.Generic.KeyValuePair<GameGlobal.SCENE, UnityEngine.GameObject> pair in this._dicGoUiRoot) {
            if ((UnityEngine.Object)pair.Value == (UnityEngine.Object)this._goCurrentRootUI) {
                this._dicGoUiRoot.Remove(pair.Key);
                // Breaking right after Remove avoids advancing an enumerator over a modified
                // dictionary, which would throw.
                break;
            }
        }
        UnityEngine.Object.Destroy((UnityEngine.Object)this._goCurrentRootUI);
        this._goCurrentRootUI = (UnityEngine.GameObject)null;
    }
    public void SetAlwaysOnTop(UnityEngine.GameObject go) {
        go.transform.parent = this._PivotAlwaysOnTop;
        go.transform.localScale = UnityEngine.Vector3.one;
        go.transform.localPosition = UnityEngine.Vector3.zero;
        // Moves the whole subtree onto the pivot's layer; SetAlwaysOnTopOnlyPivot below reparents
        // the same way but leaves layers as they are.
        NGUITools.SetLayer(go, this._PivotAlwaysOnTop.gameObject.layer);
    }
    public void SetAlwaysOnTopOnlyPivot(UnityEngine.GameObject go) {
        go.transform.parent = this._PivotAlwaysOnTop;
        go.transform.localScale = UnityEngine.Vector3.one;
        go.transform.localPosition = UnityEngine.Vector3.zero;
    }
    /// <summary>
    /// Only the top slot is checked, because GetEmptyPopupInfo fills upward from the highest
    /// occupied slot; slot 4 occupied means no room even if lower slots are free.
    /// </summary>
    public bool HasEmptyPopup() {
        return (UnityEngine.Object)this._arrPopupInfo[this._arrPopupInfo.Length - 1]._GoPopup == (UnityEngine.Object)null;
    }
    /// <summary>
    /// Returns the slot just above the highest occupied one and activates its pivot; gaps below are
    /// not reused. With slots 0 and 2 filled it returns slot 3; with none filled, slot 0. When slot
    /// 4 is filled its popup is destroyed, a critical log is written and slot 4 is handed back.
    /// </summary>
    private GUIManager.PopupInfo GetEmptyPopupInfo() {
        for (int index = this._arrPopupInfo.Length - 1; index >= 0; --index) {
            if ((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup != (UnityEngine.Object)null) {
                if (index >= 4) {
                    UnityEngine.Object.Destroy((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup);
                    this._arrPopupInfo[index]._GoPopup = (UnityEngine.GameObject)null;
                    GodLib.MLog.LogCritical((object)"GetEmptyPopupInfo Failed: Max Popup");
                    return this._arrPopupInfo[index];
                }
                this._arrPopupInfo[index + 1]._Pivot.gameObject.SetActive(true);
                return this._arrPopupInfo[index + 1];
            }
        }
        this._arrPopupInfo[0]._Pivot.gameObject.SetActive(true);
        return this._arrPopupInfo[0];
    }
    /// <summary>
    /// Places the popup in slot 0 whatever is there, replacing the slot's reference, and keeps the
    /// popup's current layer, unlike SetPopup.
    /// </summary>
    public GUIManager.PopupInfo SetPopupDepth1(UnityEngine.GameObject goPopup) {
        GUIManager.PopupInfo arrPopupInfo = this._arrPopupInfo[0];
        this._arrPopupInfo[0]._Pivot.gameObject.SetActive(true);
        goPopup.transform.parent = arrPopupInfo._Pivot;
        goPopup.transform.localScale = UnityEngine.Vector3.one;
        ((UnityEngine.Object)goPopup).name = ((UnityEngine.Object)goPopup).name.Replace("(Clone)", string.Empty);
        arrPopupInfo._GoPopup = goPopup;
        return arrPopupInfo;
    }
    /// <summary>
    /// changeLayer false keeps the popup's own layers instead of moving it onto the slot's DEPTH
    /// layer.
    /// </summary>
    public GUIManager.PopupInfo SetPopup(UnityEngine.GameObject goPopup, bool changeLayer = true) {
        GUIManager.PopupInfo emptyPopupInfo = this.GetEmptyPopupInfo();
        if (emptyPopupInfo == null)
            return (GUIManager.PopupInfo)null;
        goPopup.transform.parent = emptyPopupInfo._Pivot;
        goPopup.transform.localScale = UnityEngine.Vector3.one;
        ((UnityEngine.Object)goPopup).name = ((UnityEngine.Object)goPopup).name.Replace("(Clone)", string.Empty);
        if (changeLayer)
            NGUITools.SetLayer(goPopup, emptyPopupInfo._Layer);
        emptyPopupInfo._GoPopup = goPopup;
        return emptyPopupInfo;
    }
    /// <summary>
    /// Returns the DEPTH layer of the slot holding goPopup, or -1 if no slot holds it.
    /// </summary>
    public int GetPopupLayer(UnityEngine.GameObject goPopup) {
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            GUIManager.PopupInfo arrPopupInfo = this._arrPopupInfo[index];
            if ((UnityEngine.Object)arrPopupInfo._GoPopup == (UnityEngine.Object)goPopup)
                return arrPopupInfo._Layer;
        }
        return -1;
    }
    /// <summary>
    /// Counts child transforms of each slotted popup rather than occupied slots: two popups with
    /// three children each give 6.
    /// </summary>
    public int GetPopupCount() {
        int num = 0;
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null))
                num += this._arrPopupInfo[index]._GoPopup.transform.childCount;
        }
        return num;
    }
    /// <summary>
    /// Closes popups whose type value is 2 to 8 inclusive. After DestroyImmediate the slot
    /// reference compares equal to null at once, so the slot reads as empty without being cleared.
    /// </summary>
    public void DestroyCommonPopup() {
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null)) {
                POPUP_Base component = this._arrPopupInfo[index]._GoPopup.GetComponent<POPUP_Base>();
                if (!((UnityEngine.Object)component == (UnityEngine.Object)null) && component._PopupInfo != null && 1 < (int)component._PopupInfo.popupType && (int)component._PopupInfo.popupType < 9) {
                    PopupManager.ClosePopupEx(component._PopupInfo, component.gameObject, true);
                    UnityEngine.Object.DestroyImmediate((UnityEngine.Object)component.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Makes backboards fully opaque for every slotted popup whose info sets tintBackBoard; other
    /// popups are untouched.
    /// </summary>
    public void ActivatePopupBackBoardAll() {
        for (int index = this._arrPopupInfo.Length - 1; index >= 0; --index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null)) {
                POPUP_Base component = this._arrPopupInfo[index]._GoPopup.GetComponent<POPUP_Base>();
                if (!((UnityEngine.Object)component == (UnityEngine.Object)null) && component._PopupInfo != null && component._PopupInfo.tintBackBoard) {
                    UnityEngine.GameObject gameObject = util.Find(component.gameObject, "back_board", true);
                    if (!((UnityEngine.Object)gameObject == (UnityEngine.Object)null)) {
                        UIPanel panel = gameObject.GetComponent<UIPanel>();
                        if (!((UnityEngine.Object)panel == (UnityEngine.Object)null))
                            panel.alpha = 1f;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Walks from the top slot down: the first backboard panel found gets alpha 1 and every lower
    /// one 0.01, so only the topmost tint shows, whatever tintBackBoard says. With popups in slots
    /// 1 and 3, slot 3 gets 1 and slot 1 gets 0.01.
    /// </summary>
    public void ActivatePopupBackBoardOnlyOne() {
        bool flag = false;
        for (int index = this._arrPopupInfo.Length - 1; index >= 0; --index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null)) {
                POPUP_Base component = this._arrPopupInfo[index]._GoPopup.GetComponent<POPUP_Base>();
                if (!((UnityEngine.Object)component == (UnityEngine.Object)null) && component._PopupInfo != null) {
                    UnityEngine.GameObject gameObject = util.Find(component.gameObject, "back_board", true);
                    if (!((UnityEngine.Object)gameObject == (UnityEngine.Object)null)) {
                        UIPanel panel = gameObject.GetComponent<UIPanel>();
                        if (!((UnityEngine.Object)panel == (UnityEngine.Object)null)) {
                            if (flag) {
                                panel.alpha = 0.01f;
                            } else {
                                panel.alpha = 1f;
                                flag = true;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Searches slots from the bottom, then the always-on-top pivot, its bottom anchor and the
    /// toast pivot, returning the first T found or null.
    /// </summary>
    public T GetPopupRoot<T>() where T : POPUP_Base {
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null)) {
                T component = this._arrPopupInfo[index]._GoPopup.GetComponent<T>();
                if (!((UnityEngine.Object)component == (UnityEngine.Object)null))
                    return component;
            }
        }
        T childOnTop = this._PivotAlwaysOnTop.GetComponentInChildren<T>();
        if ((UnityEngine.Object)childOnTop != (UnityEngine.Object)null)
            return childOnTop;
        T childAnchorBottom = this._PivotAlwaysOnTopAnchorBottom.GetComponentInChildren<T>();
        if ((UnityEngine.Object)childAnchorBottom != (UnityEngine.Object)null)
            return childAnchorBottom;
        T childToast = this._PivotToast.GetComponentInChildren<T>();
        if ((UnityEngine.Object)childToast != (UnityEngine.Object)null)
            return childToast;
        return default (T);
    }
    /// <summary>
    /// Matches on the popup's declared type; the first match from slot 0 upward wins.
    /// </summary>
    public UIRootEx GetPopupRoot(PopupManager.POPUPTYPE type) {
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if (!((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup == (UnityEngine.Object)null)) {
                POPUP_Base component = this._arrPopupInfo[index]._GoPopup.GetComponent<POPUP_Base>();
                if (!((UnityEngine.Object)component == (UnityEngine.Object)null) && component._PopupInfo != null && component._PopupInfo.popupType == type)
                    return (UIRootEx)component;
            }
        }
        return (UIRootEx)null;
    }
    /// <summary>
    /// Maps DEPTH1 to DEPTH5 onto slots 0 to 4 and LAST_DEPTH onto the highest occupied slot; any
    /// other name, or LAST_DEPTH with every slot empty, gives null. GetPopupCamera uses the same
    /// mapping.
    /// </summary>
    public UnityEngine.GameObject GetPoup(string layerName) {
        int index;
        if (layerName.Equals("DEPTH1"))
            index = 0;
        else if (layerName.Equals("DEPTH2"))
            index = 1;
        else if (layerName.Equals("DEPTH3"))
            index = 2;
        else if (layerName.Equals("DEPTH4"))
            index = 3;
        else if (layerName.Equals("DEPTH5")) {
            index = 4;
        } else {
            if (!layerName.Equals("LAST_DEPTH"))
                return (UnityEngine.GameObject)null;
            index = this.GetLastPopupDepth();
            if (index < 0)
                return (UnityEngine.GameObject)null;
        }
        return this._arrPopupInfo[index]._GoPopup;
    }
    /// <summary>
    /// Compares against the name with the clone suffix already removed by SetPopup or
    /// SetPopupDepth1.
    /// </summary>
    public UnityEngine.GameObject GetPopupByName(string popupName) {
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if ((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup != (UnityEngine.Object)null && ((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup).name == popupName)
                return this._arrPopupInfo[index]._GoPopup;
        }
        return (UnityEngine.GameObject)null;
    }
    /// <summary>
    /// Index of the highest occupied slot, or -1 when all are empty.
    /// </summary>
    private int GetLastPopupDepth() {
        for (int index = this._arrPopupInfo.Length - 1; index >= 0; --index) {
            if ((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup != (UnityEngine.Object)null)
                return index;
        }
        return -1;
    }
    /// <summary>
    /// Neither toasts nor the wait-lock overlay are parented while in SCENE_GAME; the toast's scale
    /// is not reset, unlike the wait-lock object's.
    /// </summary>
    public void SetToast(UnityEngine.GameObject goToast) {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        goToast.transform.parent = this._PivotToast;
    }
    public void SetWaitLockPacket(UnityEngine.GameObject goWaitLockPacket) {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        goWaitLockPacket.transform.parent = this._PivotAlwaysOnTop;
        goWaitLockPacket.transform.localScale = UnityEngine.Vector3.one;
    }
    /// <summary>
    /// Hides pivots of empty slots, undoing activations made by GetEmptyPopupInfo or SetPopupDepth1
    /// once their popups are gone.
    /// </summary>
    public void DisableEmptyPopupPivot() {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            GUIManager.PopupInfo arrPopupInfo = this._arrPopupInfo[index];
            if ((UnityEngine.Object)arrPopupInfo._GoPopup == (UnityEngine.Object)null)
                arrPopupInfo._Pivot.gameObject.SetActive(false);
        }
    }
    public void SetActiveToastCamera(bool flag) {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        UnityEngine.Transform transform = this._PivotToast.Find("Camera");
        if ((UnityEngine.Object)transform == (UnityEngine.Object)null)
            return;
        transform.gameObject.SetActive(flag);
    }
    public void SetActiveAlwaysOnTopCamera(bool flag) {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        UnityEngine.Transform transform = this._PivotAlwaysOnTop.Find("Camera");
        if ((UnityEngine.Object)transform == (UnityEngine.Object)null)
            return;
        transform.gameObject.SetActive(flag);
    }
    public void DestroyChat() {
        if ((UnityEngine.Object)this._guiChat == (UnityEngine.Object)null)
            return;
        UnityEngine.Object.Destroy((UnityEngine.Object)this._guiChat.gameObject);
        this._guiChat = (GUIChat)null;
    }
    /// <summary>
    /// Destroys every slotted popup and clears the slot references; their pivots stay active until
    /// DisableEmptyPopupPivot runs.
    /// </summary>
    public void ClearAllPopup() {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        for (int index = 0; index < this._arrPopupInfo.Length; ++index) {
            if ((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup != (UnityEngine.Object)null) {
                UnityEngine.Object.Destroy((UnityEngine.Object)this._arrPopupInfo[index]._GoPopup);
                this._arrPopupInfo[index]._GoPopup = (UnityEngine.GameObject)null;
            }
        }
    }
    /// <summary>
    /// Destroys added content under both always-on-top pivots while keeping anything named
    /// AnchorBottom, PivotAlwaysOnTop or Camera, so the camera and bottom anchor remain for later
    /// use.
    /// </summary>
    public void ClearAlwaysOnTop() {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;
        foreach (UnityEngine.Transform child in TransformEx.GetChildAll(this._PivotAlwaysOnTopAnchorBottom)) {
            if (!((UnityEngine.Object)child).name.Equals("AnchorBottom"))
                UnityEngine.Object.Destroy((UnityEngine.Object)child.gameObject);
        }
        foreach (UnityEngine.Transform child in TransformEx.GetChildAll(this._PivotAlwaysOnTop)) {
            if (!((UnityEngine.Object)child).name.Equals("PivotAlwaysOnTop")) {
                if (!((UnityEngine.Object)child).name.Equals("Camera")) {
                    if (!((UnityEngine.Object)child).name.Equals("AnchorBottom"))
                        UnityEngine.Object.Destroy((UnityEngine.Object)child.gameObject);
                    else
                        continue;
                } else
                    continue;
            }
        }
    }
    public UnityEngine.Camera GetPopupCamera(string layerName) {
        int index;
        if (layerName.Equals("DEPTH1"))
            index = 0;
        else if (layerName.Equals("DEPTH2"))
            index = 1;
        else if (layerName.Equals("DEPTH3"))
            index = 2;
        else if (layerName.Equals("DEPTH4"))
            index = 3;
        else if (layerName.Equals("DEPTH5")) {
            index = 4;
        } else {
            if (!layerName.Equals("LAST_DEPTH"))
                return (UnityEngine.Camera)null;
            index = this.GetLastPopupDepth();
            if (index < 0)
                return (UnityEngine.Camera)null;
        }
        return this._arrPopupInfo[index]._Camera;
    }
    /// <summary>
    /// Checks the singleton without triggering the lazy creation in Instance.
    /// </summary>
    public static bool isNull() {
        return (UnityEngine.Object)GUIManager._instance == (UnityEngine.Object)null;
    }
    /// <summary>
    /// Creates the HUD once under the UI root pivot and colours it for the current scene; later
    /// calls do nothing while it exists.
    /// </summary>
    private void MakeHud() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null) {
            UnityEngine.GameObject prefab = (object)ResourceManager.Load("UI/Prefab/OutGame/Hud") as UnityEngine.GameObject;
            if ((UnityEngine.Object)prefab != (UnityEngine.Object)null) {
                UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefab);
                ((UnityEngine.Object)gameObject).name = ((UnityEngine.Object)gameObject).name.Replace("(Clone)", string.Empty);
                this._guiHud = gameObject.AddComponent<GUIhud>();
                gameObject.transform.parent = this._pivotUIRoot;
                gameObject.transform.localPosition = UnityEngine.Vector3.zero;
                gameObject.transform.localScale = UnityEngine.Vector3.one;
            }
            this.SetHudBackgroundColor();
        }
    }
    /// <summary>
    /// Skipped when the HUD is missing or hidden.
    /// </summary>
    public void UpdateNetSpeed(long sendStartTime, long sendEndTime) {
        if (!((UnityEngine.Object)this._guiHud != (UnityEngine.Object)null) || !this._guiHud.gameObject.activeSelf)
            return;
        this._guiHud.UpdateNetSpeed(sendStartTime, sendEndTime);
    }
    /// <summary>
    /// Chat and base HUD updates create the HUD on demand outside SCENE_GAME, whereas the gold,
    /// cash and golden egg updates below only refresh an existing HUD.
    /// </summary>
    public void UpdateHudChat(string msg) {
        if (!(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME))
            return;
        this.MakeHud();
        this._guiHud.SetChatLabel(msg);
    }
    public void UpdateBaseHud() {
        if (!(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME))
            return;
        this.MakeHud();
        this._guiHud.SetWalletInfo(GameGlobal.Instance().WalletInfo);
        this._guiHud.UpdateSettingBtnBadge();
    }
    public void UpdateHudGold() {
        if (!(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME) || !((UnityEngine.Object)this._guiHud != (UnityEngine.Object)null))
            return;
        this._guiHud.SetGoldInfo(GameGlobal.Instance().WalletInfo);
    }
    public void UpdateHudCash() {
        if (!(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME) || !((UnityEngine.Object)this._guiHud != (UnityEngine.Object)null))
            return;
        this._guiHud.SetCashInfo(GameGlobal.Instance().WalletInfo);
    }
    public void UpdateHudGoldEgg() {
        if (!(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME) || !((UnityEngine.Object)this._guiHud != (UnityEngine.Object)null))
            return;
        this._guiHud.SetGoldEggInfo(GameGlobal.Instance().WalletInfo);
    }
    /// <summary>
    /// Only acts in the lobby, passing the ticket update state to the settings button badge.
    /// </summary>
    public void RefreshSettingBtnBadge() {
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOBBY)
            return;
        this._guiHud.SetSettingBtnBadge(Singleton<ZendeskManager>.instance.IsTicketUpdated());
    }
    public void DestroyBaseHud() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        UnityEngine.Object.Destroy((UnityEngine.Object)this._guiHud.gameObject);
        this._guiHud = (GUIhud)null;
    }
    /// <summary>
    /// The golden egg counter shows only in the skill gacha and shop scenes.
    /// </summary>
    public void SetGoldEggHud() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SKILL_GACHA || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP)
            this._guiHud.ShowGoldEgg(true);
        else
            this._guiHud.ShowGoldEgg(false);
    }
    public UnityEngine.GameObject GetGoldEggIcon() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return (UnityEngine.GameObject)null;
        return this._guiHud.GetGoldEggIcon();
    }
    /// <summary>
    /// In the shop the joy display follows NeedToShowHudJoy on the current root's GUIshop;
    /// elsewhere, or with no GUIshop there, it is hidden.
    /// </summary>
    public void SetJoyHud() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP) {
            GUIshop component = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIshop>();
            if ((UnityEngine.Object)component != (UnityEngine.Object)null && component.NeedToShowHudJoy())
                this._guiHud.ShowJoy(true);
            else
                this._guiHud.ShowJoy(false);
        } else
            this._guiHud.ShowJoy(false);
    }
    /// <summary>
    /// Red in the dice scene, blue everywhere else.
    /// </summary>
    private void SetHudBackgroundColor() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_DICE)
            this._guiHud.SetBgColor("red");
        else
            this._guiHud.SetBgColor("blue");
    }
    public void SetHudActive(bool bActive) {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        this._guiHud.gameObject.SetActive(bActive);
    }
    /// <summary>
    /// Reports false when no HUD exists rather than creating one.
    /// </summary>
    public bool GetHudActive() {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return false;
        return this._guiHud.gameObject.activeSelf;
    }
    public void ShowGoldEggGetEffect(float delayTime) {
        if ((UnityEngine.Object)this._guiHud == (UnityEngine.Object)null)
            return;
        this._guiHud.ShowGoldEggGetEffect(delayTime);
    }
    /// <summary>
    /// One popup slot: the popup placed there, the slot's pivot and camera taken from the UIRoot
    /// prefab, and its DEPTH layer index.
    /// </summary>
    [System.Serializable]
    public class PopupInfo {
        public UnityEngine.GameObject _GoPopup;
        public UnityEngine.Transform _Pivot;
        public int _Layer;
        public UnityEngine.Camera _Camera;
        public PopupInfo() {
        }
    }
}
