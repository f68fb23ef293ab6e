/*
 * Builds a lookup of descendant GameObjects under this root, keyed by slash-joined name paths, and
 * offers helpers that find an object by path and set NGUI widget state such as labels, sprites,
 * textures, toggles, sliders and buttons. Awake builds the lookup, binds each UIButton to a method
 * named OnButton_<object name> on this component, passes label text through StringManager, and
 * then calls Initialize for subclasses. Coroutines animate a label's number, a slider's value and
 * a screen-sized black quad used for fading. Both fade coroutines share the lazily built quad and
 * the _Temp fields. Release stops coroutines and textures, and OnDestroy destroys the quad and
 * drops the lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GodLib;

/// <summary>
/// UIObject Control Class
/// </summary>
public class UIRootEx : MonoBehaviour
{
    /// <summary>
    /// Base settings for the animation info types below; the fade coroutines in this class read
    /// autoReverse, delay and duration from it.
    /// </summary>
    public class ChangePropertyInfo
    {
        /// <summary>
        /// When true, a fade ends by restoring the alpha it started from instead of keeping its end
        /// alpha.
        /// </summary>
        public bool   autoReverse = false;
        /// <summary>
        /// Seconds to wait before a fade starts; values at or below Mathf.Epsilon skip the wait.
        /// </summary>
        public float  delay       = 0f;
        /// <summary>
        /// Fade length in seconds, also turned into a per-second alpha step of 1/duration, so 0.5
        /// gives 2 alpha per second.
        /// </summary>
        public float  duration    = 0f;
        public string target      = string.Empty;
        public string propertyName = string.Empty;
    }

    public class ChangeColorInfo : ChangePropertyInfo
    {
        public Color  color       = Color.white;
    }

    public class ChangeSizeInfo : ChangePropertyInfo
    {
        public Vector3 scale = Vector3.one;
    }

    public class ChangeSpriteInfo : ChangePropertyInfo
    {
        public string spriteName = string.Empty;
    }

    public class ChangeTextInfo : ChangePropertyInfo
    {
        public string text = string.Empty;
    }

    public class ChangePositionInfo : ChangePropertyInfo
    {
        public Vector3 pos = Vector3.zero;
    }

    public class AlternateInfo : ChangePropertyInfo
    {
        public float tickTime = 0f;
    }

    public class FadeInOutInfo : ChangePropertyInfo
    {
        public bool synLoadMap = true;
    }

    public class ScaleAnimInfo : ChangePropertyInfo
    {
        public float distScale;
        public bool loop = false;
        public float tickRatio;
    }

    /// <summary>
    /// Derives from ChangePositionInfo, so it carries a pos value as well as its rotation fields.
    /// </summary>
    public class RotateAnimInfo : ChangePositionInfo
    {
        public Vector3 distRotation;
        public bool loop = false;
        public float tickRatio;
    }

    public enum FadeObjectDepth
    {
        Now = 10,
    }

    /// <summary>
    /// 구현  : textureName
    /// </summary>
    public Dictionary<UITexture, string> textures = new Dictionary<UITexture, string>();
    public bool isAcceptEvent = true;                                           // 이벤트를 받을 수 있는지 여부.
    /// <summary>
    /// When false, Awake skips the child walk, so the path lookup stays empty and every path-based
    /// helper finds nothing.
    /// </summary>
    protected bool _BindComponent = true;                                       // 자식 오브젝트에 대한 연결.
    /// <summary>
    /// Cached only when a GameObject named MainMessage exists in the scene.
    /// </summary>
    public SceneMessageEx _sceneMsg = null;
    /// <summary>
    /// Keys are slash-joined full-name paths of the objects visited in Awake; GetObject and every
    /// path-based helper read from here.
    /// </summary>
    private Dictionary<string, GameObject> guiObjects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Fade state shared by FadeInEx and FadeOutEx: the quad, its renderer, the starting alpha, the
    /// running alpha, the per-second step and the start time.
    /// </summary>
    private GameObject _FadeObj = null;
    private MeshRenderer _TempMeshRenderer;
    private float _TempPrev = 0.0f;
    private float _TempCurAlpha = 0.0f;
    private float _TempStep = 0.0f;
    private float _TempStartTime = 0f;

    /// <summary>
    /// Creates the fade quad on first access and returns the cached quad afterwards; it returns
    /// null if the quad or its MeshRenderer cannot be obtained.
    /// </summary>
    public GameObject fadeObject
    {
        get
        {
            if (null == _FadeObj)
            {
                _FadeObj = GameObject.CreatePrimitive(PrimitiveType.Quad);

                if (null == _FadeObj)
                {
                    MLog.LogError("_FadeObject == null");
                    return null;
                }
                _FadeObj.layer = LayerMask.NameToLayer("UI");
                // The size is taken from the screen resolution once, at creation; for example, a
                // 1920x1080 screen gives a scale of (1920, 1, 1080).
                _FadeObj.transform.localScale = new Vector3(Screen.width, 1, Screen.height);
                _FadeObj.transform.parent = transform;
                _FadeObj.transform.eulerAngles = new Vector3(270f, 0, 0);
                // Placed 10 units from this root, in the direction opposite its forward axis.
                _FadeObj.transform.position = transform.position - (transform.forward * 10f);

                _TempMeshRenderer = _FadeObj.GetComponent<MeshRenderer>();
                if (null == _TempMeshRenderer)
                {
                    MLog.LogError("null == _TempMeshRenderer");
                    return null;
                }

                // Accessing material gives this renderer its own material instance, and the
                // transparent shader lets the alpha written by the fades take effect.
                _TempMeshRenderer.material.shader = Shader.Find("Transparent/Diffuse");
            }
            return _FadeObj;
        }
    }

    //  초기화.
    virtual protected void Awake()
    {
        // Finds the object by name anywhere in the loaded scene.
        GameObject _mainMsg = GameObject.Find("MainMessage");

        // Without MainMessage, setup continues only in the scene named scene_splash; in any other
        // scene, Awake returns before building the lookup and before calling Initialize.
        if( _mainMsg == null)
        {
            //  Splash Page일 경우엔 예외처리를 한다.
            if (false == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("scene_splash"))
                return;
        }
        //  sceneMsg가 있을 때만 캐싱한다.
        if (_mainMsg)
        {
            _sceneMsg = _mainMsg.GetComponent<SceneMessageEx>();
        }
        // Emptied before the walk so the map holds only the objects found in this pass.
        guiObjects.Clear();
        if (_BindComponent)
        {
            // Runs once for each transform that DoRecursively visits under this root.
            transform.DoRecursively(x =>
            {
                var path = x.gameObject.GetFullNames().ToList();
                // The names from GetFullNames are joined with "/"; for example, the names Root,
                // Panel and Btn give "Root/Panel/Btn", and callers must pass exactly this string.
                var pathA = string.Join("/", path.ToArray());
                // When two objects produce the same path, such as same-named siblings, the first
                // one visited is kept.
                if (!guiObjects.ContainsKey(pathA))
                {
                    guiObjects.Add(pathA, x.gameObject);
                }

                if (x.gameObject.GetComponent<UIButton>() != null)
                {
                    // Wiring happens here, so each button needs a matching handler on this
                    // component, or Awake throws.
                    ButtonEventSet(x);
                }

                if (x.gameObject.GetComponent<UILabel>() != null)
                {
                    // The label's text in the scene is treated as a key and replaced by what
                    // StringManager returns for it.
                    x.gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString(x.gameObject.GetComponent<UILabel>().text);
                }
            });
        }

        // Runs after the lookup and button wiring, so overrides can use GetObject safely.
        Initialize();
    }

    /// <summary>
    /// Override point for subclasses; Awake calls it last.
    /// </summary>
    virtual public void Initialize()
    {
    }  

    // 수동으로 계산한 사이즈를 반환.
    public int GetManualHeight()
    {
        // Height for a 1280-wide reference at the screen's aspect ratio, in integer math: a
        // 1080x1920 screen gives 1280*1920/1080 = 2275.
        return 1280 * Screen.height / Screen.width;
    }

    //  버튼 이벤트 처리
    private void ButtonEventSet(Transform t)
    {
        var uiBtn = t.GetComponent<UIButton>();
        var eventDelegate = new EventDelegate();

        // Targets a method named after the object; for example, a button named Close calls
        // OnButton_Close on this instance.
        eventDelegate.Set(this, string.Format("OnButton_{0}", t.gameObject.name));

        try
        {
            // The handler receives the button's GameObject as its first parameter; the catch turns
            // a NullReferenceException here into an exception that names the object.
            eventDelegate.parameters[0] = util.MakeParameter(t.gameObject, typeof(GameObject));
        }
        catch (System.NullReferenceException)
        {
            throw new System.Exception("[UIRootEx - ButtonEventSet] Function Not Found : " + t.gameObject.name);
        }

        // Adds to onClick, so any delegates already there keep firing.
        uiBtn.onClick.Add(eventDelegate);
    }

    #region OBJECT
    /// <summary>
    /// On a miss, it logs the first stored key as a sample of the expected path format, warns, and
    /// returns null.
    /// </summary>
    public GameObject GetObject(string path)
    {
        if (guiObjects.ContainsKey(path) == false)
        {
            MLog.Log(guiObjects.FirstOrDefault().Key);
            MLog.LogWarning("guiObjects.ContainsKey(path) == false : " + path);
            return null;
        }
        return guiObjects[path];
    }

    public IEnumerable<GameObject> GetObjects()
    {
        // Enumerates the stored objects directly, without making a copy.
        return guiObjects.Values.AsEnumerable();
    }

    /// <summary>
    /// Returns null both for an unknown path and for an object without a UIGrid; only the first
    /// case logs from here.
    /// </summary>
    public UIGrid GetGrid(string path)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return null;
        }

        UIGrid grid = obj.GetComponent<UIGrid>();
        return grid;
    }

    public void ResetScroll(string path)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        UIScrollView scrollView = obj.GetComponent<UIScrollView>();
        if (scrollView == null)
        {
            MLog.LogError(string.Format("scrollView == null"));
            return;
        }
        // Moves the scroll view's content back to its starting position.
        scrollView.ResetPosition();
    }

    public void PlayAnimation(string path, string animationName)
    {
        var curObj = GetObject(path);
        if (curObj == null)
        {
            MLog.LogError(string.Format(" == null"));
            return;
        }
        // Expects an Animation component on the object found at the path.
        Animation ani = curObj.GetComponent<Animation>();
        ani.Play(animationName);
    }

    /// <summary>
    /// Returns false for an unknown path or a missing toggle, as well as for an unchecked toggle,
    /// so a false result alone does not tell these apart.
    /// </summary>
    public bool IsCheckToggle(string path)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return false;
        }

        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle == null)
        {
            MLog.LogError(string.Format("toggle == null"));
            return false;
        }
        return toggle.value;
    }

    public void SetToggle(string path, bool isCheck)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle == null)
        {
            MLog.LogError(string.Format("toggle == null"));
            return;
        }
        toggle.value = isCheck;
    }

    public void ReleaseTexture()
    {
        // Returns each recorded widget/name pair to TextureManager and enables the widget again;
        // the entries stay in the map afterwards.
        textures.Each(x =>
        {
            TextureManager.instance.ReleaseTexture(x.Key, x.Value);
            x.Key.enabled = true;
        });
    }

    public void SetThumbNailTexture(string path, string url)
    {
        GameObject obj = GetObject(path);
        if(obj == null)
        {
            Debug.LogError("obj == null" );
            return;
        }
        // The component is passed to UtilForNGUI whether or not the object has a UITexture.
        var uiTextrue = obj.GetComponent<UITexture>();
        UtilForNGUI.SetProfileImageFromURL(uiTextrue, url);
    }

    public void SetPortraitTexture(string path, string textureName)
    {
        GameObject obj = GetObject(path);
        UITexture uiTexture = obj.GetComponent<UITexture>();
        // Loads from the Sprite/ingame_portrait/ resources folder; for example, the name hero01
        // becomes Sprite/ingame_portrait/hero01. The object and its UITexture are used without
        // checks.
        uiTexture.mainTexture = ResourceManager.Load("Sprite/ingame_portrait/" + textureName) as Texture;
    }


    // Texture 설정
    public void SetTexture(string path, string textureName)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        UITexture uiTexture = obj.GetComponent<UITexture>();

        if (string.IsNullOrEmpty(textureName))
        {
            MLog.LogError("string.IsNullOrEmpty(textureName)");
            return;
        }

        if (uiTexture != null)
        {
            // Names that start with "http" are downloaded through TextureManager's
            // DownLoadApplyTexture coroutine; any other name is applied directly.
            if(textureName.StartsWith("http"))
            {
                TextureManager.instance.StartCoroutineEx("DownLoadApplyTexture", new object[] { uiTexture, textureName });
            }
            else
            {
                TextureManager.instance.ApplyTexture(uiTexture, textureName);    
            }
            
            // Removing and then adding keeps one entry per widget, holding the latest name, which
            // ReleaseTexture later hands back.
            if (textures.ContainsKey(uiTexture))
            {
                textures.Remove(uiTexture);
            }

            if (textures.ContainsKey(uiTexture) == false)
            {
                textures.Add(uiTexture, textureName);
            }
        }
    }

    public void SetTexture2(string path, string textureName)
    {
        GameObject obj = GetObject(path);
        UITexture uiTexture = obj.GetComponent<UITexture>();        
        // Unlike SetPortraitTexture, textureName here is the full resources path.
        uiTexture.mainTexture = ResourceManager.Load(textureName) as Texture;
    }

    public void SetSprite2(UISprite uiSprite, string spriteName)
    {
        // Reads "atlas/sprite": for example, "Common/btn_ok" loads Atlas/Common and shows btn_ok.
        // A name without '/' keeps the current atlas, and with "a/b/c" the segment c is ignored.
        string[] marks = spriteName.Split('/');
        if(marks.Length >= 2)
        {
            SetSprite(uiSprite, marks[1], string.Format("Atlas/{0}", marks[0]));
        }
        else
        {
            SetSprite(uiSprite, marks[0], string.Empty);
        }
    }

    public void SetSprite2(string path, string spriteName)
    {
        // Same splitting as the UISprite overload, but it resolves the widget through its path.
        string[] marks = spriteName.Split('/');
        if (marks.Length >= 2)
        {
            SetSprite(path, marks[1], string.Format("Atlas/{0}", marks[0]));
        }
        else
        {
            SetSprite(path, marks[0], string.Empty);
        }
    }

    public void SetSprite(UISprite uiSprite, string spriteName, string atlasPath = "")
    {
        if (uiSprite == null)
        {
            MLog.LogError(string.Format("this is not sprite obj"));
            return;
        }
        // If the current atlas does not contain the sprite, it tries an atlas at
        // Atlas/Item_icon/<spriteName>; a null atlas skips this check.
        if (uiSprite.atlas != null && uiSprite.atlas.GetListOfSprites().Contains(spriteName) == false)
        {
            uiSprite.atlas = ResourceManager.Load("Atlas/Item_icon/" + spriteName, typeof(UIAtlas)) as UIAtlas;
        }
        // A non-empty atlasPath overrides whatever atlas the step above chose; a load that is not
        // a UIAtlas becomes null through the 'as' cast.
        if (string.IsNullOrEmpty(atlasPath) == false)
        {
            uiSprite.atlas = ResourceManager.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
        }
        uiSprite.spriteName = spriteName;
        
    }

    public void SetSprite(string path, string spriteName, string atlasPath = "")
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }
        UISprite uiSprite = obj.GetComponent<UISprite>();
        if (uiSprite == null)
        {
            MLog.LogError("this is not sprite obj : " + path);
            return;
        }
        // Both overloads end in the UISprite version, so its atlas rules apply here too.
        SetSprite(uiSprite, spriteName, atlasPath);
    }

    public void HoverSetSprite(string path, string spriteName)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }
        // The sprite must be a direct child of the button, because the button is taken from the
        // parent transform.
        Transform btnTr = obj.transform.parent;
        if (btnTr == null)
        {
            MLog.LogError(string.Format("btnTr == null"));
            return;
        }
        UIButton uiBtn = btnTr.GetComponent<UIButton>();
        if (uiBtn == null)
        {
            MLog.LogError(string.Format("uiBtn == null"));
            return;
        }
        UISprite uiSprite = obj.GetComponent<UISprite>();
        if (uiSprite == null)
        {
            MLog.LogError("this is not sprite obj : " + path);
            return;
        }
        uiSprite.spriteName = spriteName;
        // Updating normalSprite as well makes the button's normal state use the new sprite.
        uiBtn.normalSprite = spriteName;
    }

    public void SetTweenColor(string path, bool isOn = false)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        TweenColor color = obj.GetComponent<TweenColor>();
        if (color == null)
        {
            MLog.LogError(string.Format("color == null"));
            return;
        }
        // Switching off rewinds the tween to its start before disabling it; switching on just
        // enables it from wherever it was left.
        if (isOn == false)
        {
            color.ResetToBeginning();
        }
        color.enabled = isOn;
    }

    public void SetLabel(string path, string labelText)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        UILabel uiLabel = obj.GetComponent<UILabel>();
        if (uiLabel == null)
        {
            MLog.LogError("this is not label obj : " + path);
            return;
        }
        // For a dynamic font, the characters of the raw labelText are requested into the font
        // texture at the label's size, while the label displays StringManager's result for that
        // text.
        if (uiLabel.bitmapFont != null && uiLabel.bitmapFont.isDynamic)
        {
            Font font = uiLabel.trueTypeFont;
            font.RequestCharactersInTexture(labelText, uiLabel.fontSize, FontStyle.Normal);
        }
        uiLabel.text = StringManager.Instance().GetString(labelText);
    }

    public void SetLocalPosition(string path, Vector3 localvec)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }
        obj.transform.localPosition = localvec;      
    }

    public void OnOffSet(string path, bool isOn = true)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        // Changes the object's own active flag; whether it shows also depends on its parents being
        // active.
        obj.SetActive(isOn);
    }

    public void SetButtonEnable(string path, bool enable = true)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        UIButton btn = obj.GetComponent<UIButton>();
        if (btn == null)
        {
            MLog.LogError("button == null : " + path);
            return;
        }
        // Uses UIButton.isEnabled rather than deactivating the object, so the button stays
        // visible.
        btn.isEnabled = enable;
    }

    public void SetSliderValue(string path, float sliderValue)
    {
        GameObject obj = GetObject(path);
        if (obj == null)
        {
            MLog.LogError(string.Format("obj == null"));
            return;
        }

        // UIProgressBar is read here, so both sliders and plain progress bars work.
        UIProgressBar slider = obj.GetComponent<UIProgressBar>();
        if (slider == null)
        {
            MLog.LogError("slider == null : " + path);
            return;
        }
        slider.value = sliderValue;
    }

    #endregion


    #region COROUTINE

    /// <summary>
    /// FadeIn
    /// </summary>
    public void FadeIn(FadeInOutInfo info)
    {
        // Starts FadeInEx by name through StartCoroutineEx; the screen goes from black to clear.
        this.StartCoroutineEx("FadeInEx", new object[] { gameObject, info });
    }

    /// <summary>
    /// FadeOut
    /// </summary>
    public void FadeOut(FadeInOutInfo info)
    {        
        // Starts FadeOutEx by name; the screen goes from clear to black.
        this.StartCoroutineEx("FadeOutEx", new object[] { gameObject, info });
    }

    /// <summary>
    /// ChangeLabelEx
    /// </summary>
    public IEnumerator ChangeLabelEx(string path, int distText, float duration, bool isInit = false)
    {
        // Counts the label's integer text up by one per step until it reaches distText, spreading
        // the steps over duration; for example, 0 to 50 over 1 second waits 0.02 seconds per step.
        var targetObj = GetObject(path);
        if (targetObj == null)
        {
            MLog.LogError("targetObj == null");            
            yield break;
        }

        UILabel label = targetObj.GetComponent<UILabel>();

        if (isInit)
        {
            label.text = "0";
        }

        // The label text must parse as an integer: "12" works, but "1,200" throws a
        // FormatException.
        int result = int.Parse(label.text);
        int diff = distText - result;

        while (true)
        {
            label.text = result.ToString();

            // Only counts upward; if the start already meets or passes distText, the text is
            // written once and the coroutine ends.
            if (int.Parse(label.text) >= distText)
            {
                yield break;
            }
            yield return (new Ev.WaitForSeccond(duration / diff));

            result++;
        }
    }

    /// <summary>
    /// ChangeSliderValueEx
    /// </summary>
    public IEnumerator ChangeSliderValueEx(string path, float distValue, float duration, bool isInit = false)
    {
        // Moves the slider linearly from its current (or zeroed) value to distValue using
        // Time.time; for example, from 0.2 to 1 over 2 seconds, the value after 1 second is 0.6.
        var targetObj = GetObject(path);
        if (targetObj == null)
        {
            MLog.LogError("targetObj == null");
            yield break;
        }

        UISlider slider = targetObj.GetComponent<UISlider>();
        if (isInit)
        {
            slider.value = 0f;
        }

        float startValue = slider.value;
        float diff = distValue - startValue;

        float curTime = Time.time;
        while (true)
        {
            // Clamping keeps t within 0 to 1, so the last frame lands exactly on distValue.
            float t = Mathf.Clamp01((Time.time - curTime) / duration);
            slider.value = startValue + diff * t;
            if (t >= 1f)
            {
                yield break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// FadeOutEx
    /// </summary>
    public IEnumerator FadeOutEx(GameObject target, FadeInOutInfo info)
    {
        // Fades the shared quad from transparent to opaque black; a null info ends the coroutine
        // immediately.
        if (info == null)
        {
            yield break;
        }

        if (Mathf.Epsilon < info.delay)
        {
            yield return (new Ev.WaitForSeccond(info.delay));
        }

        // Goes through the getter, so the first fade creates the quad.
        _FadeObj = fadeObject;

        if (null == _FadeObj)
        {
            yield break;
        }

        _FadeObj.SetActive(true);

        _TempMeshRenderer = _FadeObj.GetComponent<MeshRenderer>();    

        if (null == _TempMeshRenderer)
        {
            MLog.LogError("null == _TempMeshRenderer");
            yield break;
        }

        if (null == _TempMeshRenderer.material) 
        {
            MLog.LogError ("null == _TempMeshRenderer.material");
            yield break;
        }

        _TempMeshRenderer.material.color = new Color(0, 0, 0, 0);

        // Records the alpha just set, 0 here, so autoReverse can return to it.
        _TempPrev = _TempMeshRenderer.material.color.a;
        _TempCurAlpha = 0.0f;        
        // With a duration of 0.5 the step is 2 per second, which at 60 fps adds about 0.033 alpha
        // per frame.
        _TempStep = 1f / info.duration;
        _TempStartTime = Time.time;       
             
        while (true)
        {
            // Stops when more than duration seconds have passed or the alpha reaches 1, whichever
            // comes first.
            if ((Time.time - _TempStartTime) > info.duration || _TempMeshRenderer.material.color.a >= 1.0f)
            {
                break;
            }

            _TempCurAlpha = Mathf.Clamp01(_TempCurAlpha + _TempStep * Time.deltaTime);
            _TempMeshRenderer.material.color = new Color(0f, 0f, 0f, _TempCurAlpha);
            yield return null;
        }        

        // With autoReverse the quad goes back to transparent; otherwise it stays black and active.
        if (info.autoReverse)
        {
            _TempMeshRenderer.material.color = new Color(0f, 0f, 0f, _TempPrev);
        }
    }

    /// <summary>
    /// FadeInEx
    /// </summary>
    public IEnumerator FadeInEx(GameObject target, FadeInOutInfo info)
    {
        // Fades the shared quad from opaque black to transparent; a null info ends the coroutine
        // immediately.
        if (info == null)
        {
            yield break;
        }

        if (Mathf.Epsilon < info.delay)
        {
            yield return (new Ev.WaitForSeccond(info.delay));
        }

        _FadeObj = fadeObject;

        if (null == _FadeObj)
        {
            yield break;
        }

        _FadeObj.SetActive(true);

        _TempMeshRenderer = _FadeObj.GetComponent<MeshRenderer>();

        if (null == _TempMeshRenderer)
        {
            MLog.LogError("null == _TempMeshRenderer");
            yield break;
        }

        if (null == _TempMeshRenderer.material)
        {
            MLog.LogError("null == _TempMeshRenderer.material");
            yield break;
        }

        _TempMeshRenderer.material.color = new Color(0, 0, 0, 1);

        // Records the starting alpha of 1, so autoReverse can set the quad back to opaque black.
        _TempPrev = _TempMeshRenderer.material.color.a;
        _TempCurAlpha = 1.0f;        
        _TempStep = 1f / info.duration;
        _TempStartTime = Time.time;
             
        while (true)
        {
            // Stops when more than duration seconds have passed or the alpha reaches 0, whichever
            // comes first.
            if ((Time.time - _TempStartTime) > info.duration || _TempMeshRenderer.material.color.a <= 0.0f)
            {
                break;
            }

            _TempCurAlpha = Mathf.Clamp01(_TempCurAlpha - _TempStep * Time.deltaTime);
            _TempMeshRenderer.material.color = new Color(0f, 0f, 0f, _TempCurAlpha); 
            yield return null;
        }

        if (info.autoReverse)
        {
            _TempMeshRenderer.material.color = new Color(0f, 0f, 0f, _TempPrev);
        }
        else
        {
            // Without autoReverse, the quad is deactivated once the screen is clear; the getter
            // returns the existing quad here.
            fadeObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// 릴리즈 처리
    /// </summary>
    virtual public void Release()
    {
        // Stops coroutines started through CoroutineEx as well as ordinary ones, so fades and
        // count-ups in progress halt.
        CoroutineEx.StopAllCoroutineEx(this);
        StopAllCoroutines();

        // Releases through TextureManager as a whole rather than through this root's textures map.
        TextureManager.instance.ReleaseAllTextures();
        
    }

    void OnDestroy()
    {
        // Destroys the fade quad created by the getter, which is parented to this root.
        Destroy(_FadeObj);
        guiObjects.Clear();
        // After this, the lookup is gone, so path helpers cannot be used on this instance.
        guiObjects = null;
    }
}    
