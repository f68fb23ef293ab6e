/*
 * Reads game tables from CSV resources into lookup collections held by the DataManager partial
 * class, then defines the plain data classes those tables and other loaders fill. Each Load method
 * opens one table through Aether.Csv.Table, walks its records in order, and stores one object per
 * row, usually after clearing its target collection. The two dice cost lookups read from two of
 * those maps at once: the enchant-range map decides whether a grade is allowed, and the gold or
 * dust map supplies the price, so LoadDiceEnchant must run before either lookup returns anything
 * but 0. Skill card loading drops item types that _gameToolManager reports as disabled and turns
 * script columns into SKILL_SCRIPT lists through parseScriptString.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DataManager : MonoBehaviour {

	//[READ_META] Data/dice__Dice_Ability 데이터 읽기
	void LoadDiceAbility() {
		_diceAbilityMap.Clear ();

		// Per group, the number of rows read so far; its value is the abilityInfo slot the current
		// row fills.
		Dictionary<int,int> indexMap = new Dictionary<int, int>();

		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/dice__Dice_Ability");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {

			DICE_ABILITY_INFO _info;
			int _groupID = _rc.GetField ("group").Get<int>();
			// The first row of a group creates its entry and uses slot 0, and each later row moves
			// one slot on. Example: group 5 with four rows fills slots 0, 1, 2 and 3; a fifth row
			// reaches 4, logs the group and count, and returns, so no later row of the table is
			// loaded while rows already read stay in the map.
			if( !_diceAbilityMap.ContainsKey(_groupID) ) {
				_info = new DICE_ABILITY_INFO();
				indexMap[ _groupID] = 0;
				_diceAbilityMap.Add(_groupID, _info);
			} else {
				_info = _diceAbilityMap[_groupID];
				indexMap[ _groupID]++;
				if( indexMap[_groupID] >= 4 ) {
					Debug.Log ("Data/dice__Dice_Ability 내 group(" + _groupID + ", " + indexMap[_groupID] + ")오류");
					return;
				}
			}

			_info.abilityInfo[ indexMap[_groupID] ] = new DICE_ABILITY();
			_info.abilityInfo[ indexMap[_groupID] ].abilityType = _rc.GetField ("Ability_Type").Get<int>();
			//grade는 1 ~ 10 이지만 0에서 9까지로 조정했으니 편의상 9 그대로..
			for(int i=0;i<10;++i) {
				// Column Grade_{i+1} goes to index i, so Grade_1 lands in abilityValue[0] and
				// Grade_10 in abilityValue[9].
				_info.abilityInfo[ indexMap[_groupID] ].abilityValue[i] = _rc.GetField (string.Format ("Grade_{0}",i+1)).Get<int>();
			}
		}
	}

	//[READ_META] Data/dice__Dice_Reward 데이터 읽기
	void LoadDiceReward() {
		// Rows that share a group value are collected into one list in table order, each row
		// keeping its own rate and reward together in one DICE_REWARD_INFO.
		_diceRewardInfoIndexMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/dice__Dice_Reward");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			List<DICE_REWARD_INFO> list;
			int _id = _rc.GetField("group").Get<int>();
			if(!_diceRewardInfoIndexMap.ContainsKey(_id)) {
				list = new List<DICE_REWARD_INFO>();
				_diceRewardInfoIndexMap.Add(_id, list);
			}
			else {
				list = _diceRewardInfoIndexMap[_id];
			}

			DICE_REWARD_INFO _info = new DICE_REWARD_INFO();
			_info.rate = _rc.GetField("rate").Get<int>();
			_info.rewardItemInfo.reward_ItemType = _rc.GetField("reward_itemType").Get<int>();
			_info.rewardItemInfo.reward_iteminfoID = _rc.GetField("reward_iteminfo").Get<int>();
			_info.rewardItemInfo.reward_iteminfo_value = _rc.GetField("reward_iteminfo_value").Get<long>();
			_info.rewardItemInfo.nameIndex = _rc.GetField("reward_StringIndex").Get<string>();
			_info.rewardItemInfo.messageIndex = _rc.GetField("reward_MessageStringIndex").Get<string>();
			_info.displayResource = _rc.GetField ("DisplayResource").Get<string>();
			list.Add(_info);
		}
	}

	//[READ_META] Data/dice__Dice_Enchant 데이터 읽기
	void LoadDiceEnchant() {
		// Keyed by ItemInfoID_Dice; the min and max read here are the 1-based grade range that
		// both cost lookups check before returning a price.
		_diceEnchantInfoMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/dice__Dice_Enchant");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			DICE_ENCHANT_INFO _info = new DICE_ENCHANT_INFO();
			_info.itemInfoID = _rc.GetField("ItemInfoID_Dice").Get<int>();
			_info.enchantValueMin = _rc.GetField ("minEnchantValue").Get<int>();
			_info.enchantValueMax = _rc.GetField ("MaxEnchantValue").Get<int>();
			_diceEnchantInfoMap.Add (_info.itemInfoID, _info);
		}
	}

	//[READ_META] Data/dice__Dice_Enchant_Gold
	void LoadDiceEnchantGold() {
		_diceEnchantGoldMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/dice__Dice_Enchant_Gold");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			DICE_ENCHANT_GOLD _info = new DICE_ENCHANT_GOLD();
			_info.itemInfoID = _rc.GetField("ItemInfoID_Dice").Get<int>();
			for(int i=0;i<10;++i) {
				// Grade_1..Grade_10 fill sell_value[0..9], matching the 0-based grade that
				// GetDiceEnchantGoldNeedValue indexes with.
				_info.sell_value[i] = _rc.GetField (string.Format("Grade_{0}",i+1)).Get<long>();
			}
			_diceEnchantGoldMap.Add (_info.itemInfoID, _info);
		}
	}

	//[READ_META] Data/dice__Dice_Enchant_Dice_Dust 데이터 읽기
	void LoadDiceEnchantDiceDust() {
		_diceEnchantDiceDustMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/dice__Dice_Enchant_Dice_Dust");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			DICE_ENCHANT_DICE_DUST _info = new DICE_ENCHANT_DICE_DUST();
			_info.itemInfoID = _rc.GetField("ItemInfoID_Dice").Get<int>();
			_info.itemInfoID_Dust = _rc.GetField("ItemInfoID_Dust").Get<int>();
			for(int i=0;i<10;++i) {
				// Same column-to-index mapping as the gold table, read by
				// GetDiceEnchantDustNeedValue.
				_info.sell_value[i] = _rc.GetField (string.Format("Grade_{0}",i+1)).Get<long>();
			}
			_diceEnchantDiceDustMap.Add (_info.itemInfoID, _info);
		}
	}

	//[USE_META] Dice강화정보 얻기
	public DICE_ENCHANT_INFO GetDiceEnchantInfo
		(int itemInfoID_Dice						//그대로 ItemInfoID 을 넣으면 된다.
		) {
		// An ID with no enchant row gives null rather than a default object, which the cost
		// lookups below test for.
		if(!_diceEnchantInfoMap.ContainsKey (itemInfoID_Dice)) {
			return null;
		}
		return _diceEnchantInfoMap [itemInfoID_Dice];
	}
	//[USE_META] 주사위 강화를 위해서 dice_dust 필요한 양 얻기
	public long GetDiceEnchantDustNeedValue
		(int itemInfoID_Dice						//그대로 ItemInfoID 을 넣으면 된다.
		, int grade									//0-based
		) {
		// Returns 0 when the dice has no dust row, has no enchant row, or the grade is outside its
		// range, so a 0 result does not tell these cases apart from a listed cost of 0.
		if(!_diceEnchantDiceDustMap.ContainsKey (itemInfoID_Dice)) {
			return 0;
		}
		DICE_ENCHANT_INFO _info = GetDiceEnchantInfo (itemInfoID_Dice);
		if(_info == null) {
			return 0;
		}
		// grade is 0-based while the range is 1-based, hence grade+1. Example with min 1 and max
		// 9: grade 0 checks 1 and passes, grade 8 returns sell_value[8] from column Grade_9, and
		// grade 9 checks 10 > 9 and returns 0.
		if( grade+1 < _info.enchantValueMin || grade+1 > _info.enchantValueMax ) {
			return 0;
		}
		return _diceEnchantDiceDustMap[itemInfoID_Dice].sell_value [grade];
	}
	//[USE_META] 주사위 강화를 위해서 Gold 필요한 양 얻기
	public long GetDiceEnchantGoldNeedValue(int itemInfoID_Dice, int grade) {
		// Works like the dust lookup but reads the gold table; the ID must appear in both the gold
		// map and the enchant map for a non-zero result.
		if(!_diceEnchantGoldMap.ContainsKey (itemInfoID_Dice)) {
			return 0;
		}
		DICE_ENCHANT_INFO _info = GetDiceEnchantInfo (itemInfoID_Dice);
		if(_info == null) {
			return 0;
		}
		if( grade+1 < _info.enchantValueMin || grade+1 > _info.enchantValueMax ) {
			return 0;
		}
		return _diceEnchantGoldMap[itemInfoID_Dice].sell_value [grade];
	}		


	//[READ_META] globaldata__Class_Grade_Info 읽기
	void LoadClassGradeInfo () {
		_classGradeInfoMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table ("Data/globaldata__Class_Grade_Info");
		// The key is the row position (0, 1, 2, ...), not the Grade column, so reordering rows
		// changes which key each grade is stored under.
		int index = 0;
		foreach (Aether.Csv.Record _rc in _tb.GetRecords ()) {
			CLASS_GRADE_INFO _info = new CLASS_GRADE_INFO ();

			_info.maxUserCount = _rc.GetField ("MaxUserCount").Get<int> ();
			_info.grade = _rc.GetField ("Grade").Get<int> ();
			_info.group = _rc.GetField ("Group").Get<int> ();
			// Each flag is true only when its column is exactly 1; 0, 2 or any other number reads
			// as false.
			_info.team = _rc.GetField ("Team").Get<int> () == 1;
			_info.single = _rc.GetField ("Single").Get<int> () == 1;
			_info.fake = _rc.GetField ("Fake").Get<int> () == 1;
			_info.free = _rc.GetField ("Free").Get<int> () == 1;

			_info.multipleValue	= _rc.GetField ("Map_Multiple_Value").Get<int> ();
			_info.buyoutBonusOrderNum = _rc.GetField ("Buyout_Bonus_OrderNum").Get<int> ();

			_info.limitJoyMin = _rc.GetField ("Limit_Joy_Min").Get<long> ();
			_info.limitJoyMax = _rc.GetField ("Limit_Joy_Max").Get<long> ();
			_info.startJoy = _rc.GetField ("Start_Joy").Get<long> ();

			_info.gainJoyMax = _rc.GetField ("Gain_Joy_Max").Get<long> ();
			_info.lossJoyMax = _rc.GetField ("Loss_Joy_Max").Get<long> ();

			// Slot 0 takes the x2 bet price and slot 1 the x4 bet price.
			_info.bettingPrice [0] = _rc.GetField ("Bet_Price_x2").Get<int> ();
			_info.bettingPrice [1] = _rc.GetField ("Bet_Price_x4").Get<int> ();

			_info.joyShield = _rc.GetField ("Joy_shield").Get<int> ();

			_classGradeInfoMap.Add (index, _info);
			index++;
		}
	}

	//[READ_META] globaldata__toll_increase_class_value 읽기
	//[release_002] 통행료 증가
	void LoadTollIncreaseClassValue () {
		// Nothing is cleared first: each row's three values are added with += onto what the target
		// entries already hold, so the result depends on their earlier contents and on how many
		// times this method runs.
		Aether.Csv.Table _tb = new Aether.Csv.Table ("Data/globaldata__toll_increase_class_value");
		int index = 0;
		foreach (Aether.Csv.Record _rc in _tb.GetRecords ()) {
			int startTime = _rc.GetField ("toll_increase_start_turn").Get<int> ();
			int startValue = _rc.GetField ("toll_increase_start_value").Get<int> ();
			int addValue = _rc.GetField ("toll_increase_add_value").Get<int> ();

			// Only outer indices 1, 2 and 3 receive each row, and index 0 is left as it was; the
			// inner index is the row position, so row 0 feeds [1][0], [2][0] and [3][0].
			for (int i = 1;i < 4;i++) {
				_tollIncreaseClassValue [i] [index].tollIncreaseStartTurn += startTime;
				_tollIncreaseClassValue [i] [index].tollIncreaseStartValue += startValue;
				_tollIncreaseClassValue [i] [index].tollIncreaseAddValue += addValue;
			}
			index++;
		}
	}

	//[READ_META] skillcard__skillcardInventory 읽기
	//[release_002] 스킬카드 인벤토리 사이즈
	void LoadSkillcardInventoryInfo() {
		// Entries keep table order; the list position is the row position, and Level is stored as
		// a field but not used as a key.
		_skillcardInventoryInfoList.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/skillcard__skillcardInventory");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			SKILLCARD_INVENTORY_INFO _info = new SKILLCARD_INVENTORY_INFO();
			_info.level = _rc.GetField ("Level").Get<int>();
			_info.inventorySize = _rc.GetField ("Max_inventory").Get<int>();
			_info.buyItemType = _rc.GetField ("Sell_ItemType").Get<int>();
			_info.buyiteminfoID = _rc.GetField ("Sell_Iteminfoid").Get<int>();
			_info.buyiteminfoValue = _rc.GetField ("Sell_Value").Get<int>();
			_skillcardInventoryInfoList.Add (_info);
		}

	}

	//[READ_META] shoptable__class_ticket_info 읽기
	// 1급 ~ 4급 클래스 acquire 티켓 정보 
	void LoadClassTicketInfo() {
		_classTicketInfoList.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/shoptable__class_ticket_info");
		foreach (Aether.Csv.Record _rc in _tb.GetRecords()) {
			int classNo = 
			_rc.GetField ("class_no").Get<int>();
			// Enum.ToObject accepts any integer, so a class_no with no named CLASS_TYPE member
			// still becomes an enum value without an error.
			Define.CLASS_TYPE	classType = (Define.CLASS_TYPE)System.Enum.ToObject (typeof(Define.CLASS_TYPE), classNo);
			CLASS_TICKET_INFO _info = new CLASS_TICKET_INFO();
			_info.gem1_product_ID = _rc.GetField ("gem1_product_ID").Get<int>();
			_info.gem5_product_ID = _rc.GetField ("gem5_product_ID").Get<int>();
			_info.gold1_product_ID = _rc.GetField ("gold_product_ID").Get<int>();
			_info.gold5_product_ID = _rc.GetField ("gold5_product_ID").Get<int>();
			_info.piece1_product_ID = _rc.GetField ("piece_product_ID").Get<int>();
			_info.piece2_product_ID = _rc.GetField ("piece2_product_ID").Get<int>();
			_info.piece3_product_ID = _rc.GetField ("piece3_product_ID").Get<int>();
			_info.piece4_product_ID = _rc.GetField ("piece4_product_ID").Get<int>();
			_info.piece5_product_ID = _rc.GetField ("piece5_product_ID").Get<int>();
			_info.mileage_product_ID = _rc.GetField ("mileage_product_ID").Get<int>();
			_info.highest_package_class = _rc.GetField ("highest_package_class").Get<int>();
			string skillcardIDList = _rc.GetField ("Contain_SkillCard_ID_List").Get<string>();
			// ";"[0] is the character ';'. Every token must be an integer: "3;7" adds 3 and 7,
			// while an empty column or a trailing ';' leaves an empty token on which int.Parse
			// throws FormatException and the load stops.
			string[] tokens = skillcardIDList.Split (";"[0]);
			for (int i = 0; i < tokens.Length; i++) {
				_info.skillcard_id_List.Add (int.Parse(tokens[i]));
			}

			// A later row with the same class_no replaces the earlier one, so the last row for a
			// class wins.
			if (!_classTicketInfoList.ContainsKey (classType)) {
				_classTicketInfoList.Add (classType, _info);
			} else {
				_classTicketInfoList[classType] = _info;
			}
		}
	}

	//[READ_META] 스킬카드 뽑기 복권들을 얻기
	void LoadItemSkillcardTicket() {
		_itemSkillcardTicketMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/shoptable__Item_Skill_Card_Ticket");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			ITEM_SKILLCARD_TICKET _info = new ITEM_SKILLCARD_TICKET();
			// The map is keyed by iteminfo_ID, so each ticket is looked up by its item ID.
			_info.itemInfoID = _rc.GetField("iteminfo_ID").Get<int>();
			_info.grade = _rc.GetField("buy_grade").Get<int>();
			_info.probability_Grade = _rc.GetField("probability_grade").Get<int>();
			_info.useType = _rc.GetField("useType").Get<int>();

			_info.mail_DisplayResource = _rc.GetField("mail_DisplayResource").Get<string>();
			_info.mail_NameStringIndex = _rc.GetField("mail_NameStringIndex").Get<string>(); //아이템 제목에 어떤 사용자가 스킬을 획득했는지 인덱스 정보

			_info.nameStringIndex = _rc.GetField("NameStringIndex").Get<string>();
			_info.gachabox_displayResource = _rc.GetField("gachabox_display_resource").Get<string>();
			_itemSkillcardTicketMap.Add(_info.itemInfoID, _info);
		}
	}

	//[READ_META] skillcard__SkillCard_Div 읽기
	void LoadSkillCardDivInfo() {
		_skillcardDisassembleInfoList.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/skillcard__SkillCard_Div");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			int level = _rc.GetField ("SkillLevel").Get<int>();
			int dustPoint = _rc.GetField ("DustPoint").Get<int>();
			// Maps skill level to the dust point given for disassembling; if two rows share a
			// level the last wins, so rows for level 3 with 10 and then 15 leave 15.
			if (!_skillcardDisassembleInfoList.ContainsKey (level)) {
				_skillcardDisassembleInfoList.Add (level, dustPoint);
			} else {
				_skillcardDisassembleInfoList[level] = dustPoint;
			}
		}		
	}

	//[READ_META] Data/globaldata__globaldata 읽기
	void LoadGlobalData() {
		_globalDataList.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/globaldata__globaldata");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			GLOBAL_DATA_INFO _info = new GLOBAL_DATA_INFO();
			// Only the Value column is read, so a value is found purely by its row position in
			// _globalDataList.
			_info.value = _rc.GetField ("Value").Get<long>();
			_globalDataList.Add (_info);
		}
	}


	//[READ_META] Data/skillcard__Item_SkillCard 읽기
	void LoadItemSkillcard() {
		_itemSkillCardMap.Clear ();
		Aether.Csv.Table _tb = new Aether.Csv.Table("Data/skillcard__Item_SkillCard");
		foreach(Aether.Csv.Record _rc in _tb.GetRecords()) {
			ITEM_SKILLCARD _info = new ITEM_SKILLCARD();

			// Type is read first so disabled types are skipped before any other column is read;
			// such cards never enter _itemSkillCardMap and a lookup by their Equip ID finds
			// nothing.
			int itemType = _rc.GetField ("Type").Get<int> ();
			bool isdisableItem = DataManager.instance._gameToolManager.IsDisableItem (GAMETOOL_ITEM_TYPE.GIT_SKILLCARD, itemType);
			if (isdisableItem) {
				continue;
			}

			// The map key is the Equip column, not the item type.
			_info.id = _rc.GetField ("Equip").Get<int>();
			_info.type = itemType;
			_info.level = _rc.GetField ("Level").Get<int>();

			_info.isUnique = _rc.GetField ("IsUnique").Get<int>();
			_info.equip_flag = _rc.GetField ("EquipFlag").Get<int>();

			string script = _rc.GetField ("script").Get<string>();
			// The base script column is parsed for every row, while the event script and event
			// buff columns below are parsed only when non-empty.
			parseScriptString (script, ref _info.scriptList);

			string useRestriction = _rc.GetField ("Use_Restriction").Get<string>();
			// Format trace: "(1,3),(2)" split on parentheses and spaces gives "1,3", "," and "2";
			// the lone "," is skipped, "1,3" becomes type 1 with value 3, and "2" becomes type 2
			// with its value left unset. A space inside a pair, as in "(1, 3)", yields tokens "1,"
			// and "3", which read as two restrictions of types 1 and 3.
			if (useRestriction != string.Empty) {
				string[] separators = {"(", ")", " "};
				string[] tokens = useRestriction.Split (separators, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < tokens.Length; i++) {
					if (tokens [i] != ",") {
						string[] separators_in = {",", " "};
						string[] tokensIn = tokens [i].Split (separators_in, StringSplitOptions.RemoveEmptyEntries);
						SKILL_USE_RESTRICTION _sur = new SKILL_USE_RESTRICTION ();
						// The first inner part is the restriction type; Convert.ToInt32 throws
						// FormatException when it is not numeric.
						_sur.type = (SKILL_USE_RESTRICTIONS_TYPE)System.Convert.ToInt32 (tokensIn [0]);
						// A value is stored only when the pair has exactly two parts; otherwise
						// value keeps its default.
						if (tokensIn.Length == 2) {
							_sur.value = System.Convert.ToInt32 (tokensIn [1]);
						}
						_info.useRestrictionList.Add (_sur);
					}
				}
			}

			script = _rc.GetField ("event_script").Get<string>();
			if(!string.IsNullOrEmpty (script)) {
				parseScriptString (script, ref _info.eventScriptList);
			}

			script = _rc.GetField ("event_buff").Get<string>();
			if(!string.IsNullOrEmpty (script)) {
				parseScriptString (script, ref _info.eventBuffList);
			}

			string event_endTime = _rc.GetField ("event_end_time").Get<string>();
			// An empty column stores 0. Otherwise the TryParse result is not checked, and on a
			// parse failure endTime stays default(DateTime), i.e. DateTime.MinValue, before
			// conversion.
			if(!string.IsNullOrEmpty (event_endTime)) {
				DateTime endTime;
				DateTime.TryParse (event_endTime, out endTime);
				_info.eventEndTime = endTime.ToUTCTime();
			} else {
				_info.eventEndTime = 0;
			}

			_info.eventStrID = _rc.GetField ("event_string").Get<string>();
			_info.eventSticker = _rc.GetField ("event_sticker").Get<string>();

			_info.nameStrID = _rc.GetField ("name").Get<string>();
			_info.descStrID = _rc.GetField ("desc").Get<string>();

			_info.spriteName = _rc.GetField ("FileName").Get<string>();

			_info.customFrame = _rc.GetField ("custom_frame").Get<string>();

			_info.mail_NameStringIndex = _rc.GetField("mail_NameStringIndex").Get<string>(); //아이템 제목에 어떤 사용자가 스킬을 획득했는지 인덱스 정보
			_info.display_grade = _rc.GetField("display_grade").Get<int>();
			_info.mail_DisplayResource = _rc.GetField("mail_DisplayResource").Get<string>();
			_info.gachabox_displayResource = _rc.GetField("gachabox_display_resource").Get<string>();

			_itemSkillCardMap.Add(_info.id, _info);
		}
	}

	/// <summary>
	/// Turns a string of calls such as "Move(1,2)Buff(3)" into SKILL_SCRIPT entries appended to the
	/// given list, which must already exist and is added to, not replaced. Trace: the first ')' is
	/// at 8, giving name "Move" with args "1" and "2"; the rest "Buff(3)" gives "Buff" with arg
	/// "3"; the remainder is then empty and the loop ends.
	/// </summary>
	void parseScriptString(string strScript, ref List<SKILL_SCRIPT> resScriptList) {
		string[] separators = { ",", "(", ")", " "};

		while( strScript.Length != 0 ) {
			// Each pass cuts the text up to and including the first ')'; text after the last ')'
			// is not read.
			int index = strScript.IndexOf (")");
			if(index == -1) {
				break;
			}
			string script = strScript.Substring (0, index+1);

			// Commas between calls are separators too, so in "A(1),B(2)" the second chunk ",B(2)"
			// still yields name "B" with arg "2".
			string[] tokens = script.Split (separators, StringSplitOptions.RemoveEmptyEntries);

			SKILL_SCRIPT _ss = new SKILL_SCRIPT();
			// The first token is the name and the rest are arguments in order; "Stop()" gives name
			// "Stop" and an empty args array.
			_ss.name = tokens [0];
			_ss.args = new string[tokens.Length-1];
			for (int i = 0; i < tokens.Length-1; i++) {
				_ss.args [i] = tokens [i+1];
			}
			resScriptList.Add (_ss);

			if(strScript.Length == index) {
				break;
			}
			// Drops the consumed call; the loop ends when nothing is left or no ')' remains.
			strScript = strScript.Substring (index+1);
		}
	}

}


/// <summary>
/// Character item data; the constructor sets most strings to empty, but smallportraitName,
/// touchSoundName, diceSetExplainInex, buildingName and codeName stay null, and the numeric fields
/// start at 0.
/// </summary>
public class ITEM_CHARACTER
{
	public int itemInfoID;   // meta 에서 사용안됨.
	public int itemInfoID_SetDice;  // meta 에서 사용안됨.

	public int equip_flag; //장착 플래그 SERVER 소지용
	public int enchant_flag; //강화 플래그
	public string nameIndex;
	public string explainIndex;
	public string lobby3DPrefabPath;
	public string ingame3DPrefabPath;
	public string largeportraitName; // 포트레잇 이미지 이름 (3가지 중 큰 이미지)
	public string prefabName;
	public string portraitName; // 포트레잇 이미지 이름 (중간 크기 이미지)
	public string smallportraitName; // 포트레잇 이미지 이름 (3가지 중 작은 이미지)
	public double character_Rotate;
	public double scale_Shadow;
	public double scale_Lobby;
	public double scale_CharacterInfo; //캐릭터 정보창에서 보여지는 캐릭터 크기
	public double scale_Collection; //수집도창에서 보여지는 캐릭터 크기
	public double scale_Entry; //엔트리 씬에서 보여지는 캐릭터 크기
	public double scale_InGame; //인게임에서 보여지는 캐릭터 크기
	public double scale_UserCharacter; //유저 캐릭터 창에서 보여지는 캐릭터 크기
	public double scale_GuiildWaiting;	//길드/대기실창에서 보여지는 캐릭터 크기
	public double scale_GachaResult;

	public int setAbilityType;
	public int setAbilityValue;
	public string touchSoundName;
	public string diceSetExplainInex; // Sprite
	public string buildingName;
	public string codeName;
	public string mailIconPath;
	public ITEM_CHARACTER()
	{
		itemInfoID = 0;
		itemInfoID_SetDice = 0;
		nameIndex = string.Empty;
		explainIndex = string.Empty;
		lobby3DPrefabPath = string.Empty;
		ingame3DPrefabPath = string.Empty;
		largeportraitName = string.Empty;
		prefabName = string.Empty;
		portraitName = string.Empty;
		setAbilityType = 0;
		setAbilityValue = 0;
		mailIconPath = string.Empty;
	}
}


/// <summary>
/// Character ticket data with every field given an explicit zero or empty default.
/// </summary>
public class ITEM_CHARACTER_TICKET
{
	public int itemInfoID;
	public int grade;
	public int probability_Grade;
	public int probability_char;
	public int useType;
	public string mail_DisplayResource;
	public string mail_NameStringIndex;
	public string nameStringIndex;

	public ITEM_CHARACTER_TICKET()
	{
		itemInfoID = 0;
		grade = 0;
		probability_Grade = 0;
		probability_char = 0;
		useType = 0;
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
		nameStringIndex = string.Empty;
	}
}

/// <summary>
/// Has no constructor, so its fields start at 0 and null until a loader sets them.
/// </summary>
public class SKILLCARD_MIX_PRO_INFO {
	public int sumMixPoint; //합산 포인트 << 이 포인트에 따라 조합결과가 달라진다.
	public int skill_grade_ProbID;
	public string toolTipStringIndex;
}

/// <summary>
/// sellType, sellValue, nameIndex, descIndex and displayResource are not set here and start at 0 or
/// null.
/// </summary>
public class ITEM_INSTANCE
{
	public int itemInfoID;
	public int type;
	public int sellType;
	public long sellValue;
	public string nameIndex;
	public string descIndex;
	public string displayResource;
	public string mail_DisplayResource;
	public string mail_NameStringIndex;
	public string nameStringIndex;
	public ITEM_INSTANCE()
	{
		itemInfoID = 0;
		type = 0;
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
		nameStringIndex = string.Empty;
	}
}

public class ITEM_SKILLCARD_MIX {
	public int itemInfoID;
	public int grade;
	public int special;
	public string mail_DisplayResource;
	public string mail_NameStringIndex;

	public ITEM_SKILLCARD_MIX()
	{
		itemInfoID = 0;
		grade = 0;
		special = 0;
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
	}

}

/// <summary>
/// rewardItemInfo is created in the constructor, so a new day pass always has a reward object to
/// fill.
/// </summary>
public class ITEM_DAYPASS {
	public int itemInfoID;
	public int day;
	public REWARD_ITEM_INFO	rewardItemInfo;

	public ITEM_DAYPASS() {
		itemInfoID = 0;
		day = 0;
		rewardItemInfo = new REWARD_ITEM_INFO ();
	}
}

/// <summary>
/// All six reward slots are filled with fresh objects, so any slot can be written without a null
/// check; unused slots keep REWARD_ITEM_INFO defaults.
/// </summary>
public class ITEM_PACKAGE
{
	public int itemInfoID;
	public REWARD_ITEM_INFO[]	rewardItemInfo;		//최대 6개
	public ITEM_PACKAGE()
	{
		itemInfoID = 0;
		rewardItemInfo = new REWARD_ITEM_INFO[6];
		for(int i=0;i<6;++i) {
			rewardItemInfo [i] = new REWARD_ITEM_INFO ();
		}
	}
}

/// <summary>
/// itemInfoID is not set and starts at 0.
/// </summary>
public class ITEM_CHANGE_NICKNAME
{
	public int itemInfoID;
	public string mail_DisplayResource;
	public string mail_NameStringIndex;

	public ITEM_CHANGE_NICKNAME()
	{
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
	}
}

/// <summary>
/// nameIndex, descIndex and displayResource are left null by the constructor.
/// </summary>
public class ITEM_CHANNEL_TICKET {
	public int itemInfoID;
	public long joyValue;
	public string nameIndex;
	public string descIndex;
	public string displayResource;
	public string mail_DisplayResource;		//MeatContentInfo 정보중에서 변경이 필요한 정보 변경하기
	public string mail_NameStringIndex;		//MeatListInfo 정보중에서 변경이 필요한 정보 변경하기
	public string nameStringIndex;

	public ITEM_CHANNEL_TICKET()
	{
		itemInfoID = 0;
		joyValue = 0;
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
		nameStringIndex = string.Empty;
	}
}

public class ITEM_RANDOM_BOX
{
	public int itemInfoID;
	public int[] prob_index;
	public string nameIndex;
	public string descIndex;
	public string displayResource;
	public string mail_DisplayResource;
	public string mail_NameStringIndex;
	public string nameStringIndex;

	public ITEM_RANDOM_BOX()
	{
		itemInfoID = 0;
		// Three probability indexes, each starting at 0.
		prob_index = new int[3];
		mail_DisplayResource = string.Empty;
		mail_NameStringIndex = string.Empty;
		nameStringIndex = string.Empty;
	}
}

public class ITEM_TREASURE_BOX
{
	public int itemInfo_ID;			//아이템 나갈 ID
	public Define.TREASURE_BOX_TYPE buy_Type;			//선물보내기 대상 상자 타입
	public int prob_Index;			//확률 Index
	public int vip_Grade;
	public ITEM_TREASURE_BOX()
	{
		itemInfo_ID = 0;
		// A new box starts with buy type READY and zero IDs and grade.
		buy_Type = Define.TREASURE_BOX_TYPE.READY;
		prob_Index = 0;
		vip_Grade = 0;
	}
}

/// <summary>
/// No constructor; all four fields start at 0.
/// </summary>
public class GUILD_CREATE_INFO {
	public int limituserlevel; //사용안되고 있음.
	public int usercountMax; //사용안되고 있음.
	public int itemType;
	public long iteminfo_value;
}

public class GUILD_STAMP_INFO {
	public int memberCount;
	public REWARD_ITEM_INFO	rewardItemInfo;

	public GUILD_STAMP_INFO() {
		memberCount = 0;
		rewardItemInfo = new REWARD_ITEM_INFO ();
	}
}

public class RANK_REWARD_GUILD_INFO
{
	public int id;
	public int rank_min;
	public int rank_max;
	public int rank_fix;
	public REWARD_ITEM_INFO[]	rewardItemInfo;		//최대 2개
	public REWARD_ITEM_INFO	rewardItemInfoMvp;		//mvp 보상
	public string rankStringIndex;
	public string displayResource;
	public int grade;

	public RANK_REWARD_GUILD_INFO()
	{
		// -1 marks id and the rank bounds as unset, which keeps them apart from a real value of 0.
		id = -1;
		rank_min = -1;
		rank_max = -1;
		rank_fix = -1;
		// Two regular reward slots plus the MVP reward are allocated, none left null.
		rewardItemInfo = new REWARD_ITEM_INFO[2];
		rewardItemInfoMvp = new REWARD_ITEM_INFO ();
		for(int i=0;i<2;++i) {
			rewardItemInfo [i] = new REWARD_ITEM_INFO ();
		}
		rankStringIndex = string.Empty;
		displayResource = string.Empty;
		grade = 0;
	}
}



public class IAP_INFO
{
	public int productID;
	public int saleType;
	public Define.RIBBON_TYPE ribbonType;
	public int canPresent;
	public int limitLevel;			//상품 구매 최소레벨
	public int vip_exp;					//VIP 경험치

	public REWARD_ITEM_INFO rewardItemInfo;
	public REWARD_ITEM_INFO bonusItemInfo;
	public int goldenegg_value;	//카지노에 직접 입금되는 금액

	public int displayOrder;

	public int displayPrice;

	// Google PlayStore와 AppStore(apple)의 동서양 productID 가 다름
	public string productID_Google_East;
	public string productID_Apple_East;
	public string productID_Google_West;
	public string productID_Apple_West;
	//[release_002]
	public string productID_Apple_China;

	public string nameIndex;
	public string itemDescIndex;
	public string displayResource;
	//release_002
	//vip 보상
	public REWARD_ITEM_INFO[]	bonusVipItemInfo;		//최대 9개. VIP 3,...,11 대응

	public IAP_INFO()
	{
		productID = 0;
		saleType = 0;
		canPresent = 0;
		limitLevel = 0;
		vip_exp = 0;

		rewardItemInfo = new REWARD_ITEM_INFO ();
		bonusItemInfo = new REWARD_ITEM_INFO ();

		goldenegg_value = 0;
		displayOrder = 0;
		displayPrice = 0;
		productID_Google_East = string.Empty;
		productID_Apple_East = string.Empty;
		productID_Google_West = string.Empty;
		productID_Apple_West = string.Empty;
		productID_Apple_China = string.Empty;

		nameIndex = string.Empty;
		itemDescIndex = string.Empty;
		displayResource = string.Empty;

		// Nine VIP bonus slots are preallocated with empty rewards.
		bonusVipItemInfo = new REWARD_ITEM_INFO[9];
		for(int i=0;i<9;++i) {
			bonusVipItemInfo [i] = new REWARD_ITEM_INFO ();
		}
	}

	/// <summary>
	/// Returns the Google East product ID only; the other store-specific IDs are not consulted
	/// here.
	/// </summary>
	public string GetProductID() {
		return productID_Google_East;
	}
}


public class SHOP_CATEGORY
{
	public int ID;
	public string sceneName;
	public bool isHide;

	public SHOP_CATEGORY()
	{
		ID = 0;
		sceneName = string.Empty;
		isHide = false;
	}
};


public class PRICE_TIER {
	public int money;
	public string priceDollar;
	public string priceWon;
	public string priceYen;
	public string priceNTD;
	public string priceYuan;
	//release_002 사용 하지 않지만 meta에 존재함

	public PRICE_TIER() {
		money=0;
		priceDollar=string.Empty;
		priceWon = string.Empty;
		priceYen =string.Empty;
		priceNTD = string.Empty;
		priceYuan = string.Empty;
	}
}


/// <summary>
/// No constructor; active, IDs and price start at 0.
/// </summary>
public class CHARACTER_MIX_INFO
{
	public int active;
	public int char_probID;
	public int price_itemType;
	public long price_itemValue;
}

public class CHARACTER_ENCHANT_INFO
{
	public int limitLevel; //강화 최대 레벨

	public CHARACTER_ENCHANT_INFO()
	{
		limitLevel = 0;
	}
}


public class CHARACTER_GRADE_PRICE
{
	public int enchant_itemType;
	public long enchant_priceValue;

	public int resell_itemType;
	public long resell_priceValue;

	public CHARACTER_GRADE_PRICE()
	{
		enchant_itemType = 0;
		enchant_priceValue = 0;

		resell_itemType = 0;
		resell_priceValue = 0;
	}
}

public class CHARACTER_ABILITY
{
	public int		abilityType;		//20160622 박스형 , 지형 적중, 지형 심사
	/// <summary>
	/// The array length comes from the CE_MAX enum value, and the constructor sets each entry to 0.
	/// </summary>
	public int[]	abilityValue= new int[(int)Define.CHARACTER_ENCHANT_GRADE.CE_MAX];	//총 40개

	public CHARACTER_ABILITY() {
		abilityType = 0;
		for(int i=0; i<(int)Define.CHARACTER_ENCHANT_GRADE.CE_MAX; ++i) {
			abilityValue [i] = 0;
		}
	}

};

public class CHARACTER_ABILITY_INFO
{
	public CHARACTER_ABILITY[]	ability;

	public CHARACTER_ABILITY_INFO() {
		// Seven ability slots are created but left null; each must be assigned before its fields
		// are read.
		ability = new CHARACTER_ABILITY[7];
	}
}

public class CHARACTER_GRADE_ABILITY
{
	public CHARACTER_ABILITY_INFO[]		abilityInfo;		//최대 8개

	public CHARACTER_GRADE_ABILITY() {
		// Eight slots, all null until filled.
		abilityInfo = new CHARACTER_ABILITY_INFO[8];
	}
};

public class SKILL_INFO
{
	public int type;
	public int[] value;
	public int usableCount;
	public string name;
	public string desc;
	public string levelName;

	public SKILL_INFO()
	{
		type = 0;
		// Four values, each starting at 0.
		value = new int[4];
		for (int i = 0; i < 4; i++) {
			value [i] = 0;
		}
		usableCount = 0;
		name = string.Empty;
		desc = string.Empty;
		levelName = string.Empty;
	}
}

public class CHARACTER_SKILL_INFO
{
	public SKILL_INFO[]	skillInfos;		//최대 8개

	public CHARACTER_SKILL_INFO()
	{
		// Eight skill slots, all null until filled.
		skillInfos = new SKILL_INFO[8];
	}
}

public class DICE_DUST_PROBABILITY_INFO
{
	/// <summary>
	/// Pairs an item ID with a rate; no constructor, so both start at 0.
	/// </summary>
	public int itemInfoID;
	public int rate;
}

public class DICE_DUST_VALUE_PROBABILITY_INFO {
	/// <summary>
	/// Pairs a value with a rate; both start at 0.
	/// </summary>
	public int value;
	public int rate;
}

public class CREATE_SCENE_CHRACTER_INFO
{
	public int itemInfoID_Char;
	public int itemInfoID_Dice;
	/// <summary>
	/// Fixed sizes: nine skill IDs and three instance items, where itemInfoID_Intance and
	/// itemInfoID_Intance_Value are parallel by index.
	/// </summary>
	public int[] itemInfoID_skill = new int[9];
	public int[] itemInfoID_Intance = new int[3];
	public long[] itemInfoID_Intance_Value = new long[3];

	public CREATE_SCENE_CHRACTER_INFO() {
		itemInfoID_Char = 0;
		itemInfoID_Dice = 0;
		for (int i = 0; i < 9; ++i) {
			itemInfoID_skill [i] = 0;
		}
		for (int i = 0; i < 3; ++i) {
			itemInfoID_Intance [i] = 0;
		}
		for (int i = 0; i < 3; ++i) {
			itemInfoID_Intance_Value [i] = 0;
		}
	}
}

public class CONTINUOUS_LOSE_REWARD
{
	public int		rewardLoseCount;
	public REWARD_ITEM_INFO[]	rewardInfo;		//최대 3개
	public CONTINUOUS_LOSE_REWARD() {
		rewardLoseCount = 0;

		// Three reward slots, each with a fresh REWARD_ITEM_INFO.
		rewardInfo = new REWARD_ITEM_INFO[3];
		for(int i=0;i<3;++i) {
			rewardInfo [i] = new REWARD_ITEM_INFO ();
		}
	}
};

public class USER_LEVEL_INFO
{
	public long	limitExp;
	public REWARD_ITEM_INFO[]	rewardInfo;		//최대 2개

	public USER_LEVEL_INFO() {
		limitExp = 0;

		// Two reward slots, each allocated so none is null.
		rewardInfo = new REWARD_ITEM_INFO[2];
		for(int i=0;i<2;++i) {
			rewardInfo [i] = new REWARD_ITEM_INFO ();
		}
	}
}


public class BUY_TICKET_INFO
{
	public int		itemType;		//티켓 소모 아이템 타입 보통 다이아몬드로 주문
	public long		buy_limit_time;		//티켓 구입할 수 있는(카운트 할 수 있는 시간MS => 나머지는 연장권 산다==>10분) CASH_DAILY_BUY_LIMIT_MINUTE
	/// <summary>
	/// Three product IDs, all starting at 0.
	/// </summary>
	public int[]	productID_continue = new int[3];		//티켓 구입시간 연장 비용으로 상품 ID

	public BUY_TICKET_INFO() {
		itemType = 0;
		buy_limit_time = 0;
		for(int i=0;i<3;++i) {
			productID_continue [i] = 0;
		}
	}
};

public class FREE_CHARGE_INFO
{
	public int	maxVipFreeChargeCount;		//vip로 인해 충전받을 수 있는 곳/게이지 충전받을 수 있는 수
	public long	limitChargeTime;		//시급 무료 충전
	public int	limitItemType;		//Joy 가 얼마 이상 is not full
	public long	limitItemValue;
	public int	chargeItemType;		//충전되는 것 다이아몬드 / 충전기
	public long	chargeItemValue; //옛날 goldPerLowerOneMillion; 15시, 18시, 21시 무료 충전 보상 subvalue1
	public long	chargeItemvalueWhenWatchAd; //15시, 18시, 21시 무료 충전 보상 subvalue2와 특정 유저 free_charge 보상

	/// <summary>
	/// Every count, time, type and value starts at 0.
	/// </summary>
	public FREE_CHARGE_INFO() {
		maxVipFreeChargeCount = 0;
		limitChargeTime = 0;
		limitItemType = 0;
		limitItemValue = 0;
		chargeItemType = 0;
		chargeItemValue = 0;
		chargeItemvalueWhenWatchAd = 0;
	}
};

public class DAILY_REWARD_INFO
{
	public long limitChargeTime;
	public REWARD_ITEM_INFO rewardItemInfo;
	public long vipexp;
	public DAILY_REWARD_INFO() {
		limitChargeTime = 0;
		// The reward object is allocated up front, with time and VIP experience at 0.
		rewardItemInfo = new REWARD_ITEM_INFO ();
		vipexp = 0;
	}
}
