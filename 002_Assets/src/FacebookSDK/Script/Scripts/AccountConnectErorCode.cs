namespace Aether.Facebook
{
	/// <summary>
	/// 페이스북 계정 연결의 결과 (AccountConnectDelegate 의 두 번째 인자)
	/// </summary>
	public enum AccountConnectErorCode
	{
		None,
		FacebookPermissionFailed,
		UnexpectedError,
		GameServerError,
		DuplicatedTypeFromJoypleServer,
		DuplicatedTypeFromDradevoServer,
	}
}
