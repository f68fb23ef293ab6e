/*
 * Shows one crafting entry in a list: its name, remaining time, a success count or repeat marker,
 * and a background for the normal, completed and selected states. Awake caches the children, and
 * callers then fill the entry through the setters. The index string is only stored and returned,
 * so callers can tell entries apart.
 */
using UnityEngine;

public class COMPLETE_complete_item_main : MonoBehaviour
{
    private UILabel _ui_label_complete_name = null;     // 제작 아이템 이름
    private UILabel _ui_label_success_count = null;    // 제작 성공 횟수
    private UILabel _ui_label_remain_time = null;       // 제작 남은 시간

    private GameObject _ui_go_remain_time = null;
    private GameObject _ui_go_success_count = null;
    private GameObject _ui_go_repeat_count = null;

    private GameObject _ui_go_normal = null;            // 완료 하지 않은 배경
    private GameObject _ui_go_on = null;                // 완료한 의 배경
    private GameObject _ui_go_select = null;            // 선택한 배경

    private string _complete_index = string.Empty;

    void Awake()
    {
        InitComponent();
    }

    /// <summary>
    /// Drops the cached references when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _ui_label_complete_name = null;
        _ui_label_success_count = null;
        _ui_label_remain_time = null;

        _ui_go_remain_time = null;
        _ui_go_success_count = null;
        _ui_go_repeat_count = null;

        _ui_go_normal = null;
        _ui_go_on = null;
    }

    void InitComponent()
    {
        _ui_label_complete_name = util.GetComponent<UILabel>(this.gameObject, "text_complete_name", false);
        _ui_label_success_count = util.GetComponent<UILabel>(this.gameObject, "num/Label", false);
        _ui_label_remain_time = util.GetComponent<UILabel>(this.gameObject, "text_session", false);

        _ui_go_remain_time = util.Find(this.gameObject, "text_session", false);
        _ui_go_success_count = util.Find(this.gameObject, "num", false);
        _ui_go_repeat_count = util.Find(this.gameObject, "num/Label_repetition", false);
        
        _ui_go_normal = util.Find(this.gameObject, "bg_normal", false);
        _ui_go_on = util.Find(this.gameObject, "bg_on", false);
        _ui_go_select = util.Find(this.gameObject, "bg_select", false);

    }

    /// <summary>
    /// Only one of the completed and normal backgrounds is shown at a time. The selection
    /// background is separate and is set by Select.
    /// </summary>
    public void Complete(bool flag)
    {
        _ui_go_on.SetActive(flag);
        _ui_go_normal.SetActive(!flag);
    }
      
    public void SetIndex(string complete_index)
    {
        _complete_index = complete_index;
    }

    public string GetIndex()
    {
        return _complete_index;
    }

    public void SetName(string name)
    {
        _ui_label_complete_name.text = name;
    }

    public void SetRemainTime(long remain_time)
    {
        // A negative remaining time hides the time text entirely.
        if(remain_time < 0)
        {
            _ui_go_remain_time.SetActive(false);
        }
        else
        {
            _ui_go_remain_time.SetActive(true);

            string finish_to_start = StringManager.Instance().GetString("s1167");

            // 시간이 지나면 00일 경과 후 완성처럼 보여야 하기 때문에 한방이상일때는 00일
            string time = StringManager.Instance().TimeToStrHM(remain_time);
            // Above 86400 seconds (one day) the time is shown in days, so 90000 seconds uses
            // TimeToStrDay. 86400 or less uses hours and minutes.
            if(remain_time > 86400)
            {
                time = StringManager.Instance().TimeToStrDay(remain_time);
            }
            // Craft_Day_Time takes the time as argument 0 and the s1167 text as argument 1.
            _ui_label_remain_time.text = string.Format(StringManager.Instance().GetString("Craft_Day_Time"), time, finish_to_start);
        }
    }

    // 반복 인원 혹은 50/100 3번째 표시
    public void SetSuccessCount(int current_count, int max_count)
    {
        // A max_count of -1 hides the number and shows the repeat label instead. Any other value
        // shows current and max through Craft_MinMax_Count, for example 50 and 100.
        if (max_count == -1)
        {
            _ui_go_success_count.SetActive(true);
            _ui_label_success_count.gameObject.SetActive(false);
            _ui_go_repeat_count.SetActive(true);
        }
        else
        {
            _ui_go_success_count.SetActive(true);
            _ui_label_success_count.gameObject.SetActive(true);
            _ui_go_repeat_count.SetActive(false);            
            _ui_label_success_count.text = string.Format(StringManager.Instance().GetString("Craft_MinMax_Count"), current_count, max_count);
        }
    }

    public void Select(bool is_select)
    {
        _ui_go_select.SetActive(is_select);
    }
}
