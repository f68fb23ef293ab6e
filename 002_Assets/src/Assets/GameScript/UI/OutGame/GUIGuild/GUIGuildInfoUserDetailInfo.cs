/*
 * Shows a guild member's detail panel with nickname, rank icon, equipped character, dice and nine
 * skill-card slots. Initialize must run once before Show; it looks up the child widgets and adds
 * the three nested MonoBehaviours to named child objects, and each of those caches its own
 * widgets. Show takes the detail packet and weekly rank data from GuildManager when they are
 * cached, and requests them otherwise. The panel only becomes active through
 * OnFinishGetUserDetailInfo, which fills every section and plays the in-animation a frame later.
 * Hide plays the out-animation and deactivates the object once it stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObveVik.Packet;
using ObveVik;

public class GUIGuildInfoUserDetailInfo : MonoBehaviour
{
	UILabel _lblNick;

	UITexture _texIcoRank;

	GUICharacterInfo _guiCharacterInfo;

	GUIDiceInfo _guiDiceInfo;

	GUISkillInfo _guiSkillInfo;

	UIPanel _panel;

	bool _initialized = false;

	void InitComponent()
	{
		_lblNick = util.GetComponent<UILabel>(gameObject, "title/name/label");
		_texIcoRank = util.GetComponent<UITexture>(gameObject, "title/name/grade");

		// The nested info classes are added at runtime rather than placed on the prefab, so each
		// needs its Initialize call before its Show is used.
		_guiCharacterInfo = util.Find(gameObject, "user_character").AddComponent<GUICharacterInfo>();
		_guiDiceInfo = util.Find(gameObject, "user_dice").AddComponent<GUIDiceInfo>();
		_guiSkillInfo = util.Find(gameObject, "user_skillcard").AddComponent<GUISkillInfo>();

		_panel = util.GetComponent<UIPanel>(gameObject);

		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
	}

	public void Initialize()
	{
		// The flag stops repeat calls from adding a second set of nested components with
		// AddComponent and from running their setup again.
		if (!_initialized)
		{
			InitComponent();

			_guiCharacterInfo.Initialize();
			_guiDiceInfo.Intialize();
			_guiSkillInfo.Initialize();

			_initialized = true;
		}
	}

	/// <summary>
	/// seq identifies the user in both GuildManager caches. When no detail packet is cached, this
	/// method only sends a request, and the panel stays as it is until OnFinishGetUserDetailInfo is
	/// called with the result.
	/// </summary>
	public void Show(long seq)
	{
		P_GC_USER_DETAIL_INFO p = GuildManager.instance.GetUserDetailInfo(seq);
		if (p == null)
		{
			NetworkProcess.Instance().Send_CG_USER_DETAIL_INFO(seq);
		}
		else
		{
			OnFinishGetUserDetailInfo(p);
		}

		// Rank data is fetched separately from the detail packet, so the rank icon can be set by
		// either path, in whichever order they finish.
		WeekMyInfo wInfo = GuildManager.instance.GetUserRankInfo(seq);
		if (wInfo == null)
		{
			WebNetworkMgr.instance.SendGetMyRank((PacketWrapper pw) =>
			{
				// The callback can arrive after this panel is destroyed, and Unity's overloaded
				// null comparison catches that case; failed requests are dropped without touching
				// the icon.
				if (this == null || gameObject == null || !pw._Success)
				{
					return;
				}
				ReceiveGetMyRankInfoPacket p1 = (pw._ReceivePacket as ReceiveGetMyRankInfoPacket);
				// Storing the result lets the next Show for the same seq take the cached branch.
				GuildManager.instance.AddUserRankInfo(seq, p1.curWeekMyInfo);
				SetRankInfo(p1.curWeekMyInfo.rank, p1.curWeekMyInfo.rankpoint);
			}, seq);
		}
		else
		{
			SetRankInfo(wInfo.rank, wInfo.rankpoint);
		}
	}

	public void OnFinishGetUserDetailInfo(P_GC_USER_DETAIL_INFO p)
	{
		// The panel is activated before the null check, so a null packet still shows it with
		// whatever it held before.
		gameObject.SetActive(true);
		if (p == null)
		{
			return;
		}

		SetInfo(p);

		StartCoroutine(CoWaitAndPlayAni());
	}

	IEnumerator CoWaitAndPlayAni()
	{
		// Waits one frame so the animation starts on the frame after the object was activated.
		yield return null;
		GetComponent<Animation>().Play("guild_user_detail_info_in");
	}

	public void Hide()
	{
		// An already hidden panel returns here, so the out-animation is never started on an
		// inactive object.
		if (!gameObject.activeSelf)
		{
			return;
		}

		GetComponent<Animation>().Play("guild_user_detail_info_out");
		StartCoroutine(CoHide());
	}


	IEnumerator CoHide()
	{
		// Polls once per frame while the out-animation plays and deactivates only afterwards, so
		// the animation is seen in full.
		while (GetComponent<Animation>().IsPlaying("guild_user_detail_info_out"))
		{
			yield return null;
		}
		gameObject.SetActive(false);
	}

	void SetRankInfo(long rank, long rankPoint)
	{
		util.SetRankIco(_texIcoRank, rank, rankPoint);
	}

	void SetInfo(P_GC_USER_DETAIL_INFO p)
	{
		_lblNick.text = Utility.ByteToString(p.userInfo.nickName);

		// When the user is in GuildManager's loaded member info, the rank icon comes from that
		// entry; otherwise the icon keeps what SetRankInfo set.
		GuildUserInfo guildUserInfo = GuildManager.instance.GetGuildUserInfo(p.userInfo.accountSeq);
		if (guildUserInfo != null)
		{
			util.SetRankIco(_texIcoRank, guildUserInfo.rank, guildUserInfo.rank_point);
		}

		_panel.Refresh();

		_guiCharacterInfo.Show(p.equipInfo.character);
		_guiDiceInfo.Show(p.equipInfo.dice);
		_guiSkillInfo.Show(p.equipInfo.skillList);
	}

	void OnButton_btn_close(GameObject go)
	{
		Hide();
	}

	class GUICharacterInfo : MonoBehaviour
	{
		/// <summary>
		/// Rebuilt from the packet item on every Show; SetInfo, SetNormalFrame and SetStar all read
		/// from it.
		/// </summary>
		Character _character;

		UITexture _texImg;

		UILabel _lblName;

		UILabel _lblLevel;

		GameObject _goFrameNormal;

		UISprite _spFrameNormalHighGrade;

		GameObject _goHighgGradeGold;

		GameObject _goHighgGradePlatinum;

		GameObject _goHighgGradeDiamond;



		GameObject _goGradeGold;

		GameObject _goGradePlatinum;

		GameObject _goGradeDiamond;

		/// <summary>
		/// Holds the star objects for the first four grade values; Initialize fills it.
		/// </summary>
		Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject> _dicGoStar
			= new Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject>();


		public void Initialize()
		{
			_texImg = util.GetComponent<UITexture>(gameObject, "img");
			_lblLevel = util.GetComponent<UILabel>(gameObject, "Lv/level");
			_lblName = util.GetComponent<UILabel>(gameObject, "name");
			_goFrameNormal = util.Find(gameObject, "frame_normal");

			_spFrameNormalHighGrade = util.GetComponent<UISprite>(gameObject, "frame_normal_high_grade");
			_goHighgGradeGold = util.Find(gameObject, "frame_normal_high_grade/eff_label_gold");
			_goHighgGradePlatinum = util.Find(gameObject, "frame_normal_high_grade/eff_label_platinum");
			_goHighgGradeDiamond = util.Find(gameObject, "frame_normal_high_grade/eff_label_diamond");

			_goGradeGold = util.Find(gameObject, "star_info/gold");
			_goGradePlatinum = util.Find(gameObject, "star_info/platinum");
			_goGradeDiamond = util.Find(gameObject, "star_info/diamond");

			_dicGoStar.Clear();

			const int HEIGTH_GRADE_MAX = 4;
			for (int i = 0; i < HEIGTH_GRADE_MAX; ++i)
			{
				// Grade values 0 to 3 map to the children star_info/2 to star_info/5; for example,
				// grade 1 uses star_info/3.
				GameObject goStar = util.Find(gameObject, string.Format("star_info/{0}", (i + 2).ToString()));
				_dicGoStar.Add((Define.CHARACTER_GRADE_TYPE)i, goStar);
			}
		}

		public void Show(USER_ITEM_CHARACTER userItemCharacter)
		{
			_character = Character.Create(userItemCharacter, false);

			SetInfo();
			SetNormalFrame();

			SetStar(_character.grade);
		}

		void SetInfo()
		{
			_lblName.text = StringManager.Instance().GetString(_character.charaterInfo.nameIndex);
			_lblLevel.text = _character.enchant_value.ToString();

			string tname = string.Format("Sprite/ingame_portrait/{0}", _character.charaterInfo.portraitName);
			UtilForNGUI.SetTexture2(_texImg, tname);
		}

		void SetStar(Define.CHARACTER_GRADE_TYPE charGradeType)
		{
			// Only the star entry whose key equals the grade is shown; a grade outside 0 to 3
			// turns all four off.
			var itor = _dicGoStar.GetEnumerator();
			while (itor.MoveNext())
			{
				bool value = (itor.Current.Key == charGradeType) ? true : false;
				itor.Current.Value.SetActive(value);
			}

			// The three top-grade markers are cleared first, so at most one of them stays active.
			_goGradeDiamond.SetActive(false);
			_goGradeGold.SetActive(false);
			_goGradePlatinum.SetActive(false);

			if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
			{
				_goGradeGold.SetActive(true);
			}
			else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
			{
				_goGradePlatinum.SetActive(true);
			}
			else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
			{
				_goGradeDiamond.SetActive(true);
			}
		}

		void SetNormalFrame()
		{
			// Grades with integer value up to 3 use the plain frame. Any higher grade switches to
			// the high-grade sprite frame with the effect label for gold, platinum or diamond. A
			// higher grade that is none of those three keeps the current sprite with all labels
			// off.
			if ((int)_character.grade <= 3)
			{
				if (!_goFrameNormal.activeSelf)
					_goFrameNormal.SetActive(true);

				if (_spFrameNormalHighGrade.gameObject.activeSelf)
					_spFrameNormalHighGrade.gameObject.SetActive(false);
			}
			else
			{
				_goFrameNormal.SetActive(false);
				_spFrameNormalHighGrade.gameObject.SetActive(true);

				_goHighgGradeGold.SetActive(_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD);
				_goHighgGradePlatinum.SetActive(_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM);
				_goHighgGradeDiamond.SetActive(_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND);

				if (_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
				{
					UtilForNGUI.SetSprite(_spFrameNormalHighGrade, "frame_grade_gold");
				}
				else if (_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
				{
					UtilForNGUI.SetSprite(_spFrameNormalHighGrade, "frame_grade_platinum");
				}
				else if (_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
				{
					UtilForNGUI.SetSprite(_spFrameNormalHighGrade, "frame_grade_diamond");
				}
			}
		}
	}

	class GUIDiceInfo : MonoBehaviour
	{
		UITexture _texDice;

		UILabel _lblName;

		/// <summary>
		/// Keys 2 to 7 map to the children star_info/1 to star_info/6.
		/// </summary>
		Dictionary<int, GameObject> _dicGoStar = new Dictionary<int, GameObject>();

		public void Intialize()
		{
			_texDice = util.GetComponent<UITexture>(gameObject, "img");
			_lblName = util.GetComponent<UILabel>(gameObject, "name");

			_dicGoStar.Clear();
			for (int i = 0; i < 6; ++i)
			{
				GameObject goStar = util.Find(gameObject, string.Format("star_info/{0}", (i + 1).ToString()));
				_dicGoStar.Add(i + 2, goStar);
			}
		}

		public void Show(USER_ITEM_DICE dice)
		{
			SetInfo(dice);
			// The +2 offset lines enchant values up with the keys. Enchant 0 gives key 2
			// (star_info/1), and enchant 5 gives key 7 (star_info/6); any other value leaves every
			// star hidden.
			SetStar((int)dice.enchant_value + 2);
		}

		void SetInfo(USER_ITEM_DICE dice)
		{
			// The dictionary indexer throws if the dice ID is not in the loaded item table.
			ITEM_DICE itemDice = DataManager.instance._itemDiceMap[dice.iteminfo_dice_ID];

			string path = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, itemDice.prefabName);
			UtilForNGUI.SetTexture2(_texDice, path);

			_lblName.text = StringManager.Instance().GetString(itemDice.nameIndex);
		}

		void SetStar(int enchantValue)
		{
			var itor = _dicGoStar.GetEnumerator();
			while (itor.MoveNext())
			{
				bool value = (itor.Current.Key == enchantValue) ? true : false;
				itor.Current.Value.SetActive(value);
			}
		}
	}

	class GUISkillInfo : MonoBehaviour
	{
		UIPanel _panel;

		UIScrollView _scrollView;

		UIGrid _grid;

		List<ITEM_skillcard_small_list> _lstItem = new List<ITEM_skillcard_small_list>();

		const int MAX_SKILL_COUNT = 9;

		public void Initialize()
		{
			_scrollView = util.GetComponent<UIScrollView>(gameObject, "ScrollView");
			_grid = util.GetComponent<UIGrid>(gameObject, "ScrollView/grid");
			_panel = util.GetComponent<UIPanel>(_scrollView.gameObject);

			GameObject goItemSkillCard = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Small_List") as GameObject;
			// Nine slot items are created once and reused on every Show; they start empty through
			// Initialize(null, i).
			for (int i = 0; i < MAX_SKILL_COUNT; ++i)
			{
				GameObject go = ResourceManager.Instantiate(goItemSkillCard, _grid.transform, _grid.gameObject.layer);
				ITEM_skillcard_small_list itemSkill = go.AddComponent<ITEM_skillcard_small_list>();
				itemSkill.Initialize(null, i);
				// Lets a drag that starts on an item scroll the parent view.
				itemSkill.gameObject.AddComponent<UIDragScrollView>();

				_lstItem.Add(itemSkill);
			}
		}

		public void Show(USER_EQUIP_ITEM_SKILL_LIST skillList)
		{
			// Each of the nine slots reads skillList.skillList[i], so the packet list must hold at
			// least nine entries or the indexing throws.
			for (int i = 0; i < _lstItem.Count; ++i)
			{
				ITEM_skillcard_small_list itemSkill = _lstItem[i];
				USER_ITEM_SKILL slot = skillList.skillList[i];

				SkillCard skillCard = SkillCard.Create(slot);
				itemSkill.Initialize(skillCard, i);
				itemSkill.enabled = false;
				itemSkill.SetClickCb(OnClickItem);
			}

			// After the refill, the panel is refreshed, the grid is laid out and the scroll view
			// is reset to its start, in that order.
			_panel.Refresh();
			_grid.Reposition();
			_scrollView.ResetPosition();
		}

		void OnClickItem(ITEM_skillcard_small_list item)
		{
			// A current root UI without a GUIguild component ignores the click.
			GUIguild gui = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild>();
			if (gui != null)
			{
				gui.ShowDetailInfo(item._SkillCard);
			}
		}
	}
}
