// The game's global state, network part (the project's own GameGlobal, missing from the sources): what the
// login server's answer hands the client for the game server login, and the country's allowed contents.
public partial class GameGlobal
{
	/// <summary>The login server's key for this session; CG_LOGIN and the chat logins carry it.</summary>
	public int _checkSum;

	/// <summary>The highest class (grade) the server opens; the login server's answer says it.</summary>
	public Define.CLASS_TYPE _MaxOpenedClass;

	/// <summary>Whether the server allows a content in the client's country (the answer to WebNetworkMgr.CheckMCCnRequest).</summary>
	public static bool IsAllowedContentByMCC(string content)
	{
		return WebNetworkMgr.instance.IsAllowedContent(content);
	}
}
