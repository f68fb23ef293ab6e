/*
 * A hidden trigger on the version label. Twenty clicks, each within five seconds of the one
 * before, open a locked popup whose OK resets the count and reloads through scene_clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GodLib;

public class VersionServerChanger : MonoBehaviour
{
    UILabel     _lblVersion;
    float       _lastClickTime;
    int         _curClickCount;
    
    float LIMIT_CLICK_TIME = 5.0f;
    int MAX_CLICK_COUNT = 20;

    void Awake()
    {
        InitComponent();
    }

    void InitComponent()
    {
        _lblVersion = gameObject.GetComponent<UILabel>();

        _lblVersion.width = 600;
        _lblVersion.height = 40;
        _lblVersion.autoResizeBoxCollider = false;

        UIEventListener.Get(base.gameObject).onClick = OnClick_VersionLabel;
    }

    void OnClick_VersionLabel(GameObject go)
    {
        // A gap longer than LIMIT_CLICK_TIME restarts the count, so a click 6 seconds after the
        // last one counts as 1.
        if(_lastClickTime + LIMIT_CLICK_TIME < Time.time)
        {
            _curClickCount=0;
        }
        _lastClickTime = Time.time;
        _curClickCount++;
        
        MLog.Log("ClickVersionLabel:" + Time.time + ", " + _curClickCount);

        // Until OK resets the count, it stays at 20 or more, so every further click opens the
        // popup again.
        if(_curClickCount>=MAX_CLICK_COUNT)
        {
            string serverName = "QA";

            PopupManager.ShowPopupEx(new PopupInfo
            {                
				isLock = true,
                message = "Change to " + serverName + "  Server",
                okAction = () =>
                {
                    _curClickCount=0;
                    //초기화화면(loading)에서 버튼으로 서버정보를 변경시킬수있는 방법이 없어서 그냥 리로드 시켜버림                    
                    SceneManager.LoadScene("scene_clear");
                }                
            });            
        }
    }
}
