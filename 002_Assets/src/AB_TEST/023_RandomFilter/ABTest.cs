using UnityEngine;

/// <summary>
/// Decides A/B test membership from the cached mission table. Every failed check returns false, so
/// an unknown or misconfigured mission counts as inactive.
/// </summary>
public static class ABTest
{
    /// <summary>
    /// 미션 타겟 정보만을 담는 구조체
    /// </summary>
    public struct Mission
    {
        /// <summary>
        /// 미션 ID, AB_TEST 폴더에 저장되는 gdata 파일의 명칭과 동일
        /// ex) /Data/abTest/A_001.gdata => mission_id : A_001, AB_TEST 폴더가 아님 주의
        /// </summary>
        public string missionId;
        
        /// <summary>
        /// 미션 판단을 위한 나눗수
        /// </summary>
        public int slotDivisor;

        /// <summary>
        /// 미션 판단을 위한 나머지값
        /// </summary>
        public int slotResult;
    }

    const string CachePrefabKey = "IgnoreAllMission";

    public static bool _IgnoreAllMission
    {
        get
        {
            // Stored as a 0/1 int in PlayerPrefs. Any value other than 1 reads as off.
            return PlayerPrefs.GetInt(CachePrefabKey, 0) == 1;

        }
        set
        {
            PlayerPrefs.SetInt(CachePrefabKey, value == true ? 1 : 0);
        }
    }

    /// <summary>
    /// 유저가 해당 미션에 등록되어 있는지 여부 확인
    /// </summary>
    /// <param name="missionId">Mission.missionId</param>
    /// <param name="userKey">GameGlobal.OwnerInfo.key</param>
    /// <returns></returns>
    public static bool IsActived(string missionId, long userKey)
    {
        // The cheat flag overrides everything, even a mission whose slot would match.
        if (_IgnoreAllMission)
        {
            GodLib.MLog.LogWarning("ABTest.IsActived: the cheat to ignore ABTest is on.");
            return false;
        }

        if (string.IsNullOrEmpty(missionId))
        {
            GodLib.MLog.LogWarning("ABTest.IsActived: parameter missionId is empty or null.");
            return false;
        }

        ABTest.Mission mission;
        if (!DataManager.instance._abTestMissions.TryGetValue(missionId, out mission)) 
        {
            GodLib.MLog.LogWarningFormat("ABTest.IsActived: _abTestMissions is not contain '{0}'", missionId);
            return false;
        }

        // slot
        if (mission.slotDivisor == 0)
        {
        }
        else
        {
            // A divisor of -1 shuts the mission off for everyone. A divisor of 0 skips the slot
            // test and lets every user in.
            if (mission.slotDivisor == -1)
            {
                return false;
            }
            else if (userKey % mission.slotDivisor != mission.slotResult)
            {
                // Example: userKey 1234 with divisor 10 gives remainder 4, so only slotResult 4
                // passes. In C#, a negative userKey gives a negative remainder.
                GodLib.MLog.LogFormat("ABTest.IsActived: userKey({0}) {1} != {2}", userKey, userKey % mission.slotDivisor, mission.slotResult);
                return false;
            }
        }

        return true;
    }
}
