/*
 * Shows another user's profile from a P_GC_USER_DETAIL_INFO packet: nickname, level and guild, the
 * equipped character as a 3D model with grade stars, the equipped dice with enchant stars, and
 * nine skill cards on a wheel. SetPopupArg drives everything: it builds the nested PopupComponents
 * once, stores the packet and runs SetData. SetData's four Set* methods turn packet fields into
 * display values and pass them to the matching Activate* method. PopupComponents owns the scene
 * references and keeps each section hidden until its Activate* call fills it. When the model has
 * an Animation, CharacterMotionControl runs its idle motion as a coroutine.
 */
using UnityEngine;

public class User_Character_Popup : POPUP_Base
{
	public int _PopupLayer { get; private set; }
	/// <summary>
	/// Records the layer the popup manager assigns each time it changes.
	/// </summary>
	public override void OnLayerChanged(GUIManager.PopupInfo popupInfo)
	{
		this._PopupLayer = popupInfo._Layer;
	}
	
	private long _seq;
	private P_GC_USER_DETAIL_INFO _userData;

	/// <summary>
	/// Holds every node the popup fills, found in the constructor by fixed child paths under the
	/// popup's root.
	/// </summary>
	private class PopupComponents
	{
		public GameObject goUserInfo;
		public UILabel lbUserLevel;
		public UILabel lbUserNick;
		public UILabel lbUserGuildName;

		public GameObject goCharacterInfo;
		public UILabel lbCharacterName;
		public UILabel lbCharacterLevel;
		public GameObject goCharacter3DRoot;
		public GameObject goCharacterStar;
		public Animation _charAnimation;

		public GameObject goDiceInfo;
		public UITexture txDiceImg;
		public UILabel lbDiceName;
		public GameObject goDiceStar;

		public GameObject goWheel;
		public GameObject goDetailInfo;
		/// <summary>
		/// Nine slots, matching the nine SkillCard_Pos_N anchors on the wheel and the nine list
		/// entries that ActivateSkillCard reads.
		/// </summary>
		public Skillcard_Popup_Book_Card[] goSkillCardList = new Skillcard_Popup_Book_Card[9];

		public PopupComponents(GameObject gameObject)
		{
			goUserInfo = util.Find(gameObject, "Anchor/user_info");
			lbUserLevel = util.GetComponent<UILabel>(gameObject, "Anchor/user_info/sp_level");
			lbUserNick = util.GetComponent<UILabel>(gameObject, "Anchor/user_info/sp_nickname");
			lbUserGuildName = util.GetComponent<UILabel>(gameObject, "Anchor/user_info/sp_guildname");
			// Each section starts hidden and is only shown by its Activate* method, so a section
			// whose Set* method returns early stays invisible.
			goUserInfo.SetActive(false);

			goCharacterInfo = util.Find(gameObject, "Anchor/character_info");
			lbCharacterName = util.GetComponent<UILabel>(gameObject, "Anchor/character_info/sp_char_name");
			lbCharacterLevel = util.GetComponent<UILabel>(gameObject, "Anchor/character_info/sp_char_level");
			goCharacter3DRoot = util.Find(gameObject, "Anchor/character_info/character_3d_root");
			goCharacterStar = util.Find(gameObject, "Anchor/character_info/star_info");
			goCharacterInfo.SetActive(false);

			goDiceInfo = util.Find(gameObject, "Anchor/dice_info");
			txDiceImg = util.GetComponent<UITexture>(gameObject, "Anchor/dice_info/tx_dice");
			lbDiceName = util.GetComponent<UILabel>(gameObject, "Anchor/dice_info/sp_dice_name");
			goDiceStar = util.Find(gameObject, "Anchor/dice_info/star_info");
			goDiceInfo.SetActive(false);

			goWheel = util.Find(gameObject, "Panel/Wheel");
			GameObject resSkillCard = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Popup_Book_Card") as GameObject;
			// For i from 0 to 8, a card is instantiated under anchor SkillCard_Pos_{i+1} (so 1 to
			// 9) on that anchor's layer. Each card gets a card component whose click opens the
			// large skill view, and an event repeater pointed at the wheel's SteeringWheel.
			for (int i = 0; i < 9; i++)
			{
				GameObject goSkillCardPosition = util.Find(goWheel, string.Format("SkillCard_Pos_{0}", i + 1));
				GameObject goSkillCard = ResourceManager.Instantiate(resSkillCard, goSkillCardPosition.transform, goSkillCardPosition.layer);
				goSkillCardList[i] = goSkillCard.AddComponent<Skillcard_Popup_Book_Card>();
				var goRepeater = goSkillCard.AddComponent<SteeringWheelEventRepeater>();
				goRepeater.steeringWheel = goWheel.GetComponent<SteeringWheel>();
				goSkillCardList[i].SetClickCb(OnButton_skillCard);
			}
			// The wheel stays hidden until ActivateSkillCard receives a non-null list.
			goWheel.SetActive(false);
			goDetailInfo = util.Find(gameObject, "Anchor/DetailInfo");
		}

		/// <summary>
		/// Opens the large skill popup for the clicked card's skill and passes goDetailInfo along.
		/// If the popup or its Skill_Large_Popup component comes back null, the click does nothing
		/// further.
		/// </summary>
		void OnButton_skillCard(Skillcard_Popup_Book_Card goCard)
		{
			SkillCard skillCard = goCard._SkillCardItem._SkillCard;
			GameObject popup = PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.SKILL_LARGE,
			});
			if (popup != null)
			{
				Skill_Large_Popup skillLarge = popup.GetComponent<Skill_Large_Popup>();
				if (skillLarge != null)
				{
					skillLarge.Set(goDetailInfo, skillCard);
				}
			}
		}

		public void ActivateUserData(string userNick, int userLevel, string userGuildName)
		{
			lbUserNick.text = userNick;
			lbUserLevel.text = string.Format("Lv {0}", userLevel);

			// A null guild name becomes an empty label instead of leaving the label's previous
			// text.
			lbUserGuildName.text = (userGuildName != null) ? userGuildName : string.Empty;

			goUserInfo.SetActive(true);
		}

		/// <summary>
		/// characterID selects the model definition. The level label shows characterlevel exactly
		/// as given, so the caller decides what that number counts.
		/// </summary>
		public void ActivateCharacterData(string characterName, int characterlevel, int characterGrade, int characterID)
		{
			lbCharacterName.text = characterName;
			lbCharacterLevel.text = string.Format("Lv {0}", characterlevel);

			ITEM_CHARACTER characterItem = DataManager.instance._itemCharacterMap[characterID];
			if(characterItem != null)
			{
				GameObject goRes = ResourceManager.Load<GameObject>(characterItem.lobby3DPrefabPath);
				GameObject goRoot = NGUITools.AddChild(goCharacter3DRoot);
				goRoot.name = "character";
				// Moves the new root 2 units further along local z from where AddChild placed it.
				goRoot.transform.localPosition = new Vector3(goRoot.transform.localPosition.x, goRoot.transform.localPosition.y, goRoot.transform.localPosition.z + 2f);

				GameObject goModel = NGUITools.AddChild(goRoot, goRes);
				goModel.name = "bird";
				// For example, a model with local scale 1 and scale_UserCharacter 1.5 ends at
				// scale 1.5 on every axis.
				var newScale = goModel.transform.localScale * (float)characterItem.scale_UserCharacter;
				goModel.transform.localScale = newScale;

				GameObject goShadow = UnityEngine.Object.Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby")) as GameObject;
				Transform tfShadowMount = util.FindChildRecursive(goModel.transform, "shadow_mount");
				goShadow.transform.parent = tfShadowMount;
				goShadow.transform.position = tfShadowMount.transform.position;
				// The shadow's x and y take scale_Shadow, while z keeps the prefab's value.
				goShadow.transform.localScale = new Vector3((float)characterItem.scale_Shadow, (float)characterItem.scale_Shadow, goShadow.transform.localScale.z);

				// NGUITools.SetLayer applies the layer recursively, so the newly added model and
				// shadow take the 3D root's layer.
				NGUITools.SetLayer(goCharacter3DRoot, goCharacter3DRoot.layer);
				// Read by SetCharacter to start the idle motion. It is left unchanged when
				// characterItem is null.
				this._charAnimation = goModel.GetComponentInChildren<Animation>();
			}

			// Each index from 0 to 7 is cast to the grade enum and mapped to a star child name;
			// indexes that match no case keep "none". Only the child whose index equals
			// characterGrade is switched on, and a child that isn't found is skipped.
			for (int i = 0, count = 8; i < count; i++)
			{
				string gradeName = "none";

				switch ((Define.CHARACTER_GRADE_TYPE)i)
				{
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN: { gradeName = "2star"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3: { gradeName = "3star"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4: { gradeName = "4star"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL: { gradeName = "5star"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD: { gradeName = "grade_gold"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM: { gradeName = "grade_platinum"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND: { gradeName = "grade_diamond"; } break;
					case Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_6: { gradeName = "6star"; } break;
				}

				GameObject goChild = util.Find(goCharacterStar, gradeName, true);

				if (goChild == null)
					continue;

				goChild.SetActive((i == characterGrade) ? true : false);
			}

			goCharacterInfo.SetActive(true);
		}

		public void ActivateDiceData(string diceName, string texturePath, int enchantLevel)
		{
			lbDiceName.text = diceName;
			UtilForNGUI.SetTexture2(txDiceImg, texturePath);

			// Enchant level 0 lights "1star" and level 5 lights "6star". Any value outside 0 to 5
			// leaves all six hidden.
			for(int i=0; i<6; i++)
			{
				GameObject goChild = util.Find(goDiceStar, string.Format("{0}star", i + 1), true);

				if (goChild == null)
					continue;

				goChild.SetActive((i == enchantLevel) ? true : false);
			}
			goDiceInfo.SetActive(true);
		}

		public void ActivateSkillCard(USER_EQUIP_ITEM_SKILL_LIST skillList)
		{
			// A null list leaves the wheel hidden. Otherwise each of the nine entries becomes a
			// one-card SkillCardItem, so the list must hold at least nine entries.
			if (skillList == null)
				return;

			for (int i = 0; i < 9; i++)
			{
				if (goSkillCardList[i] == null)
					continue;

				USER_ITEM_SKILL item = skillList.skillList[i];

				SkillCard skillCard = SkillCard.Create(item);

				GUIskill.SkillCardItem skillCardItem = new GUIskill.SkillCardItem();
				skillCardItem.Add(skillCard);

				// The second argument is i * 3 + 1, which gives 1, 4, 7, and so on up to 25 for
				// slots 0 to 8.
				goSkillCardList[i].Initialize(skillCardItem, i * 3 + 1);
				goSkillCardList[i].gameObject.SetActive(true);
			}

			goWheel.SetActive(true);
		}
	}
	private PopupComponents _components;
	private CharacterMotionControl _motionControl;

	void InitComponent()
	{
		// Built only on the first call, so repeated SetPopupArg calls reuse the nine instantiated
		// cards. The motion control lookup and the back-button binding run on every call.
		if(_components == null)
		{	
			_components = new PopupComponents(gameObject);
		}
		_motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0, null);
	}

	public override void OnInitialized()
	{
		base.OnInitialized();
	}

	public override void SetPopupArg(object arg)
	{
		// InitComponent runs first because SetData writes straight into _components.
		InitComponent();
		base.SetPopupArg(arg);
		_userData = (P_GC_USER_DETAIL_INFO)GetPopupArg();

		SetData();
	}

	void SetData()
	{
		SetUserInfo();
		SetCharacter();
		SetDice();
		SetSkillCard();
	}

	void SetUserInfo()
	{
		if (_userData == null) return;
		// Clamped so that an exp value mapping below level 1 is shown as level 1.
		int userLevel = Mathf.Max(1, DataManager.instance.ExpToUserLevel(_userData.userInfo.exp));
		string userNick = Utility.ByteToString(_userData.userInfo.nickName);
		string userGuildName = Utility.ByteToString(_userData.userInfo.guildName);

		_components.ActivateUserData(userNick, userLevel, userGuildName);
	}

	void SetDice()
	{
		if (_userData == null) return;
		P_GC_USER_DETAIL_INFO userDetailInfo = _userData;
		// Looks up the dice definition by the equipped dice ID. Its nameIndex gives the label and
		// its prefabName gives the shop texture path.
		ITEM_DICE diceInfo = DataManager.instance._itemDiceMap[userDetailInfo.equipInfo.dice.iteminfo_dice_ID];
		string diceName = StringManager.Instance().GetString(diceInfo.nameIndex);
		string texturePath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, diceInfo.prefabName);
		int enchantLevel = (int)userDetailInfo.equipInfo.dice.enchant_value;

		_components.ActivateDiceData(diceName, texturePath, enchantLevel);
	}

	void SetCharacter()
	{
		if (_userData == null) return;
		int itemID = _userData.equipInfo.character.iteminfo_char_ID;
		ITEM_CHARACTER charInfo = DataManager.instance._itemCharacterMap[itemID];
		int grade = _userData.equipInfo.character.grade;
		// An enchant_value of 0 is shown as "Lv 1", and 4 as "Lv 5".
		int enchantLevel = (int)_userData.equipInfo.character.enchant_value + 1;
		string charName = StringManager.Instance().GetString(charInfo.nameIndex);

		_components.ActivateCharacterData(charName, enchantLevel, grade, itemID);

		// Runs only when ActivateCharacterData found an Animation on the model. The idle motion
		// list is set before the coroutine starts.
		if(null != _components._charAnimation)
		{
			StopCoroutine(_motionControl.UpdateIdleAni(_components._charAnimation));
			_motionControl.SetIdleMotionList(IDLE_MOTION_STATE.USER_INFO_POPUP);
			StartCoroutine(_motionControl.UpdateIdleAni(_components._charAnimation));
		}
	}

	void DestroyCharacter()
	{
		StopCoroutine(_motionControl.UpdateIdleAni(_components._charAnimation));
		NGUITools.DestroyChildren(_components.goCharacter3DRoot.transform);
	}

	void SetSkillCard()
	{
		if (_userData == null) return;
		USER_EQUIP_ITEM_SKILL_LIST skillList = _userData.equipInfo.skillList;
		_components.ActivateSkillCard(skillList);
	}
	
	private void OnButton_btn_close(GameObject goBtn)
	{
		// Closes by popup type rather than by the stored PopupInfo.
		StopCoroutine(_motionControl.UpdateIdleAni(_components._charAnimation));
		PopupManager.ClosePopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.USER_CHARACTER_INFO,
		}, gameObject);
	}
}
