/// <summary>
/// Named integer codes for client-side errors, where 0 means success and the others are negative.
/// </summary>
public static class CLIENT_DEVELOPER_ERROR_CODE
{
	public static readonly int OK = 0;

	public static readonly int DradevoBillingController_Exception_ResponsePromoCode = -10000001;

	public static readonly int WebNetworkManager_Error_OnErrorDradevo = -10000002;
}
