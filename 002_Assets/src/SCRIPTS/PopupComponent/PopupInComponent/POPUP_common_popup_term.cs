/*
 * The constructor and both toggle handlers are empty; behavior comes from POPUP_Base.
 */
using UnityEngine;

public class POPUP_common_popup_term : POPUP_Base
{
	public POPUP_common_popup_term()
	{
	}

	public void OnButton_Toggle_1(GameObject btnobj)
	{
	}
	
	
	public void OnButton_Toggle_2(GameObject btnobj)
	{
	}
}
