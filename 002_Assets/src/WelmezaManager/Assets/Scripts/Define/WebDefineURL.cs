/*
 * Resolves server addresses for the client. Most properties read patch URLs stored on GameGlobal
 * and append fixed path parts where needed. The version address prefers an override, and the
 * translation address picks one of two fixed hosts from BuildSetting.VersionServerTypeStr. The
 * private version-server fields and the public branch fields hold fixed strings.
 */
using UnityEngine;

public static class WebDefineURL
{
    // 버젼 체크 URL
    private static readonly string URL_VersionServer_LOCAL = "http://localhost:5000";
    private static readonly string URL_VersionServer_DEV_1 = "http://203.0.113.1:5000";
    private static readonly string URL_VersionServer_DEV_2 = "http://203.0.113.2:5000";
    private static readonly string URL_VersionServer_QA = "https://qa-web.example:5000";
    private static readonly string URL_VersionServer_CYTAVIK_TEST = "http://203.0.113.3:5000";

    private static readonly string URL_VersionServer_RELEASE = "https://qa-web.example:5000";

    // version up retry
    public static string FakeVersionServerURL = string.Empty;

    public static readonly string DradevoBranchServer_QA = "http://203.0.113.4/gbranch/branch/getzone";
    public static readonly string DradevoBranchServer_REVIEW = "https://branch-review.example/branch/getzone";
    public static readonly string DradevoBranchServer_LIVE = "https://branch.example/branch/getzone";
    public static readonly string DradevoBranchDomain_QA = "http://branch-qa.example/gbranch";
    public static readonly string DradevoBranchDomain_LIVE = "https://branch.example";

	public enum ConnectType
	{
		LOCAL,
		BAIKAL,
		DEV_1,
		DEV_2,
		QA,
		AWS_TEST,
		EDITOR_DIRECT_QA,
		RELEASE,
	}


	// Login-Server
	public static string LoginServerURL
	{
		get 
		{
			return GameGlobal.Instance()._patch_LoginUrl;
		}
	}

	// Friend-Server
	public static string FriendServerURL
	{
		get 
		{
			return GameGlobal.Instance()._patch_FriendUrl;
		}
	}

	// GuildFriend-Server
	public static string GuildServerURL
	{
		get 
		{
			return GameGlobal.Instance()._patch_GuildUrl;
		}
	}

	public static string ExceptionReportURL
	{
		get 
		{
			// Appends the ExceptionReport path to the report base URL, which therefore must not
			// end in a slash.
			return GameGlobal.Instance()._patch_ReportUrl+"/ExceptionReport";
		}
	}

	public static string BundlePath
	{
		get 
		{
			// The bundle path always uses the android folder: the patch bundle URL, then android,
			// then a trailing slash.
			string suf = "android";

			return GameGlobal.Instance()._patch_BundleUrl+suf+"/";
		}
	}

	// Mission-Server
	public static string MissionAddress
	{
		get 
		{
			return GameGlobal.Instance()._patch_MissionUrl;
		}
	}


	// Billing-Server
	public static string BillingServerURL
	{
		get
		{
			return GameGlobal.Instance()._patch_BillingUrl;
		}
	}
	
	// Promotion-Server
	public static string PromotionServerURL
	{
		get 
		{
			return GameGlobal.Instance()._patch_PromotionUrl; 
		}
	}

	// Misc-Server
	public static string MiscServerURL
	{
		get 
		{
			return GameGlobal.Instance()._patch_MiscUrl; 
		}
	}

	// Version-Server
	public static string VersionServerURL
	{
		get 
		{
			// version up retry
			if(FakeVersionServerURL.Length > 0)
			{
				return FakeVersionServerURL +"/version/aos";
			}

			return Welmeza.DradevoInfoSettings.Instance.Server.game_server +"/version/aos";
		}
	}

    // 번역테이블 동적 동기화
    public static string TranslationServerURL
    {
        get 
        {
            // Only a VersionServerTypeStr of exactly DEV_1 selects the first host. Every other
            // value, including the default G_LIVE, selects the second.
            if (BuildSetting.VersionServerTypeStr.Equals("DEV_1"))
            {
                return "http://203.0.113.1:8088";
            }
            else
            {
                return "http://203.0.113.2:8088";
            }
        }
    }

}
