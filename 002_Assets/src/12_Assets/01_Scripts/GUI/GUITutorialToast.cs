/*
 * Shows a tutorial message in a toast popup and can close it after a delay, with or without the in
 * and out animation clips. When the duration is 0 or less, the toast stays up until Hide is
 * called. With animation, the close path runs CoWaitOpenningAni, then CoDelay, then Hide(true),
 * then CoWaitClosingAni. Without animation, CoDelay calls Hide(false) directly.
 */
using UnityEngine;
using System.Collections;
using GodLib;
[ExecuteInEditMode]
public class GUITutorialToast : MonoBehaviour
{
	#region PUBLIC & PRIVATE MEMBER
	GameObject _goToastPop;
	UILabel _lblToastMsg;
	#endregion

	#region MONOBEHAVIOUR METHOD
	void Awake()
	{
		InitComponent();
	}
	#endregion

	#region PRIVATE METHOD
	private void InitComponent()
	{
		_goToastPop = util.Find(gameObject, "toast_pop");
		_lblToastMsg = util.GetComponent<UILabel>(gameObject, "toast_pop/pivot/label");
	}
	#endregion
	#region PUBLIC METHOD
	/// <summary>
	/// Coroutines are started by name so that a new Show can stop the previous timer and any
	/// pending close before restarting them.
	/// </summary>
	public void Show(bool bShowAni, string msg, float duration)
	{
		MLog.Log(string.Format("Tutorial Toast Msg : {0}", msg));
		
		StopCoroutine("CoWaitClosingAni");
		gameObject.SetActive(true);
		_goToastPop.SetActive(true);
		_lblToastMsg.text = msg;
		
		// duration이 0이하라면.
		if(duration <= 0)
			return;
		
		if(bShowAni == false)
		{
			StopCoroutine("CoDelay");
			object[] arr = new object[] {duration, false};
			StartCoroutine("CoDelay", arr);
			return;
		}
		else
		{
			_goToastPop.GetComponent<Animation>().Stop();
			_goToastPop.GetComponent<Animation>().Play("guide_tutorial_toast_in");
			StopCoroutine("CoWaitOpenningAni");
			StopCoroutine("CoDelay");
			StartCoroutine("CoWaitOpenningAni", duration);
		}
	}
	
	public void Hide(bool bShowAni)
	{
		if(bShowAni == true)
		{
			_goToastPop.GetComponent<Animation>().Stop();
			_goToastPop.GetComponent<Animation>().Play("guide_tutorial_toast_out");
			StartCoroutine("CoWaitClosingAni");
		}
		else
		{
			_goToastPop.SetActive(false);
			gameObject.SetActive(false);
		}
	}
	#endregion
	#region COROUTINE METHOD
	private IEnumerator CoWaitOpenningAni(float duration)
	{
		yield return StartCoroutine(util.WaitAnimation(_goToastPop.GetComponent<Animation>(), "guide_tutorial_toast_in"));
		object[] parameters = new object []{duration, true};
		yield return StartCoroutine("CoDelay", parameters);
	}
	
	private IEnumerator CoWaitClosingAni()
	{
		yield return StartCoroutine(util.WaitAnimation(_goToastPop.GetComponent<Animation>(), "guide_tutorial_toast_out"));
		
		_goToastPop.SetActive(false);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Index 0 must be a boxed float and index 1 a boxed bool, or the casts throw. An object[] is
	/// used because StartCoroutine by name passes only one argument.
	/// </summary>
	private IEnumerator CoDelay(object [] parameters)
	{
		float duration = (float)parameters[0];
		bool bShowAni = (bool)parameters[1];
		
		yield return new WaitForSeconds(duration);
		Hide(bShowAni);
	}
	#endregion
	
}
