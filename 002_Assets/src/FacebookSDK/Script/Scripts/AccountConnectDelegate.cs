namespace Aether.Facebook
{
	/// <summary>
	/// The end of a Facebook account connection (Manager.TryAccountConnectOrDo, the account merge popup):
	/// whether it succeeded, and why not.
	/// </summary>
	public delegate void AccountConnectDelegate(bool success, AccountConnectErorCode errorCode);
}
