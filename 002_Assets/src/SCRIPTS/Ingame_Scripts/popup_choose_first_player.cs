/*
 * Builds and plays the pre-game popup that shows each player's HUD slot, 3D character and
 * turn-order card before play starts. Show drives it: it calls SettingData to fill up to four HUD
 * slots from ingame_main.Characters, plays the intro clip, then reports loading success, opens the
 * base UI and chat, starts the map music and destroys the popup. SettingData counts the players
 * who kept their character's original color in _originalMaterialCount, and Show reads that count
 * to pick the intro clip. Characters that get a new color play an entry clip, and a delayed
 * coroutine swaps their materials.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class popup_choose_first_player : MonoBehaviour
{
	/// <summary>
	/// Set only in SettingData, so Show must run before GetGamePlayerByHUDIdx or PlayOrderNumSound,
	/// which dereference it.
	/// </summary>
	protected ingame_main _main;

	/// <summary>
	/// Counts present players whose colorset kept the character's original color. SettingData
	/// resets it to 0 unless every present player kept it, so a nonzero value means all of them
	/// did.
	/// </summary>
	private int _originalMaterialCount;
	/// <summary>
	/// Last opponent returned by GetGamePlayerByHUDIdx in guild matches, or -1 before any. It makes
	/// consecutive enemy lookups return different opponents.
	/// </summary>
	private long _enemyPlayerID = -1;
	public popup_choose_first_player()
	{
	}

	/// <summary>
	/// Maps a HUD slot number to a player, or returns null if none matches. In guild matches the
	/// slots are fixed by team: red puts the owner in slot 1 and the teammate in 4, any other team
	/// puts the owner in 2 and the teammate in 3. Any other slot returns an opponent other than the
	/// one returned last. Outside guild matches, the first player in dictionary order whose HUD
	/// object name contains the slot digits is returned.
	/// </summary>
	private GamePlayer GetGamePlayerByHUDIdx(int idx)
	{
		if (util.IsGuildMatch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
		{
			GamePlayer myPlayer = _main.Characters[GameGlobal.Instance().OwnerInfo.accountSeq].GetComponent<GamePlayer>();
			int myIdx = 0;
			int partnerIdx = 0;
			if (myPlayer.TeamType == Define.TEAM_TYPE.TEAM_RED)
			{
				myIdx = 1;
				partnerIdx = 4;
			}
			else
			{
				myIdx = 2;
				partnerIdx = 3;
			}
			if (idx == myIdx)
			{
				return myPlayer;
			}
			Dictionary<long, GameObject>.Enumerator enumerator = _main.Characters.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GamePlayer otherPlayer = enumerator.Current.Value.GetComponent<GamePlayer>();
				if (myPlayer != otherPlayer)
				{
					if (partnerIdx == idx)
					{
						if (myPlayer.TeamType == otherPlayer.TeamType)
						{
							return otherPlayer;
						}
					}
					else if (myPlayer.TeamType != otherPlayer.TeamType && this._enemyPlayerID != otherPlayer.PlayerID)
					{
						// Recording the opponent makes the next enemy-slot call skip it. With
						// opponents A and B, calls return A, then B, then A again.
						this._enemyPlayerID = otherPlayer.PlayerID;
						return otherPlayer;
					}
				}
			}
		}
		else
		{
			Dictionary<long, GameObject>.Enumerator enumerator = _main.Characters.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<long, GameObject> current = enumerator.Current;
				GamePlayer player = current.Value.GetComponent<GamePlayer>();
				// Substring match on the HUD object's name, so the first player in dictionary
				// order whose name contains the digits wins.
				if (player.HUD.name.Contains(idx.ToString()))
				{
					return player;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Fills the four HUD slots and spawns a 3D character for each player; slots with no player are
	/// hidden. If a player's character item is not found, it returns early, leaving later slots
	/// untouched and skipping the final count check.
	/// </summary>
	private void SettingData(ingame_main main)
	{
		this._main = main;
		this._originalMaterialCount = 0;
		int playerCount = 0;
		Texture2D bgTexture = ResourceManager.Load<Texture2D>(string.Format("Sprite/{0}", this._main.MapSkinBGMInfo.ChooseBGName));
		Sprite sprite = Sprite.Create(bgTexture, new Rect(0f, 0f, (float)bgTexture.width, (float)bgTexture.height), Vector2.one * 0.5f);
		util.FindChildRecursive(base.transform, "img_011", false).GetComponent<SpriteRenderer>().sprite = sprite;
		// HUD slot numbers run from 1 to 4 while GetHUDIndex is zero-based, hence the i - 1
		// comparison.
		for (int i = 1; i < 5; i++)
		{
			GameObject hudObj = base.transform.FindChild(string.Format("HUD_0{0}", i)).gameObject;
			GameObject cardBackObj = util.FindChildRecursive(base.transform, string.Format("img_card_back_hud_0{0}", i), false).gameObject;
			GamePlayer gamePlayer = null;
			Dictionary<long, GameObject>.Enumerator enumerator = _main.Characters.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GamePlayer player = enumerator.Current.Value.GetComponent<GamePlayer>();
				int hudIndex = _main.GetHUDIndex(player.UserInfo.accountSeq);
				if (hudIndex == i - 1)
				{
					gamePlayer = player;
					break;
				}
			}
			if (gamePlayer != null)
			{
				playerCount++;
				// The 'me' balloon appears only for the owner, and only in a guild match.
				if (GameGlobal.Instance().IsOwner(gamePlayer.PlayerID) && util.IsGuildMatch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
				{
					util.FindChildRecursive(base.gameObject.transform, "balloon_me", true).gameObject.SetActive(true);
				}
				// The channel ticket panel shows only for the owner, and only when a ticket item
				// id above 0 is equipped. Its label fills the joy_ticket_use text with the grade's
				// minimum joy.
				if (GameGlobal.Instance().IsOwner(gamePlayer.PlayerID) && 0 < gamePlayer.EquipInfo.channelTicket.iteminfo_ID)
				{
					GameObject ticketObj = util.FindChildRecursive(hudObj.transform, "use_ticket", true).gameObject;
					ticketObj.SetActive(true);
					util.Find(ticketObj, "Label_Joy", false).GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("joy_ticket_use", null), StringManager.Instance().GetStringFromMoney(this._main.ClassGradeInfo.limitJoyMin, false));
					SHOP_INFO channelTicketShopInfo = DataManager.instance.GetChannelTicketShopInfo(GameGlobal.Instance().currentGradeType);
					if (channelTicketShopInfo != null)
					{
						string ticketTexturePath = string.Format("Sprite/icon_group/img_shop/{0}", channelTicketShopInfo.displayResource);
						UtilForNGUI.SetTexture2(util.GetComponent<UITexture>(ticketObj, "box/ticket", false), ticketTexturePath, null);
					}
				}
				hudObj.SetActive(true);
				cardBackObj.SetActive(true);
				UILabel nameLabel = util.FindChildRecursive(hudObj.transform, "text_player_name", false).gameObject.GetComponent<UILabel>();
				if (nameLabel != null)
				{
					string nickName = gamePlayer.NickName();
					if (string.IsNullOrEmpty(nickName))
					{
						MLog.LogWarning("NickName is Null or Empty!!");
					}
					nameLabel.UseArial = StringManager.Instance().IsExistMismatchedLanguage(nickName);
					nameLabel.text = nickName;
				}
				// Guild matches always show the guild name box, found under main_0{i}. Other modes
				// show it only when the name is not empty.
				if (util.IsGuildMatch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
				{
					GameObject guildNameObj = util.Find(hudObj, string.Format("main_0{0}/guild_name", i), false);
					UILabel guildLabel = util.Find(hudObj, string.Format("main_0{0}/guild_name/label", i), false).GetComponent<UILabel>();
					guildNameObj.SetActive(true);
					string guildName = Utility.ByteToString(gamePlayer.UserInfo.guildName, -1);
					guildLabel.text = guildName;
					guildLabel.UseArial = StringManager.Instance().IsExistMismatchedLanguage(guildName);
				}
				else
				{
					GameObject guildNameObj = util.FindChildRecursive(hudObj.transform, "guild_name", false).gameObject;
					string guildName = Utility.ByteToString(gamePlayer.UserInfo.guildName, -1);
					if (!string.IsNullOrEmpty(guildName))
					{
						guildNameObj.SetActive(true);
						UILabel guildLabel = util.Find(guildNameObj, "label", false).GetComponent<UILabel>();
						guildLabel.text = guildName;
						guildLabel.UseArial = StringManager.Instance().IsExistMismatchedLanguage(guildName);
					}
					else
					{
						guildNameObj.SetActive(false);
					}
				}
				ITEM_CHARACTER itemCharacter;
				if (!DataManager.instance.GetItemInfo(gamePlayer.EquipInfo.character.iteminfo_char_ID, out itemCharacter))
				{
					return;
				}
				int colorID = 0;
				int originColor = 0;
				// The character's scale is 400 times the item's scale_Entry; its color effect is
				// scaled to 1000.
				float characterScale = 400f;
				float effectScale = 1000f;
				bool isTeam = DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);
				CHARACTER_HUD_COLORSET colorset = _main.GetColorset(isTeam, gamePlayer.SortIndex, gamePlayer.EquipInfo.character.iteminfo_char_ID);
				if (colorset != null)
				{
					util.FindChildRecursive(hudObj.transform, "img_name_bar", false).gameObject.GetComponent<UISprite>().color = colorset.moenyBg.rgbColor;
					colorID = colorset.colorID;
					originColor = DataManager.instance.GetCharacterOriginColor(gamePlayer.EquipInfo.character.iteminfo_char_ID);
					// In team play, colorset ids 9 and 10 are treated as 1 and 3 when compared
					// with the original color.
					if (isTeam)
					{
						if (colorset.colorID == 9)
						{
							colorID = 1;
						}
						else if (colorset.colorID == 10)
						{
							colorID = 3;
						}
					}
				}
				string characterName = string.Format("char_{0:D2}", gamePlayer.EquipInfo.character.iteminfo_char_ID);
				UITexture portrait = util.FindChildRecursive(hudObj.transform, "char_portrait", false).gameObject.GetComponent<UITexture>();
				int characterID = gamePlayer.EquipInfo.character.iteminfo_char_ID;
				ITEM_CHARACTER characterInfo = DataManager.instance._itemCharacterMap[characterID];
				GameObject positionObj = null;
				int hudNumber = i;
				positionObj = GameObject.Find(string.Format("char_0{0}/Position", hudNumber));
				GameObject characterPrefab = ResourceManager.Load<GameObject>(characterInfo.ingame3DPrefabPath);
				GameObject characterObj = NGUITools.AddChild(positionObj, characterPrefab);
				popup_choose_first_player.ChangeLayersRecursively(characterObj.transform, "DEPTH4");
				characterObj.name = characterName;
				// Slots 2 and 3 mirror the model on x. For example, scale_Entry 1.5 gives (-600,
				// 600, 600) in those slots and (600, 600, 600) in slots 1 and 4.
				if (hudNumber == 3 || hudNumber == 2)
				{
					characterObj.transform.localScale = new Vector3(-characterScale * (float)itemCharacter.scale_Entry, characterScale * (float)itemCharacter.scale_Entry, characterScale * (float)itemCharacter.scale_Entry);
				}
				else
				{
					characterObj.transform.localScale = new Vector3(characterScale * (float)itemCharacter.scale_Entry, characterScale * (float)itemCharacter.scale_Entry, characterScale * (float)itemCharacter.scale_Entry);
				}
				characterObj.transform.localPosition = new Vector3(characterObj.transform.localPosition.x, characterObj.transform.localPosition.y, 0f);
				GameObject effectPrefab = null;
				GameObject particleObj = GameObject.Find(string.Format("char_0{0}/Particle", hudNumber));
				GameObject mainRoot = util.FindCharacterInChildren(characterObj, "main_root");
				Animation animation = mainRoot.GetComponent<Animation>();
				if (colorset != null)
				{
					// If the colorset id differs from the character's original color, the
					// character gets a paint effect, the entry clip and a delayed material swap.
					// If they match, it counts toward _originalMaterialCount and loops the idle
					// clip.
					if (originColor != colorID)
					{
						// The mirrored slots 2 and 3 load the _L effect and the others load _R. If
						// the prefab is missing, only the effect is skipped.
						if (hudNumber == 3 || hudNumber == 2)
						{
							effectPrefab = ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Ingame_ab/{0}_L", colorset.paintColor));
						}
						else
						{
							effectPrefab = ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Ingame_ab/{0}_R", colorset.paintColor));
						}
						if (effectPrefab != null)
						{
							GameObject effectObj = NGUITools.AddChild(particleObj, effectPrefab);
							effectObj.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
						}
						animation.Play("ingame_character_entry");
						base.StartCoroutine(this.ChangeCharacterMaterial(mainRoot, gamePlayer.EquipInfo.character.iteminfo_char_ID, colorset));
					}
					else
					{
						this._originalMaterialCount++;
						animation.Play("ingame_character_idle");
						animation.wrapMode = WrapMode.Loop;
					}
				}
				else
				{
					animation.Play("ingame_character_idle");
				}
				UITexture flagTexture = util.FindChildRecursive(hudObj.transform, "flag", true).gameObject.GetComponent<UITexture>();
				NationalFlagInfo nationalFlagInfo;
				// Players with an account seq above 0 use their chosen national flag; others are
				// looked up by mcc.
				if (gamePlayer.UserInfo.accountSeq > 0L)
				{
					nationalFlagInfo = DataManager.instance.GetNationalFlagInfo(gamePlayer.UserInfo.nationalFlag);
				}
				else
				{
					nationalFlagInfo = DataManager.instance.GetNationalMccInfo(gamePlayer.UserInfo.mcc);
				}
				if (nationalFlagInfo != null)
				{
					string imageFileName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalFlagInfo.resourcePath);
					UtilForNGUI.SetTexture2(flagTexture, imageFileName, null);
				}
				// Order 1 shows the card image. Any other order shows its number, plus the item
				// balloon once OrderNum reaches the grade's buyoutBonusOrderNum.
				if (gamePlayer.OrderNum == 1)
				{
					cardBackObj.transform.FindChild("img_card").gameObject.SetActive(true);
					cardBackObj.transform.FindChild("img_card_num").gameObject.SetActive(false);
				}
				else
				{
					cardBackObj.transform.FindChild("img_card").gameObject.SetActive(false);
					GameObject cardNumObj = cardBackObj.transform.FindChild("img_card_num").gameObject;
					cardNumObj.SetActive(true);
					util.FindChildRecursive(cardNumObj.transform, "text_num", false).gameObject.GetComponent<UILabel>().text = gamePlayer.OrderNum.ToString();
					if (this._main.ClassGradeInfo.buyoutBonusOrderNum <= gamePlayer.OrderNum)
					{
						hudObj.transform.FindChild("balloon_item").gameObject.SetActive(true);
					}
				}
			}
			else
			{
				hudObj.SetActive(false);
				cardBackObj.SetActive(false);
			}
		}
		// The count is kept only if every present player kept the original color: 3 players with 3
		// matches stay at 3, while 2 matches out of 3 reset it to 0. Players without a colorset
		// are never counted, so any one of them forces 0.
		if (playerCount != this._originalMaterialCount)
		{
			this._originalMaterialCount = 0;
		}
	}

	/// <summary>
	/// Waits 2.3 seconds, then loads one material per SkinnedMeshRenderer, indexing
	/// colorset.materialColor by the renderer's position, so that array needs an entry for each
	/// renderer. The first renderer takes its material whenever it loads; later renderers take
	/// theirs only when the character is flagged for numerous materials. A material that fails to
	/// load leaves its renderer unchanged.
	/// </summary>
	private IEnumerator ChangeCharacterMaterial(GameObject characterObj, int characterID, CHARACTER_HUD_COLORSET colorset)
	{
		yield return new WaitForSeconds(2.3f);
		int count = 0;
		SkinnedMeshRenderer[] meshArray = characterObj.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer smr in meshArray)
		{
			Material mat = ResourceManager.Load<Material>(string.Format("Model/character/char_0{0}/fbx/Materials/char_0{1}_{2}", characterID, characterID, colorset.materialColor[count]));
			if (mat != null)
			{
				if ((DataManager.instance.GetCharacterNumerousMaterials(characterID) && count > 0) || count == 0)
				{
					smr.material = mat;
				}
			}
			count++;
		}
	}

	/// <summary>
	/// Sets the named layer on the transform and on all of its descendants, depth first.
	/// </summary>
	public static void ChangeLayersRecursively(Transform trans, string name)
	{
		trans.gameObject.layer = LayerMask.NameToLayer(name);
		foreach (Transform trans2 in trans)
		{
			popup_choose_first_player.ChangeLayersRecursively(trans2, name);
		}
	}

	public void PlayLoadingAnimationNormal()
	{
		Animation component = GameObjectEx.FindDescendantsByName(base.gameObject, "INGAME_LOADING").GetComponent<Animation>();
		component.Play("ingame_loading");
	}

	public void PlayLoadingAnimationNone()
	{
		Animation component = GameObjectEx.FindDescendantsByName(base.gameObject, "INGAME_LOADING").GetComponent<Animation>();
		component.Play("ingame_loading_none");
	}

	/// <summary>
	/// Fills the popup, stops the current BGM, plays the ready sound and hides the loading popup
	/// two frames later. Guild matches always wait for the full intro clip; other modes play the
	/// _none clip when _originalMaterialCount is nonzero, which means every player kept the
	/// original color. After the clip it sends loading success, starts map BGM part 1 and then part
	/// 2, and destroys this popup.
	/// </summary>
	public IEnumerator Show(ingame_main main)
	{
		this.SettingData(main);
		base.gameObject.SetActive(true);
		SoundManager.instance.StopBGM();
		SoundManager soundManager = SoundManager.instance;
		SoundInfo info = new SoundInfo();
		info.isBGM = false;
		info.soundName = "Sound/FX_READY";
		soundManager.Play(info);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		GameGlobal.Instance().HideLoadingPopup();
		if (util.IsGuildMatch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
		{
			yield return base.StartCoroutine(util.WaitAnimation(base.gameObject.GetComponent<Animation>(), "ingame_popup_choose_first_player"));
		}
		else if (this._originalMaterialCount == 0)
		{
			yield return base.StartCoroutine(util.WaitAnimation(base.gameObject.GetComponent<Animation>(), "ingame_popup_choose_first_player"));
		}
		else
		{
			yield return base.StartCoroutine(util.WaitAnimation(base.gameObject.GetComponent<Animation>(), "ingame_popup_choose_first_player_none"));
		}
		NetworkProcess.Instance().Send_CG_LOADING_SUCCESS();
		this._main.ActiveBaseUI(true, false);
		this._main.ShowIngameChat();
		// Started on GameGlobal rather than on this popup, because a coroutine run by this
		// component would stop when the object is deactivated and destroyed below.
		GameGlobal.Instance().StartCoroutine(this._main.ShowWaitingOtherPlayerPopup());
		SoundManager.instance.Play(new SoundInfo { isBGM = true, soundName = string.Format("Sound/{0}_1", this._main.MapSkinBGMInfo.mapBGMName) });
		SoundManager.instance.Play(new SoundInfo { isBGM = true, soundName = string.Format("Sound/{0}_2", this._main.MapSkinBGMInfo.mapBGMName), isFadeOut = true, isNext = true });
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Moves the portrait in a straight line at a constant speed so that it arrives in 0.4 seconds;
	/// a target 200 units away gives 500 units per second. The last frame's step can overshoot or
	/// fall short, so the position snaps to the target at the end. The target is read once, at the
	/// start.
	/// </summary>
	public IEnumerator MovePlayerPortrait(GameObject goPortrait, GameObject goTargetPos)
	{
		Vector3 targetPos = goTargetPos.transform.position;
		float moveTime = 0.4f;
		float dis = Vector3.Distance(targetPos, goPortrait.transform.position);
		float moveSpeed = dis / moveTime;
		Vector3 dir = targetPos - goPortrait.transform.position;
		dir.Normalize();
		while (0f < moveTime)
		{
			goPortrait.transform.position += dir * moveSpeed * Time.deltaTime;
			moveTime -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		goPortrait.transform.position = targetPos;
	}

	public void MovePortrait()
	{
	}

	/// <summary>
	/// Plays the first-turn voice line for the owner's order; for example, OrderNum 2 loads
	/// Sound/Voice_Ingame_FirstTurn_2.
	/// </summary>
	public void PlayOrderNumSound()
	{
		GamePlayer playInfo = _main.GetPlayInfo(GameGlobal.Instance().OwnerInfo.accountSeq);
		SoundManager instance = SoundManager.instance;
		SoundInfo info = new SoundInfo();
		info.soundName = string.Format("Sound/Voice_Ingame_FirstTurn_{0}", playInfo.OrderNum);
		info.isBGM = false;
		instance.Play(info);
	}
}
