/*
 * A popup that adds nothing to the base setup, and its button handler is empty.
 */
using UnityEngine;

public class Waiting_Lock_Packet_Popup : POPUP_Base
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public void OnButton_InvisibleButton(GameObject goBtn)
    {
    }
}
