/*
 * The receive button handler only writes a log line, and the constructor is empty.
 */
using UnityEngine;

public class POPUP_common_popup_resize_mailbox_list : POPUP_Base
{
	public POPUP_common_popup_resize_mailbox_list()
        {
        }

        public void OnButton_btn_receive(GameObject btnobj)
        {
            GodLib.MLog.Log("OnButton_btn_receive");
        }

}
