/*
 * Shows a character won from a gacha draw. SetData places the character's lobby model under the
 * character node with a shadow and spawns a get effect. The model plays its entry interaction
 * clip, then CoPlayInterMotion hands over to the idle motion coroutine. Both coroutines are
 * tracked in _current_coroutine so one can be stopped before the next starts. Initialize must run
 * before SetData, since it looks up the nodes and the motion controller.
 */
using UnityEngine;
using System.Collections;


public class Character_Gacha_Result_Popup : POPUP_Base
{
    private GameObject _goCharacter;
	private GameObject _goEffect;
    private GameObject _goExitBtn;

	private Animation _ani;

    private CharacterMotionControl _motionControl;

    /// <summary>
    /// Holds whichever coroutine is active, the entry motion or the idle loop, so it can be stopped
    /// before another starts.
    /// </summary>
    IEnumerator _current_coroutine;

    private void InitComponent()
    {
		_goCharacter = util.Find(gameObject, "character");
        _goEffect = util.Find(gameObject, "SocFX");
        _goExitBtn = util.Find(gameObject, "btn_exit");

        _motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);
    }

	public override void Initialize()
    {
		base.Initialize();

		InitComponent();

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_exit");
    }

	public void SetData(Character character)
	{
		GameObject charPrefab = ResourceManager.Load<GameObject>(character.charaterInfo.lobby3DPrefabPath);
		
        if ( null != charPrefab )
        {
		    GameObject middleObject = NGUITools.AddChild(_goCharacter, charPrefab);
		    GameGlobal.Instance().SetLayerChild(middleObject, middleObject.layer);
		
		    // Scaled by scale_GachaResult; for example 2 doubles the prefab scale.
		    Vector3 v3 = middleObject.transform.localScale * (float)character.charaterInfo.scale_GachaResult;
		    middleObject.transform.localScale = v3;

		    middleObject.transform.eulerAngles =
			    new Vector3(	middleObject.transform.eulerAngles.x, 
						    middleObject.transform.eulerAngles.y + (float)character.charaterInfo.character_Rotate, 
						    middleObject.transform.eulerAngles.z);

		    GameObject shadow = (GameObject)Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby"));
		    // The model's children take the model's own layer, while the shadow is set to the 3D
		    // layer.
		    shadow.layer = LayerMask.NameToLayer("3D");
		    Transform shadowMount = util.FindChildRecursive(middleObject.transform, "shadow_mount");
		    shadow.transform.parent = shadowMount;
		    shadow.transform.position = shadowMount.transform.position;
		
            shadow.transform.localScale = new Vector3((float)character.charaterInfo.scale_Shadow, (float)character.charaterInfo.scale_Shadow, shadow.transform.localScale.z);

		    _ani = middleObject.GetComponentInChildren<Animation>();
            _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.CHARACTER);

            // Stops the tracked coroutine so a repeat SetData does not leave an earlier motion
            // running.
            if (_current_coroutine != null)
                StopCoroutine(_current_coroutine);

            _current_coroutine = CoPlayInterMotion(INTER_MOTION_STATE.ENTRY);
            StartCoroutine(_current_coroutine);
        }
        
        // The effect spawns even when the model prefab fails to load.
        GameObject effect = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_cha_get") as GameObject;
		if (null != effect)
		{
            ResourceManager.Instantiate(effect, _goEffect.transform, _goEffect.layer);
		}
	}

    IEnumerator CoPlayInterMotion(INTER_MOTION_STATE _STATE)
    {
        // The clip name comes from the interaction motion table keyed by the state value; if there
        // is no Animation or no such clip, the coroutine ends and idle never starts.
        string motionName = DataManager.instance._interactionMotionMap[(int)_STATE];
        if (_ani == null || _ani.GetClip(motionName) == null)
            yield break;

        _ani.Stop();
        _ani.Play(motionName);
        // Waits for the clip's length, then swaps itself in _current_coroutine for the idle loop.
        yield return new WaitForSeconds(_ani.GetClip(motionName).length);

        if (_current_coroutine != null)
            StopCoroutine(_current_coroutine);

        _current_coroutine = _motionControl.UpdateIdleAni(_ani);
        StartCoroutine(_current_coroutine);
    }

    void OnButton_btn_exit(GameObject go)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
       
    }

    void OnButton_btn_close(GameObject go)
    {
	}
}
