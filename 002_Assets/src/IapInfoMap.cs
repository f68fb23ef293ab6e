using System.Collections.Generic;

/// <summary>The in-app products by product id (DataManager._iapInfoMap). A product id the table does not have reads as
/// null: the callers look up any product id the server names (GUIshop.ShowEffect after every shop receipt,
/// Special_Shop_Base) and check the result for null.</summary>
public class IapInfoMap : Dictionary<int, IAP_INFO>
{
	public new IAP_INFO this[int productID]
	{
		get { IAP_INFO info; return TryGetValue(productID, out info) ? info : null; }
		set { base[productID] = value; }
	}
}
