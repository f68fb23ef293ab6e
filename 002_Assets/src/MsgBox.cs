/*
 * Spawns popup prefabs under the UI camera and routes their button clicks to a callback kept for
 * each popup. The static Show and ShowSimpleMsg find or add a MsgBox on a parent object, which
 * loads the prefab for the chosen type and size, wires each button to OnClickBtn, and stores the
 * callback keyed by the popup instance. Clicks map to CLOSE, YES or NO by button name; a popup
 * with no stored callback closes itself, while one with a callback leaves closing to that callback
 * through Close or CloseMsg. Closing removes the entry and destroys the popup after its out
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MsgBox : MonoBehaviour
{
	public enum MSGSIZE
	{
		SIZE_L = 0,
		SIZE_M,
		SIZE_S,
	}
	
	public enum MSGTYPE
	{		
		NONE = 0,
		TITLE_YES_NO,
		TITLE_YES,
		YES_NO,
		YES,
		NOTIFY,
		MAX,
		
	}

	public enum _MSG
	{
		CLOSE = 0,
		YES,
		NO,
	}

	public delegate void MsgDelegate(GameObject popupObj, _MSG msg);
	
	
	/// <summary>
	/// A null callback is stored as it is, which makes any recognised button close the popup.
	/// </summary>
	private Dictionary<GameObject, MsgDelegate> _delegateList = new Dictionary<GameObject, MsgDelegate>();
	
	
	
	/// <summary>
	/// The type's number follows "Type0", so TITLE_YES (2) at SIZE_M gives
	/// "UI_Prefab/Common_popup/popup_M_Type02".
	/// </summary>
	public string GetMsgName(MSGTYPE popup, MSGSIZE popupSize)
	{
		switch (popupSize)
		{
		case MSGSIZE.SIZE_L:	return string.Format("UI_Prefab/Common_popup/popup_L_Type0{0}", (int)popup);
		case MSGSIZE.SIZE_M:    return string.Format("UI_Prefab/Common_popup/popup_M_Type0{0}", (int)popup);
		case MSGSIZE.SIZE_S:    return string.Format("UI_Prefab/Common_popup/popup_S_Type0{0}", (int)popup);
		default: return string.Empty;
		}
	}


	public static GameObject Show(GameObject parent, MSGTYPE popup, MSGSIZE popupSize, string title, string msg, MsgDelegate callBack, bool isLock)
	{ 
		// Reusing the parent's MsgBox keeps callbacks for all popups shown through one parent in
		// the same dictionary.
		MsgBox msgBox = parent.GetComponent<MsgBox>();

		if (msgBox == null)
		{
			msgBox = parent.AddComponent<MsgBox>();
		}

		return msgBox.ShowMsg(popup, popupSize, title, msg, callBack, isLock);
	}

	public static GameObject ShowSimpleMsg(MSGTYPE popup, MSGSIZE popupSize, string title, string msg, MsgDelegate callBack)
	{
		// The "MainMessage" object is created on first use and later found by name; popups shown
		// here are always modal.
		GameObject parent = GameObject.Find ("MainMessage");

		if (parent == null) {
			parent = new GameObject("MainMessage");
			parent.AddComponent(typeof(MsgBox));
		}

		return Show (parent, popup, popupSize, title, msg, callBack, true);
	}

	
	public static void Close(GameObject parent, GameObject popupObj)
	{ 
		MsgBox msgBox = parent.GetComponent<MsgBox>();
		
		if (null == msgBox)
		{
			msgBox = parent.AddComponent<MsgBox>();
		}
		
		msgBox.CloseMsg(popupObj);	
	}
	
	
	
	private GameObject ShowMsg(MSGTYPE popup, MSGSIZE popupSize, string title, string msg, MsgDelegate callBack, bool isLock)
	{
		string msgName = GetMsgName (popup, popupSize);
		
		GameObject Camera = GameObject.Find("UI Root").transform.FindChild("Camera").gameObject;
		
		GameObject obj = ResourceManager.Load(msgName) as GameObject;		
		GameObject child = NGUITools.AddChild(Camera, obj);
		
		NGUITools.AddWidgetCollider(child);
		
		if(isLock)
		{
			// The enlarged collider and a 10000-wide sprite at 60% black cover the screen and
			// block input to UI behind the popup.
			BoxCollider box = child.GetComponent<BoxCollider>();
			box.center = new Vector3(0, 0, 0);
			box.size = new Vector3(10000, 10000, 0);
			
			
			UIAtlas atlas = ResourceManager.Load("UI/Atlas/CommonAtlas", typeof(UIAtlas)) as UIAtlas;
			
			UISprite tpSprite = NGUITools.AddSprite(child, atlas, "frame_blackBox_alpha");
			tpSprite.width = 10000;
			tpSprite.height = 10000;
			tpSprite.depth = 0;
			tpSprite.alpha = 0.6f;
		}
		
		// popup widgets have been aggregated to top level panel to fix flic issue since the ui rendering depth is calculated by widgets under the same panel 
		child.GetComponent<UIPanel>().depth = 100000;
		
		UIButton[] btns = child.GetComponentsInChildren<UIButton>(true);
		
		foreach(UIButton btn in  btns)
		{
			// Each button calls OnClickBtn by name, with the popup and the button as its two
			// parameters.
			EventDelegate ed = new EventDelegate();
			ed.Set(this, "OnClickBtn");
			ed.parameters[0] = util.MakeParameter(child, typeof(GameObject));
			ed.parameters[1] = util.MakeParameter(btn, typeof(UIButton));
			btn.onClick.Add(ed);
		}
		
		child.GetComponent<Animation>().Play("popup_in");
		
		// If this instance is already a key, the first callback stored is kept.
		if (!_delegateList.ContainsKey(child))
		{
			_delegateList.Add(child, callBack);
		}
		
		SetTitle(child, title);
		SetMsg(child, msg);
		
		return child;
	}
	
	private void SetTitle(GameObject obj, string title)
	{
		// A prefab without a "txt_title" child simply gets no title; "txt_body" is handled the
		// same way.
		Transform trans = obj.transform.FindChild("txt_title");
		
		if(trans != null) 
			trans.GetComponent<UILabel>().text = title;
	}
	
	private void SetMsg(GameObject obj, string msg)
	{
		Transform trans = obj.transform.FindChild("txt_body");
		
		if(trans != null) trans.GetComponent<UILabel>().text = msg;
	}
	
	
	public void CloseMsg(GameObject popupObj)
	{
		if (_delegateList.ContainsKey(popupObj))
		{
			_delegateList.Remove(popupObj);
		}

		StartCoroutine(DestroyCloseMsg(popupObj));
	}

	/// <summary>
	/// Destruction waits for the "popup_out" animation to finish.
	/// </summary>
	private IEnumerator DestroyCloseMsg (GameObject popupObj)
	{
		yield return StartCoroutine(util.WaitAnimation(popupObj.GetComponent<Animation>(), "popup_out"));
		
		Destroy (popupObj);
	}
	
	
	void OnClickBtn(GameObject obj, UIButton btn)
	{
		// GameObject.ToString includes the object's name, and matching is by substring tested in
		// this order; a name matching none of the three does nothing.
		string btnType = btn.gameObject.ToString();
		
		if (btnType.Contains("btn_close"))
		{
			SendPopupMsg(obj, MsgBox._MSG.CLOSE);
		}
		else if (btnType.Contains("btn_ok"))
		{
			SendPopupMsg(obj, MsgBox._MSG.YES);
		}
		else if(btnType.Contains("btn_cancel"))
		{
			SendPopupMsg(obj, MsgBox._MSG.NO);
		}
	}
	
	/// <summary>
	/// When a callback exists it alone decides whether and when the popup closes.
	/// </summary>
	void SendPopupMsg(GameObject obj, MsgBox._MSG msg)
	{
		if (_delegateList.ContainsKey(obj))
		{
			if (_delegateList[obj] != null)
			{
				_delegateList[obj].Invoke(obj, msg);
			}
			else
			{
				CloseMsg(obj);
			}
		}
		else
		{
			CloseMsg(obj);
		}
	}
	
}
