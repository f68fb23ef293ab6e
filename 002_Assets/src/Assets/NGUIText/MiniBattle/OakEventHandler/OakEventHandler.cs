/*
 * Shows the winning knife object under the main child that matches _curKnifeIndex.
 */
using UnityEngine;

public class OakEventHandler : MonoBehaviour {
    public int _curKnifeIndex; //0=red,1=yellow,2=purple,3=blue

	public void ShowKnife() {
        // Indices outside 0 to 3 show nothing, and knives already shown are not hidden.
        switch (_curKnifeIndex)
        {
            case 0:
                this.gameObject.transform.Find("main").Find("win_red_knife").gameObject.SetActive(true);
                break;
            case 1:
                this.gameObject.transform.Find("main").Find("win_yellow_knife").gameObject.SetActive(true);
                break;
            case 2:
                this.gameObject.transform.Find("main").Find("win_purple_knife").gameObject.SetActive(true);
                break;
            case 3:
                this.gameObject.transform.Find("main").Find("win_blue_knife").gameObject.SetActive(true);
                break;

        }
	}
}
