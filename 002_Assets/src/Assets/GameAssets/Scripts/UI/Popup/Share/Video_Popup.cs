/*
 * Acts as a popup with no bound components. One frame after Start it hides its "back_board" child.
 * Once its open animation ends, it opens the video top popup, always on top, carrying the scene
 * type received through SetPopupArg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Video_Popup : POPUP_Base
{
	public struct ARG
	{
		public GameGlobal.SCENE _SceneType;
	}
	
	private ARG _arg;
	private UITexture _uiTextureBG;

	public Video_Popup() { }

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

    private IEnumerator Start()
    {
        yield return null;

        NGUITools.SetActive(transform.FindChild("back_board").gameObject, false);
    }

    public override void Initialize()
	{
		base.Initialize();
	}

	internal override void OpenAnimationEnd(string animationName)
	{
		PopupManager.ShowPopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO_TOP,
			arg = new Video_Top_Popup.ARG { _SceneType = _arg._SceneType },
			alwaysOnTop = true
		});
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		this._arg = (ARG)GetPopupArg();
	}
}
