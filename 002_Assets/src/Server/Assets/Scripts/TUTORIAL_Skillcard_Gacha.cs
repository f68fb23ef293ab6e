/*
 * Plays a tutorial reveal of one to five skill cards. Initialize must run first: it finds the
 * scene objects, wires the close and back buttons, stores the card list and callback, then calls
 * SetInfo. SetInfo places one card item under a pivot chosen by the card count and starts CoPlay.
 * CoPlay skins the pack models, plays the pack animation and sound, then flips every card.
 * _overturnCard records which pivots are flipped; once every used pivot is flipped, the close
 * button appears, and closing runs the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TUTORIAL_Skillcard_Gacha : MonoBehaviour
{
	private List<SkillCard> _LstSkillCard;
	private GameObject[] _pivotAnis = new GameObject[5];
	private bool[] _overturnCard = new bool[5];
	private GameObject _goEffectPack5;
	private GameObject _goEffectPack1;
	private GameObject _goEffectBlue;
	private GameObject _goEffectGold;
	private GameObject _goEffectPupple;
	private GameObject _goBtnClose;
	private GameObject _goLabel;
	private System.Action _okAction;

	/// <summary>
	/// Maps card count to the pivot indices it uses, keeping the cards centred: one card uses pivot
	/// 2, three cards use pivots 1, 2 and 3. A count outside 1–5 makes every lookup throw
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<int, List<int>> _dicSlotNums = new Dictionary<int, List<int>>();

	/// <summary>
	/// Top and bottom pack renderers of both box models; CoPlay gives all four the same pack
	/// material.
	/// </summary>
	private SkinnedMeshRenderer[] _skinnedMeshRenderer = new SkinnedMeshRenderer[4];
	/// <summary>
	/// Class-label renderers of both boxes, which get the language-specific class material.
	/// </summary>
	private SkinnedMeshRenderer[] _skinnedMeshRenderer_Class = new SkinnedMeshRenderer[2];

	/// <summary>
	/// Fills _dicSlotNums with Add, so a second call on the same instance would throw on duplicate
	/// keys; Initialize is its only caller.
	/// </summary>
	private void InitComponent()
	{
		for (int i = 0; i < _pivotAnis.Length; i++)
		{
			// Pivot objects are named from 1, so index 0 finds pivot_1 and index 4 finds pivot_5.
			_pivotAnis[i] = util.Find(gameObject, string.Format("art_cam_3/Anchor/card/pivot_{0}/card_ani", i + 1));
		}

		_skinnedMeshRenderer[0] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_top");
		_skinnedMeshRenderer[1] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_bottom");
		_skinnedMeshRenderer[2] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_top");
		_skinnedMeshRenderer[3] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_bottom");

		_skinnedMeshRenderer_Class[0] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_class");
		_skinnedMeshRenderer_Class[1] = util.GetComponent<SkinnedMeshRenderer>(this.gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_class");

		_goEffectPack1 = util.Find(this.gameObject, "art_cam_2/skillcard_one_box1");
		_goEffectPack5 = util.Find(this.gameObject, "art_cam_2/skillcard_five_box1");
		_goEffectBlue = util.Find(this.gameObject, "art_cam_2/skillcard_box_blue_eff");
		_goEffectGold = util.Find(this.gameObject, "art_cam_2/skillcard_box_gold_eff");
		_goEffectPupple = util.Find(this.gameObject, "art_cam_2/skillcard_box_purple_eff");

		List<int> oneCard = new List<int>();
		oneCard.Add(2);

		List<int> twoCard = new List<int>();
		twoCard.Add(1); twoCard.Add(2);

		List<int> threeCard = new List<int>();
		threeCard.Add(1); threeCard.Add(2); threeCard.Add(3);

		List<int> fourCard = new List<int>();
		fourCard.Add(0); fourCard.Add(1); fourCard.Add(2); fourCard.Add(3);

		List<int> fiveCard = new List<int>();
		fiveCard.Add(0); fiveCard.Add(1); fiveCard.Add(2); fiveCard.Add(3); fiveCard.Add(4);

		_dicSlotNums.Add(1, oneCard);
		_dicSlotNums.Add(2, twoCard);
		_dicSlotNums.Add(3, threeCard);
		_dicSlotNums.Add(4, fourCard);
		_dicSlotNums.Add(5, fiveCard);
	}

	public void Initialize(List<SkillCard> skillCardList, System.Action okAction)
	{
		InitComponent();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_allview", 0f);
		// Wait is set here and cleared only at the very end of CoPlay, after every card has been
		// flipped.
		BackButtonController.instance.Wait = true;

		_goLabel = util.Find(gameObject, "art_cam_3/Anchor/label");
		_goLabel.SetActive(false);

		_goBtnClose = util.Find(gameObject, "back_board/btn_close");
		UIEventListener.Get(_goBtnClose).onClick = OnButton_btn_close;
		_goBtnClose.SetActive(false);

		_okAction = okAction;
		_LstSkillCard = skillCardList;
		// SetInfo reads _LstSkillCard, so it has to run after the list is stored.
		SetInfo();
	}

	private void SetInfo()
	{
		GameObject prfSkillList = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List") as GameObject;

		for (int i = 0; i < _LstSkillCard.Count; i++)
		{
			// The i-th card goes to the i-th slot for this count; with two cards, card 0 goes to
			// pivot 1 and card 1 goes to pivot 2.
			int nSlot = _dicSlotNums[_LstSkillCard.Count][i];
			GameObject obj = ResourceManager.Instantiate(prfSkillList, _pivotAnis[nSlot].transform, _pivotAnis[nSlot].gameObject.layer);
			ITEM_skillcard_large_list item = obj.AddComponent<ITEM_skillcard_large_list>();
			
			GUIskill.SkillCardItem itemSkillCard = new GUIskill.SkillCardItem();
			itemSkillCard.Add(_LstSkillCard[i]);
			item.Initialize(itemSkillCard, nSlot);
			// With the collider off the item takes no clicks, and every flip is driven by CoPlay.
			item.gameObject.GetComponent<Collider>().enabled = false;
		}

		// Stopping by name first means a repeated SetInfo restarts the reveal instead of running
		// two at once.
		StopCoroutine("CoPlay");
		StartCoroutine("CoPlay");
	}

	private IEnumerator CoPlay()
	{
		// 획득 재질 변경
		string materialName = GetMaterialName();
		GameObject goEffect = GetEffectGameObject();
		goEffect.SetActive(true);
		// Any count above one uses the five-card box model; a single card uses the one-card box.
		if(_LstSkillCard.Count > 1)
			_goEffectPack5.SetActive(true);
		else
			_goEffectPack1.SetActive(true);

		Define.CLASS_TYPE class_type = GetClassType();
		Material m = ResourceManager.Load(materialName, typeof( Material )) as Material;
		// The texture path is the material path plus the lower-cased class, giving
		// "skillcard_pack_premium_rookie" with the fixed class.
		m.mainTexture = ResourceManager.Load(materialName + "_" + class_type.ToString().ToLower()) as Texture;
		for(int i=0;i<_skinnedMeshRenderer.Length;++i)
			_skinnedMeshRenderer[i].material = m;

		materialName = "Model/skillcard_pack/Materials/skillcard_pack_class_" + class_type.ToString().ToLower();
		m = ResourceManager.Load(materialName, typeof(Material)) as Material;
		// LT_MAX falls back to the "local" suffix; the alpha mask loads the same path with "_A"
		// appended.
		string lang_type = ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_MAX ? "local" : ResourceManager.GetLanguage(ResourceManager.LangType);
		m.mainTexture = ResourceManager.Load(materialName + "_" + lang_type) as Texture;
		NgMaterial.SetMaskTexture(m, true, ResourceManager.Load(materialName + "_" + lang_type + "_A") as Texture);
		for(int i=0;i<_skinnedMeshRenderer_Class.Length;++i)
			_skinnedMeshRenderer_Class[i].material = m;

		// Sound
		SoundManager.instance.SetVolume(0.2f, true);
		string sound = GetSoundName();
		SoundManager.instance.Play(new SoundInfo { soundName = sound, isBGM = false });
		string anim = GetAniName();

		// 획득 연출
		yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), anim));
		// The volume stays at 0.2 only while the pack animation plays, then goes to 0.6.
		SoundManager.instance.SetVolume(0.6f, true);

		// 오픈된 카드 연출
		for (int i = 0; i < _LstSkillCard.Count; i++)
		{
			int slot = _dicSlotNums[_LstSkillCard.Count][i];
			_pivotAnis[slot].GetComponent<Animation>().Play("skillcard_gacha_skillcard_large_list_idle");

			Transform tr = _pivotAnis[slot].transform.Find("eff_skillcard_gacha_special_idle");
			if (tr != null)
			{
				tr.gameObject.SetActive(true);
			}
		}

		// 대사창은 0.5초 후 연출
		yield return new WaitForSeconds(0.5f);
		SoundManager.instance.Play(new SoundInfo { soundName = "Sound/FX_Skillcard_Get2", isBGM = false });
		_goLabel.SetActive(true);

		// 카드 오픈
		for (int i = 0; i < _LstSkillCard.Count; i++)
		{
			int nSlot = _dicSlotNums[_LstSkillCard.Count][i];
			// Skips pivots that are already flipped so their open animation is not replayed.
			if (_overturnCard[nSlot])
			{
				continue;
			}

			// playSound is false here because the single Get2 sound above covers the whole reveal.
			ProcessCardClick(nSlot, false);
		}

		yield return new WaitForSeconds(0.5f);

		BackButtonController.instance.Wait = false;
	}
	
	private Define.CLASS_TYPE GetClassType()
	{
		// Fixed class, so the pack and label textures always use the "rookie" suffix.
		return Define.CLASS_TYPE.ROOKIE;		
	}

	private string GetMaterialName()
	{
		return "Model/skillcard_pack/Materials/skillcard_pack_premium";
	}

	private int GetGrade()
	{
		return 0;
	}

	private GameObject GetEffectGameObject()
	{
		// GetGrade returns 0, so the blue effect is the one shown.
		int grade = GetGrade();
		if (grade == 0)
			return _goEffectBlue;

		return _goEffectGold;
	}

	/// <summary>
	/// With grade 0, one card plays Buy1 and several cards play Buy2; the second block runs only
	/// for a nonzero grade.
	/// </summary>
	private string GetSoundName()
	{
		int grade = GetGrade();
		if (grade == 0)
		{
			if(_LstSkillCard.Count == 1)
				return "Sound/FX_Skillcard_Buy1";
			else
				return "Sound/FX_Skillcard_Buy2";
		}

		{
			if(_LstSkillCard.Count == 1)
				return "Sound/FX_Skillcard_Buy1";
			else
				return "Sound/FX_Skillcard_Buy3";
		}
	}

	private string GetAniName()
	{
		string nCount = "one";
		if(_LstSkillCard.Count == 2)
			nCount = "two";
		else if(_LstSkillCard.Count == 3)
			nCount = "three";
		else if(_LstSkillCard.Count == 4)
			nCount = "four";
		else if(_LstSkillCard.Count == 5)
			nCount = "five";

		int nGrade = 0;
		for(int i=0;i<_LstSkillCard.Count;++i)
		{
			if(_LstSkillCard[i].skillCardInfo.level > nGrade)
				nGrade = _LstSkillCard[i].skillCardInfo.level;
		}

		// The name depends only on the count, for example three cards give
		// "skillcard_gacha_card_three"; a count outside 2–5 falls back to "one".
		string strAniName = string.Format("skillcard_gacha_card_{0}", nCount);
		return strAniName;
	}

	private void Close()
	{
		// The callback runs before the object is destroyed.
		if (_okAction != null)
		{
			_okAction();
		}

		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Checks only the pivots used by the current count, so unused pivots never block completion.
	/// </summary>
	private bool IsOverturnAll()
	{
		for (int i = 0; i < _LstSkillCard.Count; i++)
		{
			int slot = _dicSlotNums[_LstSkillCard.Count][i];
			if (!_overturnCard[slot])
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// clickIndex is a pivot index. The matching card is found by the pivot's position in the slot
	/// list: with three cards, pivot 3 sits at position 2, so it shows the third card. A pivot not
	/// in the list leaves nUsePos at -1, and the list index then throws.
	/// </summary>
	private void ProcessCardClick(int clickIndex, bool playSound)
	{
		int nLevel = 0;

		List<int> lstSlotPos = _dicSlotNums[_LstSkillCard.Count];

		int nUsePos = -1;
		for (int i = 0; i < lstSlotPos.Count; ++i)
		{
			if (lstSlotPos[i] == clickIndex)
			{
				nUsePos = i;
				break;
			}
		}

		nLevel = _LstSkillCard[nUsePos].skillCardInfo.level;
		// The card level picks the animation; level 4 plays
		// "skillcard_gacha_skillcard_large_list_4star_open".
		string strAction = string.Format("skillcard_gacha_skillcard_large_list_{0}star_open",  nLevel);
		_pivotAnis[clickIndex].GetComponent<Animation>().Play(strAction);
		
		if (playSound)
		{
			SoundManager.instance.Play(new SoundInfo { soundName = "Sound/FX_Skillcard_Get1", isBGM = false });
		}

		_overturnCard[clickIndex] = true;
		// After the last flip, the close button is shown and the back button is routed to
		// OnButton_btn_close.
		if (IsOverturnAll())
		{
			_goBtnClose.SetActive(true);
			BackButtonController.instance.SetComponentEvent(this, "OnButton_btn_close");
		}
	}

	private void OnButton_btn_close(GameObject go)
	{
		// A press before every card is flipped is ignored.
		if (!IsOverturnAll())
		{
			return;
		}

		Close();
	}
}
