/*
 * Drives the lobby's character panel: the dice texture, the joy balance label, the 3D model of the
 * equipped character and its idle or interaction animations, with taps leading to the character
 * and dice scenes. SetCharacter reads the equipped character and dice from GameGlobal and
 * DataManager. When the equipment changed or no object named "Character" exists, it rebuilds the
 * model under a given root and then hands the model's Animation to CharacterMotionControl.
 * _firstLobby decides between the plain idle loop and a level-up motion, and it is cleared only
 * after a call that passes a root. Initialize must run first, because it fills the label, texture
 * and motion-control fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUILobbyCharacterInfo : MonoBehaviour
{
    private bool _isPlayingCharacterSound = false;
    private Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject> _dicGoStar = new Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject>();
    private GameObject _goPivotCharacter;
    private UILabel _lblLevel;
    private UILabel _lblName;
    private UITexture _texDice;
    private UILabel _lbJoy;

    private GameObject _goGradeGold;
    private GameObject _goGradePlatinum;
    private GameObject _goGradeDiamond;
    private GUICharacterLargePrefab _guiCharacterLargePrefab;
    private Animation _charAnimation = null;
    private bool _firstLobby = true;
    private GameObject _goBuffStatInfo;
    private CharacterMotionControl _motionControl = null;
    private Coroutine _idleCoroutine = null;
    [HideInInspector]
    public GameObject _characterList = null;

    private void InitComponent()
    {
        _goPivotCharacter = util.Find(gameObject, "pivot");
        _texDice = util.GetComponent<UITexture>(gameObject, "dice_info/dice_Texture");
        _goBuffStatInfo = util.Find(gameObject, "stat_info");
        UIEventListener.Get(_goPivotCharacter).onClick = OnButton_btn_character;
        UIEventListener.Get(util.Find(gameObject, "dice_info")).onClick = OnButton_btn_dice;
        _lbJoy = util.GetComponent<UILabel>(gameObject, "joy/lb_joy");
        _motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);
    }

    public void Awake()
    {
      
    }

    public void Initialize()
    {
        InitComponent();
        SetCharacter();
    }

    /// <summary>
    /// Called without a root, as Initialize does, it refreshes only the dice and joy display, never
    /// builds a model and leaves _firstLobby set.
    /// </summary>
    public void SetCharacter(GameObject lobbyCharacterRoot = null)
    {
        _isPlayingCharacterSound = false;

        Character selectCharacter = GameGlobal.Instance().Inventory.GetCharacter(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID);

        // A missing equipped character is treated as fatal: it is logged and the client
        // disconnects before anything else is touched.
        if( selectCharacter == null )
        {
            GodLib.MLog.LogCritical("SetCharacter Failed. seq: " + GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID);
            NetworkProcess.Instance().DoDisconnect(false);
            return;
        }
        USER_ITEM_DICE itemDice = GameGlobal.Instance().EquipInfo.dice;
        ITEM_DICE dice = DataManager.instance._itemDiceMap[itemDice.iteminfo_dice_ID];

        string path = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, dice.prefabName);
        UtilForNGUI.SetTexture2(_texDice, path);

        RefreshJoy();

        //캐릭터가 변경되거나 캐릭터 애니메이션이 없는 경우
        if (selectCharacter.isEquipChange || GameObject.Find("Character") == null )
        {
            // The rebuild needs a root to attach to; clearing isEquipChange here stops later calls
            // from rebuilding the same model.
            if (lobbyCharacterRoot != null)
            {
                selectCharacter.isEquipChange = false;

                // Removes the previous model container so only one "Character" object exists.
                Destroy(_characterList);

                int characterID = GameGlobal.Instance().Inventory.GetCharacter(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID).iteminfo_char_ID;
                ITEM_CHARACTER character = DataManager.instance._itemCharacterMap[characterID];


				// 캐릭터 리소스 로드
                GameObject loadCharacter = ResourceManager.Load<GameObject>(character.lobby3DPrefabPath);

                if (loadCharacter != null)
                {
                    // 로비 캐릭터의 3d변경
                    _characterList = NGUITools.AddChild(lobbyCharacterRoot);
                    // This name is what the GameObject.Find("Character") test above looks for, so
                    // renaming it would force a rebuild on every call.
                    _characterList.name = "Character";
                    _characterList.transform.position = new Vector3(_characterList.transform.position.x, _characterList.transform.position.y, _characterList.transform.position.z + 2);

                   
                    GameObject characterObj = NGUITools.AddChild(_characterList, loadCharacter);
                    characterObj.layer = LayerMask.NameToLayer("UI");
					GameGlobal.Instance().SetLayerChild(characterObj, characterObj.layer);
                    characterObj.name = "bird";
                    characterObj.transform.localScale = new Vector3(100, 100, 100);
					// The base scale of 100 is multiplied by the table's scale_Lobby; for example,
					// 1.2 gives 120 on each axis.
					Vector3 scale = characterObj.transform.localScale * (float)character.scale_Lobby;
                    characterObj.transform.localScale = scale;
                  
					characterObj.transform.eulerAngles = new Vector3(characterObj.transform.eulerAngles.x,
						characterObj.transform.eulerAngles.y + (float)character.character_Rotate, characterObj.transform.eulerAngles.z);

					// The shadow is parented to the model's "shadow_mount" child and moved onto
					// it, then scaled on x and y by scale_Shadow while keeping its own z scale.
					GameObject objShadow = (GameObject)Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby"));

					Transform transformShadow = util.FindChildRecursive(characterObj.transform, "shadow_mount");

					objShadow.layer = LayerMask.NameToLayer("UI");
					GameGlobal.Instance().SetLayerChild(objShadow, objShadow.layer);
					objShadow.transform.parent = transformShadow;
					objShadow.transform.position = transformShadow.transform.position;
					objShadow.transform.localScale = new Vector3((float)character.scale_Shadow, (float)character.scale_Shadow, objShadow.transform.localScale.z);
                                        
                    _charAnimation = characterObj.GetComponentInChildren<Animation>();
                }
            }
        }
        
        if (_charAnimation != null)
        {
            //로비에서 처음 플레이 하는 경우
            if (_firstLobby)
            {
                // Stopping the stored coroutine first keeps only one idle loop driving the
                // animation.
                if (_idleCoroutine != null) StopCoroutine(_idleCoroutine);
                _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.LOBBY);
				_idleCoroutine = StartCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
            }
            else
            {
                StopCoroutine("PlayInterMotion");
                // Started by name so that the StopCoroutine("PlayInterMotion") just before it can
                // cancel a motion that is still playing.
                StartCoroutine("PlayInterMotion", INTER_MOTION_STATE.LEVELUP);
            }
        }
        if (lobbyCharacterRoot != null)
        {
            _firstLobby = false;
        }
    }
    public void PlayIdleMotion()
    {
        if (_charAnimation != null)
        {
            if (_idleCoroutine != null) StopCoroutine(_idleCoroutine);
            _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.LOBBY);
            _idleCoroutine = StartCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
        }
          
    }  
    private IEnumerator PlayInterMotion(INTER_MOTION_STATE _STATE)
    {
		// Resets to the main idle clip and waits a moment before the interaction clip is looked up
		// and played.
		_charAnimation.Play("ingame_character_idle_main");
        yield return new WaitForSeconds(0.001f);
        string motionName = DataManager.instance._interactionMotionMap[(int)_STATE];
         
        // If the model has no clip for the state's motion name, the coroutine ends without
        // restarting the idle loop.
        if (_charAnimation == null || _charAnimation.GetClip(motionName) == null )
        {
			yield break;
        }
         
		_charAnimation.Play(motionName);
        // Waits for the full clip length, then returns to the lobby idle loop.
        yield return new WaitForSeconds(_charAnimation.GetClip(motionName).length);
        if (_idleCoroutine != null) StopCoroutine(_idleCoroutine);
        _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.LOBBY);
		_idleCoroutine = StartCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
    }
    
    public void RefreshJoy()
    {
        // Formats the wallet's joy value as a money string.
        _lbJoy.text = StringManager.Instance().GetStringFromMoney(GameGlobal.Instance().WalletInfo.joy_value);
    }

    void OnButton_btn_character(GameObject go)
    {
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_CHARACTER);
    }


    void OnButton_btn_dice(GameObject go)
    {
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_DICE);
    }
}
