using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif


/// <summary>
/// # Version Rule
/// ex) 1.3.100-2302 = BuildSetting.MajorVersion.MinorVersion.RevisionNum - BuildSetting.BundleRevisionNum
/// MajorVersion : 앱 스토어의 버전, 앱 스토어를 통해 업데이트가 재다운로드되며 캐시는 초기화됨, 구 버전의  스토어 업데이트 후 앱 충돌  주의
/// MinorVersion : 번들캐싱를 초기화하는 용도, 번들이 변경되었음을 나타내며 스토어를 통한 업데이트 필요
/// RevisionNum: SVN Revision Number
/// BundleRevisionNum : MinorVersion이 변경 되지 않을 때 사용하는 번들 캐싱 초기화를 위한 용도 ( SVN Revision Number의 Overflow 방지를 위해 사용 )
/// </summary>
public static class BuildSetting
{


    public static bool _ignoreResourcesPatch = false;       // Resources 폴더 사용시에 Asset-Bundle이 있다면 우선 시 해야할 경우 True
    public static bool _useInternalBundle = true;                           // AssetBundle 시스템이 완료되지 않았기 때문에, AssetBundle을 생성하지 않으면 Resoruces, Bundle를 우선 사용여부를 결정하는 부분

    public static bool _useResources = false;               // Resoruces 리소스 시스템
    public static bool _isUseDebugConsole = false;          // Debug 오픈 유무
    public static bool _isLiveBinary = true;				// Live 배포시 true로 변경

    public static bool _isShowLog = false;
    public static bool _isSyncWebTranslation = false;



   public static ulong MajorVersion = 1; // Market Version ( 전역 번들 캐쉬 변경 )
    public static ulong MinorVersion = 3; // Minor Version ( 번들 캐쉬 무효화 )
    public static ulong RevisionNum = 105595; // SVN Revision Number

    //VersionServer Define URL
    public static string VersionServerTypeStr = "G_LIVE";
    

}
