/*
 * Special shop set popup for two packages: sets MAX to 2 before the base InitComponent runs.
 */
using UnityEngine;

public class Special_Shop_Set_02_Popup : Special_Shop_Base
{
	const int _MAX = 2;
	private void InitComponent()
	{
		MAX = _MAX;
		base.InitComponent();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		
		InitComponent();
		
		_isClassDown = false;
	}
}
