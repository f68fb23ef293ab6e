/*
 * Abstract base for per-scene message components: subclasses supply scene type, component name and
 * prefab path, call Initialize when they start and Release when leaving. Initialize registers the
 * component as the current scene message, builds the scene's root UI, sets up or removes the base
 * HUD, briefly blocks UI input and may launch a game guide matched to the prefab file name.
 */
using UnityEngine;
using System.Collections;

public abstract class SceneMessageEx : MonoBehaviour {


	public UIRootEx _CurrentRoot;
	
	public abstract GameGlobal.SCENE _SceneType { get; }
	
	public abstract string _ComponentName { get; }
	
	public abstract string _PrefabName { get; }
	
	public void Initialize()
	{

	    GameGlobal.Instance().currentSceneMsg = this;
		_CurrentRoot = GUIManager.Instance.CreateCurrentRootUI(_SceneType);
		
		if (_SceneType == GameGlobal.SCENE.SCENE_LOGIN || _SceneType == GameGlobal.SCENE.SCENE_CHARCREATE)
			GUIManager.Instance.DestroyBaseHud();
		else GUIManager.Instance.UpdateBaseHud();

		GodLib.MLog.Log("SceneLoadingTime : " + _SceneType + " : " + (Time.realtimeSinceStartup - GameGlobal.Instance()._RealTimeSinceStartUpAtChangeScene));

		StopCoroutine("CoOnInitialize_BlockInput");
		StartCoroutine("CoOnInitialize_BlockInput");

        // Scene types numbered 2 or below never touch the guide; lobby and dice only stop a
        // pending guide coroutine, and every other scene restarts it.
        if((int)_SceneType > 2)
        {
            StopCoroutine("CoSetGameGuide");
            if (_SceneType == GameGlobal.SCENE.SCENE_LOBBY || _SceneType == GameGlobal.SCENE.SCENE_DICE)
                return;
            else
                StartCoroutine("CoSetGameGuide");
        }

	}

    public virtual void Release()
    {
        CoroutineEx.StopAllCoroutineEx(this);
        StopAllCoroutines();
        if (_CurrentRoot != null)
        {
            CoroutineEx.StopAllCoroutineEx(_CurrentRoot);
            _CurrentRoot.StopAllCoroutines();
        }

        LockButtonInfo.DestroyMakedLockUI();
    }


	IEnumerator CoOnInitialize_BlockInput()
	{
		GameGlobal.Instance().SetActiveUICameraInput(false);
		// UI camera input stays off for three frames after setup.
		yield return null;
		yield return null;
		yield return null;
		GameGlobal.Instance().SetActiveUICameraInput(true);		
	}

	protected IEnumerator CoSetGameGuide()
	{
		GameGuideManager.Instance().resetGameGuideUI();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		StartGameGuide();
	}

	protected void StartGameGuide()
	{
		int iSceneType = 0;
		int iEnterGuideType = 0;
		
		// The guide lookup uses the last path segment with any _LetterboxSize removed, e.g.
		// UI/Prefab/OutGame/Guild_UI_Root gives Guild_UI_Root.
		string[] strUIName = _PrefabName.Split('/');
		string strUIFileName = strUIName[strUIName.Length-1].Replace("_LetterboxSize", string.Empty);
		bool findEnterSceneGameGuide = GameGuideManager.Instance().FindEnterUIGameGuide(strUIFileName, ref iSceneType, ref iEnterGuideType);
		if( findEnterSceneGameGuide )
		{
			GameGuideManager.Instance().StartGameGuide(iSceneType, iEnterGuideType);
		}
	}

	
}
