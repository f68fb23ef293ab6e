/*
 * Two plain data holders with public fields and no methods: one describes a guide step by its
 * type, condition, event and finish kinds plus string payload lists, the other a lobby tooltip
 * entry with a priority and an entry location. Every dictionary and list is created with the
 * object, so readers get an empty collection rather than null.
 */
using System.Collections.Generic;



class GameGuideInfo
{
    public Dictionary<string, string> limitation           = new Dictionary<string, string>();                       // 튜토리얼 진행을 제한할 DialogID 리스트
    public Dictionary<string, string> forcedCompleteCondition  = new Dictionary<string, string>();                       // 강제 완료 조건

    public List<string> conditionSubData   = new List<string>();                                  // 진행 조건
    public List<string> eventSubData1       = new List<string>();                                  // 이벤트 데이터 1
    public List<string> eventSubData2       = new List<string>();                                  // 이벤트 데이터 2
    public List<string> finishSubData       = new List<string>();                                  // 완료 조건

    public int tutorialID = 0;
    public int prevTutorialID = 0;
    public int userLevel = 0;
    public int order = 0;
    public GAME_GUIDE_TYPE type;
    public int index = 0;
    public GAME_GUIDE_CONDITION_TYPE condition;
    public GAME_GUIDE_EVENT_TYPE eventType;
    public GAME_GUIDE_FINISH_TYPE finishType;
}


/// <summary>
/// Shares tutorialID and the two event payload lists with GameGuideInfo but has no condition or
/// finish data; enterLocation stays null until assigned.
/// </summary>
class LobbyUITooltipInfo
{
    public int index = 0;
    public int tutorialID = 0;
    public int priority = 0;
    public string enterLocation;

    public List<string> eventSubData1       = new List<string>();                                  // 이벤트 데이터 1
    public List<string> eventSubData2       = new List<string>();                                  // 이벤트 데이터 2
}
