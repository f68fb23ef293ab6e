/// <summary>
/// Pins an NGUI UIRoot's height to a 1280-wide reference scaled by screen aspect, on Awake, in edit
/// mode too.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class GUIUpdateResolution : UnityEngine.MonoBehaviour {
    private UIRoot _uiRoot;
    public GUIUpdateResolution() {
    }
    private void Awake() {
        this.UpdateResolution();
    }
    public void UpdateResolution() {
        if ((UnityEngine.Object)this._uiRoot == (UnityEngine.Object)null) {
            this._uiRoot = this.gameObject.GetComponent<UIRoot>();
            if ((UnityEngine.Object)this._uiRoot == (UnityEngine.Object)null)
                return;
        }
        // A 1920x1080 screen gives 1280*1080/1920 = 720, integer division truncating.
        int num = 1280 * UnityEngine.Screen.height / UnityEngine.Screen.width;
        this._uiRoot.minimumHeight = num;
        this._uiRoot.maximumHeight = num;
    }
}
