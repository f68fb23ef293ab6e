/*
 * Base for popups: it keeps the PopupInfo the popup was opened with and one untyped argument, and
 * gives subclasses empty virtual hooks to override.
 */
using UnityEngine;

public class POPUP_Base : UIRootEx
{
	public PopupInfo _PopupInfo
	{
		get;
		set;
	}

	private object _popupArg = null;

	public virtual void OnInitialized() { }
	public virtual void OnLayerChanged(GUIManager.PopupInfo popupInfo) { }

    public virtual void SetPopupArg(object arg)
    {
		this._popupArg = arg;
	}

    public object GetPopupArg()
    {
        return this._popupArg;
    }

	//! 내부용
	internal virtual void OpenAnimationEnd(string animationName) {}
}
