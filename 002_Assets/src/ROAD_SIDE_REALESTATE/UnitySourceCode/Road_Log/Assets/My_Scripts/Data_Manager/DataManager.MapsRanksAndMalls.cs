/*
 * Reads the game's fixed data tables into DataManager's maps and lists, with one private loader
 * per table, and offers lookups into the mileage mall. Each loader empties its target collection,
 * builds a Table from a path under "Data/", walks GetRecords() in order and copies named fields
 * into a new info object, so running a loader again rebuilds its data instead of adding to it.
 * Some loaders read several tables: the month stamps read twelve, the drop-item settings read one
 * probability table per distinct id, and the mileage mall builds its table name from an index. The
 * Joy mall loader asks DataManager.instance._gameToolManager which products are disabled, so that
 * manager must be ready before it runs. A few values are derived rather than copied, namely the
 * accrued-joy upper score bounds and the per-map toll increase entries.
 */
using UnityEngine;
using System.Collections.Generic;
 
using System;
using System.Linq;
using System.Xml.Serialization;
using LitJson;
using Aether.Csv;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 異なるシーン間で引き継ぐべきデータを管理するクラス
/// </summary>
public partial class DataManager : MonoBehaviour {
    
    /// <summary>
    /// マップ基本情報を読み込む
    /// </summary>
    private void LoadMapLogicInfo() {
        // Clearing first lets this loader run again without keeping old map rows; the toll
        // increase slots are also replaced below, so their old entries are dropped too.
        _mapLogicInfoMap.Clear();
        Table table = new Table("Data/map_info__map_logic_info");        
        // Slots 0 to 3 of _tollIncreaseClassValue each get a new empty dictionary before any row
        // is read.
        for( int index = 0; index < 4; index++ ){
            _tollIncreaseClassValue[ index ] = new Dictionary<int, TOLL_INCREASE_CLASS_VALUE>();
        }
        // Pairs each map row with a toll increase slot by row position: the first row read fills
        // slot 1, the second fills slot 2, and so on, following table order rather than Map_Id.
        int classValueIndex = 1;
        foreach (var r in table.GetRecords()) {
            MAP_LOGIC_INFO mapLogic = new MAP_LOGIC_INFO();
            // Each column is looked up by its exact name through GetField, so a column renamed in
            // the table has to be renamed in the matching string here.
            mapLogic.mapID = r.GetField("Map_Id").Get<int>();
            mapLogic.limitLevel = r.GetField("limit_level").Get<int>();
            mapLogic.maxPrisonStay = r.GetField("max_prison_stay").Get<int>();
            mapLogic.prisonBreakCharge = r.GetField("prison_break_charge").Get<long>();
            mapLogic.battleTotalCycle = r.GetField("battle_total_cycle").Get<int>();
            mapLogic.playerTurnLimiTime = r.GetField("player_turn_limit_time").Get<int>();
            mapLogic.loanAmount = r.GetField("loan_amount").Get<long>();
            mapLogic.baseBuyoutCount = r.GetField("base_buyout_count").Get<int>();
            mapLogic.maxBuyoutCount = r.GetField("max_buyout_count").Get<int>();
            mapLogic.doubleDiceLimitCount = r.GetField("doueble_dice_limit_count").Get<int>();
            mapLogic.luckBadPopupTime = r.GetField("luck_bad_popup_time").Get<int>();
            mapLogic.miniBattleMaxStep = r.GetField("mini_game_max_step").Get<int>();
            mapLogic.miniBattleSuccessValue = r.GetField("mini_game_success_value").Get<double>();
            mapLogic.miniBattleFailValue = r.GetField("mini_game_fail_value").Get<double>();
            mapLogic.miniBattlePopupTime = r.GetField("mini_game_popup_time").Get<int>();
            // Columns gold_cow_reward1 to gold_cow_reward4 fill goldCowReward[0] to [3]; the
            // column names count from one while the array counts from zero.
            for (int i = 0; i < 4; i++) {
                mapLogic.goldCowReward[i] = r.GetField(string.Format("gold_cow_reward{0}", (i+1))).Get<double>();
            }            
            mapLogic.lottoReward = r.GetField("lotto_reward").Get<int>();
            mapLogic.taxMoneyValue = r.GetField("tax_money_value").Get<double>();
            mapLogic.normalPopupTime = r.GetField("normal_popup_time").Get<int>();
            // Columns timeover_balloon_time1 and timeover_balloon_time2 go into
            // timeOverBalloonTime[0] and [1].
            for( int i = 0; i < 2; i++ ){
                mapLogic.timeOverBalloonTime[ i ] = r.GetField(string.Format("timeover_balloon_time{0}", ( i + 1 ) )).Get<int>();
            }
            mapLogic.useGhostCity = r.GetField("use_ghost_city").Get<int>();
            // Columns ghost_city_rate1 to ghost_city_rate4 fill ghostCityRate[0] to [3] in the
            // same one-based to zero-based way.
            for (int i = 0; i < 4; i++) {
                mapLogic.ghostCityRate[i] = r.GetField(string.Format("ghost_city_rate{0}", (i+1))).Get<int>();
            }
            mapLogic.useSkillRandomDraw = r.GetField("use_skill_random_draw").Get<int>();
            mapLogic.useDropItem = r.GetField("use_drop_item").Get<int>();
            mapLogic.mapAbilityID = r.GetField("map_abillity_id").Get<int>();
            mapLogic.bgmChangeTurn = r.GetField("bgm_change_turn").Get<int>();
            mapLogic.skillCardHudType = r.GetField("skillcard_hud_type").Get<int>();
            mapLogic.firstSkillCardGiveTurn = r.GetField("first_skillcard_give_turn").Get<int>();
            mapLogic.skillCardGiveInterval = r.GetField("skillcard_give_interval").Get<int>();
            
            // These three toll increase settings are not stored on mapLogic; they go only into the
            // slot chosen by classValueIndex.
            int starTurn    = r.GetField("toll_increase_start_turn").Get<int>();
            int startValue  = r.GetField("toll_increase_start_value").Get<int>();
            int addValue    = r.GetField("toll_increase_add_value").Get<int>();
            // Adds eight separate objects under keys 0 to 7, all holding the same start turn,
            // start value and add value, so every key in a map's slot reads the same; the keys are
            // distinct within the new dictionary, so Add never meets a duplicate here.
            for( int i = 0; i < 8; i++ ){
                TOLL_INCREASE_CLASS_VALUE classValue = new TOLL_INCREASE_CLASS_VALUE();
                classValue.index = classValueIndex;
                classValue.tollIncreaseStartTurn  = starTurn;    
                classValue.tollIncreaseStartValue = startValue;     
                classValue.tollIncreaseAddValue   = addValue; 
                _tollIncreaseClassValue[ classValueIndex ].Add(i, classValue);
            }

            // The map entry is keyed by the Map_Id column while the toll slot is chosen by row
            // position, so the two are linked only through the order of the rows.
            _mapLogicInfoMap.Add(mapLogic.mapID, mapLogic);
            // Advancing after the Add sends the next row to the next slot.
            classValueIndex++;
        }
    }
    /// <summary>
    /// マップスキルカード獲得情報を読み込む
    /// </summary>
    private void LoadEventGetSkillCardInfo() {
        // Each rand_skill_draw row becomes one entry keyed by Skill_ID, holding its Draw_Rate as
        // prob and the name of its card frame resource.
        _eventGetSkillCardInfoMap.Clear();
        Table table = new Table("Data/map_info__rand_skill_draw");
        foreach (var r in table.GetRecords()) {
            EVENT_GET_SKILL_CARD_INFO info= new EVENT_GET_SKILL_CARD_INFO();
            info.skillID = r.GetField("Skill_ID").Get<int>();
            info.prob = r.GetField("Draw_Rate").Get<int>();
            info.cardFrameResource = r.GetField("Skill_Card_Frame").Get<string>();

            _eventGetSkillCardInfoMap.Add(info.skillID, info);
        }
    }
    
    //マップアイテムドロップ設定
    private void LoadEventDropItemSettingInfo() {
        // Clearing the probability cache forces every probability table named by the settings to
        // be read again, because LoadEventDropItemProbInfoMap skips ids that are already present.
        _eventDropItemProbInfoListMap.Clear();
        Table table = new Table("Data/map_info__dropitem_event_setting");
        
        // One settings object is created before the loop and overwritten by every row; in each
        // pass only its dropProbID is passed on, to choose which probability table to load.
        EVENT_DROP_ITEM_SETTING_INFO info = new EVENT_DROP_ITEM_SETTING_INFO();
        foreach (var r in table.GetRecords()) {
            info.remainTurn         = r.GetField("remain_turn_event").Get<int>();
            info.dropProbInRookie   = r.GetField("open_dropitem_rookie").Get<int>();
            info.dropProbInPro      = r.GetField("open_dropitem_pro").Get<int>();
            info.dropProbInMaster   = r.GetField("open_dropitem_master").Get<int>();
            info.dropProbInGrand    = r.GetField("open_dropitem_grand").Get<int>();
            info.dropProbID         = r.GetField("dropitem_probabillity_value").Get<int>();
            info.dropNumMin         = r.GetField("dropitem_number_min").Get<int>();
            info.dropNumMax         = r.GetField("dropitem_number_max").Get<int>();
            LoadEventDropItemProbInfoMap(info.dropProbID);                 //セットアップのアイテム確率の設定を取得
        }
    }
    /// <summary>
    /// Loads the drop probability list for one id into _eventDropItemProbInfoListMap from the table
    /// whose name ends in that id, so id 3 reads "Data/map_info__dropitem_event_prob_3". The early
    /// return on an id already cached means several settings rows sharing one id cause a single
    /// table read.
    /// </summary>
    private void LoadEventDropItemProbInfoMap(int probID) {
        if (_eventDropItemProbInfoListMap.ContainsKey(probID)) {
            return;
        }
        //アイテム出現確率設定
        Table table = new Table(string.Format("Data/map_info__dropitem_event_prob_{0}", probID));
        // The list keeps rows in table order, and the whole list is stored under the id.
        List<EVENT_DROP_ITEM_PROB_INFO> dropItemProbInfoList = new List<EVENT_DROP_ITEM_PROB_INFO>();
        
        foreach( var r in table.GetRecords() ){
            EVENT_DROP_ITEM_PROB_INFO info = new EVENT_DROP_ITEM_PROB_INFO();
            info.dropItemID = r.GetField("ID").Get<int>();
            info.itemType = r.GetField("itemtype").Get<int>();
            info.iteminfoID = r.GetField("iteminfoID").Get<int>();
            info.nameIndex = r.GetField("mail_NickNameStringIndex").Get<string>();
            info.messageIndex  = r.GetField("mail_MessageStringIndex").Get<string>();
            // Each row holds a value and grade pair for six tiers, rookie, advanced, pro, master,
            // grand and universe, read from columns with the matching prefix.
            info.dropItemInfoInRookie.itemValue = r.GetField("rookie_value").Get<long>();
            info.dropItemInfoInRookie.grade = r.GetField("rookie_grade_effect").Get<int>();
            info.dropItemInfoInAdvanced.itemValue = r.GetField("advanced_value").Get<long>();
            info.dropItemInfoInAdvanced.grade = r.GetField("advanced_grade_effect").Get<int>();
            info.dropItemInfoInPro.itemValue = r.GetField("pro_value").Get<long>();
            info.dropItemInfoInPro.grade = r.GetField("pro_grade_effect").Get<int>();
            info.dropItemInfoInMaster.itemValue = r.GetField("master_value").Get<long>();
            info.dropItemInfoInMaster.grade = r.GetField("master_grade_effect").Get<int>();
            info.dropItemInfoInGrand.itemValue = r.GetField("grand_value").Get<long>();
            info.dropItemInfoInGrand.grade = r.GetField("grand_grade_effect").Get<int>();
            info.dropItemInfoInUnivers.itemValue = r.GetField("universe_value").Get<long>();
            info.dropItemInfoInUnivers.grade = r.GetField("universe_grade_effect").Get<int>();

            dropItemProbInfoList.Add(info);
        }
        // The id is stored only after all rows are read, so the ContainsKey check above finds only
        // tables that were read to the end.
        _eventDropItemProbInfoListMap.Add(probID, dropItemProbInfoList);
    }
    
    /// <summary>
    /// 通行料情報を読み込む
    /// </summary>
    private void LoadBlockTollInfo() {
        _blockTollInfoMap.Clear();
        Table table = new Table("Data/block_tolls__block_tolls");
        foreach (var r in table.GetRecords()) {
            BLOCK_TOLL_INFO info= new BLOCK_TOLL_INFO();
            info.id = r.GetField("ID").Get<int>();
            // The format "{0:00}" pads the number to two digits, so i+1 = 1 gives "grade_01" and 6
            // gives "grade_06", filling tolls[0] to tolls[5].
            for (int i = 0; i < 6; i++) {
                info.tolls[i] = r.GetField(string.Format("grade_{0:00}", i + 1)).Get<long>();
            }
            _blockTollInfoMap.Add(info.id, info);
        }
    }

    /// <summary>
    /// ランキングの開始端距離の時間を読み込む
    /// </summary>
    private void LoadRankInfo() {
        // Reset to null so an empty table leaves no rank info; with several rows each replaces the
        // previous one, so only the last row read is kept.
        _rankInfo = null;
        Table table = new Table("Data/rank__rankinfo");
        foreach (var r in table.GetRecords()) {
            RANK_INFO info= new RANK_INFO();
            info.week = r.GetField("week").Get<int>();
            info.hour = r.GetField("hour").Get<int>();
            info.weekCycle = r.GetField("weekCycle").Get<int>();
            _rankInfo = info;
        }
    }
    /// <summary>
    /// ランキング用返礼品リストを読み込む
    /// </summary>
    private void LoadRankRewardInfo() {
        // Each row describes one reward band by a rank range and a score range, with two reward
        // item slots filled from columns ending in 1 and 2, and is keyed by its No column.
        _rankRewardInfoMap.Clear();
        Table table = new Table("Data/rank__rankreward");
        foreach (var r in table.GetRecords()) {
            RANK_REWARD_INFO info = new RANK_REWARD_INFO();
            info.rank_id = r.GetField("No").Get<int>();
            info.rank_min = r.GetField("Rank_min").Get<int>();
            info.rank_max = r.GetField("Rank_max").Get<int>();
            info.score_min = r.GetField("Score_min").Get<Int64>();
            info.score_max = r.GetField("Score_max").Get<Int64>();
            info.view_effect = r.GetField("view_effect").Get<int>();
            
            info.rewardItemInfo[0].reward_ItemType = r.GetField("reward_itemType1").Get<int>();
            info.rewardItemInfo[0].reward_iteminfoID = r.GetField("reward_iteminfo1").Get<int>();
            info.rewardItemInfo[0].reward_iteminfo_value = r.GetField("reward_iteminfo_value1").Get<long>();
            info.rewardItemInfo[0].nameIndex    = r.GetField("bonus_NameStringIndex1").Get<string>();
            info.rewardItemInfo[0].messageIndex = r.GetField("bonus_MessageStringIndex1").Get<string>();

            info.rewardItemInfo[1].reward_ItemType = r.GetField("reward_itemType2").Get<int>();
            info.rewardItemInfo[1].reward_iteminfoID = r.GetField("reward_iteminfo2").Get<int>();
            info.rewardItemInfo[1].reward_iteminfo_value = r.GetField("reward_iteminfo_value2").Get<long>();
            info.rewardItemInfo[1].nameIndex    = r.GetField("bonus_NameStringIndex2").Get<string>();
            info.rewardItemInfo[1].messageIndex = r.GetField("bonus_MessageStringIndex2").Get<string>();
            
            info.rankStringIndex = r.GetField("RankStringIndex").Get<string>();
            info.displayResource = r.GetField("DisplayResource").Get<string>();
            info.grade = r.GetField("grade").Get<int>();
            _rankRewardInfoMap.Add(info.rank_id, info);
        }
    }

    /// <summary>
    /// ランキング用返礼品リストを読み込む  
    /// 資産
    /// </summary>
    private void LoadRankRewardCapitalInfo() {
        // Reads the same columns in the same layout as LoadRankRewardInfo, but from the asset
        // ranking table into _rankRewardCapitalInfoMap, so any change to the reward columns must
        // be made in both loaders.
        _rankRewardCapitalInfoMap.Clear();
        Table table = new Table("Data/rank__rankreward_asset");
        foreach (var r in table.GetRecords()) {
            RANK_REWARD_INFO info = new RANK_REWARD_INFO();
            info.rank_id = r.GetField("No").Get<int>();
            info.rank_min = r.GetField("Rank_min").Get<int>();
            info.rank_max = r.GetField("Rank_max").Get<int>();
            info.score_min = r.GetField("Score_min").Get<Int64>();
            info.score_max = r.GetField("Score_max").Get<Int64>();
            info.view_effect = r.GetField("view_effect").Get<int>();
            
            info.rewardItemInfo[0].reward_ItemType = r.GetField("reward_itemType1").Get<int>();
            info.rewardItemInfo[0].reward_iteminfoID = r.GetField("reward_iteminfo1").Get<int>();
            info.rewardItemInfo[0].reward_iteminfo_value = r.GetField("reward_iteminfo_value1").Get<long>();
            info.rewardItemInfo[0].nameIndex    = r.GetField("bonus_NameStringIndex1").Get<string>();
            info.rewardItemInfo[0].messageIndex = r.GetField("bonus_MessageStringIndex1").Get<string>();


            info.rewardItemInfo[1].reward_ItemType = r.GetField("reward_itemType2").Get<int>();
            info.rewardItemInfo[1].reward_iteminfoID = r.GetField("reward_iteminfo2").Get<int>();
            info.rewardItemInfo[1].reward_iteminfo_value = r.GetField("reward_iteminfo_value2").Get<long>();
            info.rewardItemInfo[1].nameIndex    = r.GetField("bonus_NameStringIndex2").Get<string>();
            info.rewardItemInfo[1].messageIndex = r.GetField("bonus_MessageStringIndex2").Get<string>();

            info.rankStringIndex = r.GetField("RankStringIndex").Get<string>();
            info.displayResource = r.GetField("DisplayResource").Get<string>();
            info.grade = r.GetField("grade").Get<int>();
            _rankRewardCapitalInfoMap.Add(info.rank_id, info);
        }
    }
    
    /// <summary>
    /// 累積ジョイポイントランキング用返礼品リストを読み込む
    /// </summary>
    private void LoadRankRewardAccrueJoyInfo() {
        // Unlike the other ranking reward tables, this one gives only a lower bound, Joy_min, and
        // a single reward slot; each row's upper bound is computed from the row before it.
        _rankRewardAccrueJoyInfoMap.Clear();
        Table table = new Table("Data/rank__rankreward_accruejoy");
        foreach (var r in table.GetRecords()) {
            RANK_REWARD_INFO info = new RANK_REWARD_INFO();
            info.rank_id = r.GetField("No").Get<int>();
            info.rank_min = r.GetField("Rank_min").Get<int>();
            info.rank_max = r.GetField("Rank_max").Get<int>();
            info.score_min = r.GetField("Joy_min").Get<Int64>();
            info.view_effect = r.GetField("view_effect").Get<int>();
            
            // A Joy_min of -1 marks a row with no score band, and its upper bound is set to -1 as
            // well.
            if (info.score_min == -1) {
                info.score_max = -1;
            }
            else {
                // １件目以外
                if (_rankRewardAccrueJoyInfoMap.Count() > 0) {

                    // The predecessor is the last entry the map enumerates. Its lower bound minus
                    // one closes this row's band: a previous Joy_min of 5000 gives this row a
                    // score_max of 4999. This yields adjoining bands when rows run from the
                    // highest Joy_min down.
                    if (_rankRewardAccrueJoyInfoMap.Last().Value.score_min > 0) {
                        info.score_max = _rankRewardAccrueJoyInfoMap.Last().Value.score_min - 1;
                    }
                    else {
                        // When the previous row's Joy_min is 0 or -1, nothing caps this row, so
                        // its upper bound is long.MaxValue.
                        info.score_max = long.MaxValue;
                    }
                }
                else {
                    // The first row read has no predecessor, so its band has no upper limit.
                    info.score_max = long.MaxValue;
                }
                
                
            }
            
            
            
            info.rewardItemInfo[0].reward_ItemType = r.GetField("reward_itemType").Get<int>();
            info.rewardItemInfo[0].reward_iteminfoID = r.GetField("reward_iteminfo").Get<int>();
            info.rewardItemInfo[0].reward_iteminfo_value = r.GetField("reward_iteminfo_value").Get<long>();
            info.rewardItemInfo[0].nameIndex    = r.GetField("NameStringIndex").Get<string>();
            info.rewardItemInfo[0].messageIndex = r.GetField("MessageStringIndex").Get<string>();

            info.rankStringIndex = r.GetField("RankStringIndex").Get<string>();
            // No DisplayResource column is read for this table; an empty string is stored in its
            // place.
            info.displayResource = string.Empty;
            info.grade = r.GetField("grade").Get<int>();
            _rankRewardAccrueJoyInfoMap.Add(info.rank_id, info);
        }
    }
    
    /// <summary>
    /// 対戦経験値一覧を読み込む
    /// </summary>
    private void LoadBattleRewardInfoList() {
        // Rows are added to a list with no key column, so a reward row is found only by its
        // position in table order.
        _battleRewardInfo.Clear();
        Table table = new Table("Data/battle_reward__battle_reward");
        foreach (var r in table.GetRecords()) {
            BATTLE_REWARD_INFO battleReward = new BATTLE_REWARD_INFO();
            
            battleReward.win_exp   = r.GetField("win_exp").Get<int>();
            battleReward.lose_exp  = r.GetField("lose_exp").Get<int>();
            _battleRewardInfo.Add(battleReward);
        }
    }

    /// <summary>
    /// チュートリアル一覧を読み込む
    /// </summary>
    private void LoadTutorialList() {
        // Each tutorial row is keyed by its index column and holds an episode, a mission, a type,
        // one reward item and a config file name.
        _tutorialList.Clear();
        Table table = new Table("Data/globaldata__tutorial");
        foreach (var r in table.GetRecords()) {
            TUTORIAL_INFO info = new TUTORIAL_INFO();
            info.tutorialIndex = r.GetField("index").Get<int>();
            info.episode = r.GetField("episode").Get<int>();
            info.mission = r.GetField("mission").Get<int>();
            info.tutorialType = r.GetField("tutorial_type").Get<int>();
            info.rewardItemInfo.reward_ItemType = r.GetField("reward_itemtype").Get<int>();
            info.rewardItemInfo.reward_iteminfoID = r.GetField("reward_itemInfoID").Get<int>();
            info.rewardItemInfo.reward_iteminfo_value = r.GetField("reward_itemvalue").Get<long>();
            info.rewardItemInfo.nameIndex = r.GetField("NameStringIndex").Get<string>();
            info.rewardItemInfo.messageIndex = r.GetField("MessageStringIndex").Get<string>();
            info.configFileName = r.GetField("configFileName").Get<string>();
            _tutorialList.Add(info.tutorialIndex, info);
        }
    }

    /// <summary>
    /// 月のスタンプ報酬リストを読み込む
    /// </summary>
    private void LoadMonthStampList() {
        _monthstampMap.Clear();
        // Reads twelve tables, monthstamp_1 to monthstamp_12, one list per month.
        for( int monthIndex = 0; monthIndex < 12; monthIndex++ ){
            Table table = new Table(string.Format("Data/monthstamp__monthstamp_{0}", ( monthIndex + 1 )) );        // 配列が1始まりのため
            List<MONTH_STAMP_INFO> monthStampList = new List<MONTH_STAMP_INFO>();
            foreach (var r in table.GetRecords()) {
                MONTH_STAMP_INFO info = new MONTH_STAMP_INFO();
                info.count = r.GetField("count").Get<int>();
                info.rewardItemInfo.reward_ItemType = r.GetField("reward_itemType1").Get<int>();
                info.rewardItemInfo.reward_iteminfoID = r.GetField("reward_iteminfo1").Get<int>();
                info.rewardItemInfo.reward_iteminfo_value = r.GetField("reward_iteminfo_value1").Get<long>();
                info.rewardItemInfo.nameIndex = r.GetField("nameIndex1").Get<string>();
                info.rewardItemInfo.messageIndex = r.GetField("messageIndex1").Get<string>();

                // Each stamp count has two rewards: a normal one from columns ending in 1, and a
                // VIP one from columns ending in 2, paired with the vip_level grade.
                info.vipGrade = r.GetField("vip_level").Get<int>();
                info.rewardItemInfo_vip.reward_ItemType = r.GetField("reward_itemType2").Get<int>();
                info.rewardItemInfo_vip.reward_iteminfoID = r.GetField("reward_iteminfo2").Get<int>();
                info.rewardItemInfo_vip.reward_iteminfo_value = r.GetField("reward_iteminfo_value2").Get<long>();
                info.rewardItemInfo_vip.nameIndex = r.GetField("nameIndex2").Get<string>();
                info.rewardItemInfo_vip.messageIndex = r.GetField("messageIndex2").Get<string>();
                monthStampList.Add(info);
            }
            // The key is the month number, not the loop index: monthIndex 0 is stored under 1, the
            // same number as its table suffix.
            _monthstampMap.Add( ( monthIndex + 1 ), monthStampList);
        }
    }

    /// <summary>
    /// 新Beスタンプ報酬リストを読み込む
    /// </summary>
    private void LoadNewBeStampList() {
        // Rows are kept in a list in table order, each with a stamp count, one reward and a
        // display index string.
        _newbestampList.Clear();
        Table table = new Table("Data/monthstamp__newbestamp");
        foreach (var r in table.GetRecords()) {
            NEWBE_STAMP_INFO info = new NEWBE_STAMP_INFO();
            info.count = r.GetField("count").Get<int>();
            info.rewardItemInfo.reward_ItemType = r.GetField("reward_itemType").Get<int>();
            info.rewardItemInfo.reward_iteminfoID = r.GetField("reward_iteminfo").Get<int>();
            info.rewardItemInfo.reward_iteminfo_value = r.GetField("reward_iteminfo_value").Get<long>();
            info.rewardItemInfo.nameIndex = r.GetField("nameIndex").Get<string>();
            info.rewardItemInfo.messageIndex = r.GetField("messageIndex").Get<string>();
            info.dispIndex = r.GetField("displayIndex").Get<string>();
            _newbestampList.Add(info);
        }
    }
    
    /// <summary>
    /// 1Pレース用キャラクター情報リストを読み込む
    /// </summary>
    private void LoadSingleNpcMap() {
        _singleNpcMap.Clear();
        Table table = new Table("Data/globaldata__single_npc");
        foreach (var r in table.GetRecords()) {
            SINGLE_NPC info = new SINGLE_NPC();
            // インデックス
            info.index           = r.GetField("index").Get<int>();
            // 架空のユーザーかであるか
            info.fakeuser        = r.GetField("FakeUser").Get<int>() == 1;
            // 階級（頂点、大家）
            info.play_type_grade = r.GetField("Play_Type_Grade").Get<int>();
            // キャラクタ種別
            info.character_index = r.GetField("Character_Index").Get<int>();
            // キャラクタ値(種別に対しての割合)
            info.character_grade = r.GetField("Character_Grade").Get<int>();
            info.character_level = r.GetField("Character_Level").Get<int>();
            // じてんプレイヤーで使用するサイコロ種別
            info.dice_index      = r.GetField("Dice_Index").Get<int>();
            info.dice_grade      = r.GetField("Dice_Grade").Get<int>();
            // 送出スキル
            for( int index = 0; index < 9; index++ ){
                // Columns Skill_Index1 to Skill_Index9 fill skill_index[0] to [8].
                info.skill_index[index]     = r.GetField(string.Format("Skill_Index{0}", ( index + 1 ) )).Get<int>();
            }
            _singleNpcMap.Add(info.index, info);
        }
    }

    /// <summary>
    /// Loads timed emoticon settings for fake users, keyed by a counter that starts at 0 and rises
    /// by one per row, so the keys follow table order rather than any column.
    /// </summary>
    private void LoadFakeUserEmoticon() {
        _fakeUserEmoticon.Clear();
        Table table = new Table("Data/globaldata__fakeuser_emoticon");
        int index = 0;
        foreach (var r in table.GetRecords()) {
            FAKEUSER_EMOTICON info = new FAKEUSER_EMOTICON();
            string emoticon_type = r.GetField("emoticon_type").Get<string>();
            // emoticon_type holds a comma-separated list of ids, so "3,7" yields 3 then 7;
            // Convert.ToInt32 throws FormatException on any piece that is not an integer, such as
            // the empty piece left by a trailing comma.
            string[] emoticon_type_temp = emoticon_type.Split(',');
            foreach (string s in emoticon_type_temp) {
                info.emoticon_type_list.Add(Convert.ToInt32(s));
            }
            info.min_time = r.GetField("min_time").Get<int>();
            info.max_time = r.GetField("max_time").Get<int>();
            info.probability = r.GetField("probability").Get<int>();
            _fakeUserEmoticon.Add(index++, info);
        }
    }

    /// <summary>
    /// 返礼品を読み込む
    /// </summary>
    private void LoadSNSRewardInfo() {
        // Rows are added to a list in table order, each with a time value from the
        // limit_change_time column and one reward item.
        _snsRewardInfoList.Clear();
        Table table = new Table("Data/globaldata__snsreward");
        foreach (var r in table.GetRecords()) {
            SNS_REWARD_INFO info = new SNS_REWARD_INFO();
            info.limitChargeTime    = r.GetField("limit_change_time").Get<long>();
            info.rewardItemInfo.reward_ItemType = r.GetField("reward_itemtype").Get<int>();
            info.rewardItemInfo.reward_iteminfoID = r.GetField("reward_itemInfoID").Get<int>();
            info.rewardItemInfo.reward_iteminfo_value = r.GetField("reward_itemvalue").Get<long>();
            info.rewardItemInfo.nameIndex = r.GetField("NameStringIndex").Get<string>();
            info.rewardItemInfo.messageIndex = r.GetField("MessageStringIndex").Get<string>();
            _snsRewardInfoList.Add(info);
        }
    }
    
    /// <summary>
    /// 交流限定イベントのリストを読み込む
    /// </summary>
    private void LoadChatEventInfo() {
        // Each chat event row is keyed by its index column and holds an enable flag, a chat string
        // index and one reward item.
        _chateventList.Clear();
        Table table = new Table("Data/chatevent__chatevent");
        foreach (var r in table.GetRecords()) {
            CHAT_EVENT_INFO info = new CHAT_EVENT_INFO();
            info.chateventIndex = r.GetField("index").Get<int>();
            info.enable = r.GetField("enable").Get<int>();
            info.stringIndex = r.GetField("chat").Get<string>();
            info.rewardItemInfo.reward_ItemType = r.GetField("reward_itemtype").Get<int>();
            info.rewardItemInfo.reward_iteminfoID = r.GetField("reward_itemInfoID").Get<int>();
            info.rewardItemInfo.reward_iteminfo_value = r.GetField("reward_itemvalue").Get<long>();
            info.rewardItemInfo.nameIndex = r.GetField("NameStringIndex").Get<string>();
            info.rewardItemInfo.messageIndex = r.GetField("MessageStringIndex").Get<string>();
            
            _chateventList.Add(info.chateventIndex, info);
        }
    }

    /// <summary>
    /// Loads the Joy mall grade rows into a list in table order; each row holds a channel grade
    /// with its joy limit for the grade and its joy limit for use.
    /// </summary>
    private void LoadJoymallGradeList() {
        _joymallGradeList.Clear();
        Table table = new Table( "Data/joymall__Joy_Grade");
        foreach( var r in table.GetRecords() ) {
            JOY_MALL_GRADE_INFO info = new JOY_MALL_GRADE_INFO();
            info.channel_grade    = r.GetField("channel_grade").Get<int>();
            info.limit_grade_joy  = r.GetField("limit_grade_Joy").Get<long>();
            info.limit_use_joy    = r.GetField("limit_use_joy").Get<long>();
            _joymallGradeList.Add(info);
        }
    }
    /// <summary>
    /// Builds the Joy mall product lists, grouped by the group column. Products reported as
    /// disabled are dropped before any other column is read. The rest are gathered in a local
    /// dictionary and then copied into _joymallMap, so each group keeps its rows in table order.
    /// </summary>
    private void LoadJoymallList() {
        _joymallMap.Clear();
        Table table = new Table( "Data/joymall__Joy_Mall");
        
        Dictionary<int, List<JOY_MALL_INFO>> joymallMap = new Dictionary<int, List<JOY_MALL_INFO>>();
        
        foreach (var r in table.GetRecords()) {
            int productID = r.GetField("No").Get<int>();
            // 使用しないリストならスキップする
            var isDisableItem = DataManager.instance._gameToolManager.IsDisableItem(GAMETOOL_ITEM_TYPE.GIT_JOYMALL, productID);
            if (isDisableItem) continue;
            
            int mallType = r.GetField("group").Get<int>();
            // A group's list is created the first time one of its enabled products appears, so a
            // group with no enabled products gets no key at all.
            if (!joymallMap.ContainsKey(mallType)) {
                joymallMap.Add(mallType, new List<JOY_MALL_INFO>());
            }
            var joymallList = joymallMap[mallType];
            JOY_MALL_INFO info = new JOY_MALL_INFO();
            info.mallType      = mallType;
            info.productID     = productID;
            info.saleType      = r.GetField("saleType").Get<int>();
            // The integer is cast straight to Define.RIBBON_TYPE, with no check against the enum's
            // defined values.
            info.ribbonType    = (Define.RIBBON_TYPE)r.GetField("ribbonType").Get<int>();
            info.vipGrade      = r.GetField("VIP_GRADE").Get<int>();
            info.sell_ItemType = r.GetField("sell_ItemType").Get<int>();
            info.sell_value    = r.GetField("sell_Value").Get<long>();
            // Three reward slots, each a new REWARD_ITEM_INFO, are filled from columns ending in 1
            // to 3.
            for (int i = 0; i < 3; i++) {
                info.rewardItemInfo[i] = new REWARD_ITEM_INFO();
                info.rewardItemInfo[i].reward_ItemType = r.GetField(string.Format("reward_itemType{0}", (i+1))).Get<int>();
                info.rewardItemInfo[i].reward_iteminfoID = r.GetField(string.Format("reward_iteminfo{0}", (i+1))).Get<int>();
                info.rewardItemInfo[i].reward_iteminfo_value = r.GetField(string.Format("reward_iteminfo_value{0}", (i+1))).Get<long>();
                info.rewardItemInfo[i].nameIndex = r.GetField(string.Format("bonus_NameStringIndex{0}", (i+1))).Get<string>();
                info.rewardItemInfo[i].messageIndex  = r.GetField(string.Format("bonus_MessageStringIndex{0}", (i+1))).Get<string>();
            }            
            info.displayOrder     = r.GetField("Display_Order").Get<int>();
            info.displayPrice     = r.GetField("Display_Price").Get<double>();
            info.displayBonus     = r.GetField("Display_BONUS").Get<int>();
            info.nameIndex        = r.GetField("NameStringIndex").Get<string>();
            info.itemDescIndex    = r.GetField("DescStringIndex").Get<string>();
            info.displayResource  = r.GetField("DisplayResource").Get<string>();
            joymallList.Add(info);
        }
        // Groups are copied in the order they were first seen in the table.
        foreach (var joymall in joymallMap) {
            int mallIndex = joymall.Key;
            List<JOY_MALL_INFO> mallList = joymall.Value;
            _joymallMap.Add(mallIndex, mallList);
        }
    }
    /// <summary>
    /// Loads mileage mall lists into _mileageMallMap keyed by mall index; the loop runs only for
    /// index 0, reading "Data/mileagemall__MileageMall_0" and storing its list under key 0.
    /// </summary>
    private void LoadMileageMallList() {
        _mileageMallMap.Clear();
        for( int mallIndex = 0; mallIndex < 1; mallIndex++ ){
            Table table = new Table( string.Format( "Data/mileagemall__MileageMall_{0}", mallIndex ) );

            List<MILEAGE_MALL_INFO> mileageMallList = new List<MILEAGE_MALL_INFO>();
            mileageMallList.Clear();
            foreach (var r in table.GetRecords()) {

                MILEAGE_MALL_INFO info = new MILEAGE_MALL_INFO();
                info.productID         = r.GetField("No").Get<int>();
                info.defaultDisplay    = r.GetField("default_display").Get<int>();
                info.vipGrade          = r.GetField("VIP_GRADE").Get<int>();
                info.sell_ItemType     = r.GetField("sell_ItemType").Get<int>();
                info.sell_value        = r.GetField("sell_Value").Get<long>();
                for (int i = 0; i < 3; i++) {
                    info.rewardItemInfo[i] = new REWARD_ITEM_INFO();
                    info.rewardItemInfo[i].reward_ItemType = r.GetField(string.Format("reward_itemType{0}", (i+1))).Get<int>();
                    info.rewardItemInfo[i].reward_iteminfoID = r.GetField(string.Format("reward_iteminfo{0}", (i+1))).Get<int>();
                    info.rewardItemInfo[i].reward_iteminfo_value = r.GetField(string.Format("reward_iteminfo_value{0}", (i+1))).Get<long>();
                    info.rewardItemInfo[i].nameIndex = r.GetField(string.Format("bonus_NameStringIndex{0}", (i+1))).Get<string>();
                    info.rewardItemInfo[i].messageIndex  = r.GetField(string.Format("bonus_MessageStringIndex{0}", (i+1))).Get<string>();
                }            
                info.displayOrder     = r.GetField("Display_Order").Get<int>();
                info.displayPrice     = r.GetField("Display_Price").Get<double>();
                info.displayBonus     = r.GetField("Display_BONUS").Get<int>();
                info.nameIndex        = r.GetField("NameStringIndex").Get<string>();
                info.itemDescIndex    = r.GetField("DescStringIndex").Get<string>();
                info.displayResource  = r.GetField("DisplayResource").Get<string>();
                mileageMallList.Add(info);
            }
            // Key 0 is what GetMileageMallInfoList and GetMileageMallInfo reach when the
            // MILEAGE_MALL_TYPE value casts to 0.
            _mileageMallMap.Add( mallIndex , mileageMallList );
        }
    }
    
    /// <summary>
    /// Casts the enum to its integer key and returns the stored list, or null when nothing was
    /// loaded under that key; the list returned is the one held in the map, so changing it changes
    /// the loaded data.
    /// </summary>
    public List<MILEAGE_MALL_INFO> GetMileageMallInfoList( MILEAGE_MALL_TYPE mileageMallType ){
        if( !_mileageMallMap.ContainsKey( (int)mileageMallType ) ) {
            return null;
        }
        return _mileageMallMap[ (int)mileageMallType ];
    }

    /// <summary>
    /// Scans the mall type's list from the start and returns the first product whose productID
    /// matches; it returns null both when the mall type has no list and when no product matches.
    /// </summary>
    public MILEAGE_MALL_INFO GetMileageMallInfo( MILEAGE_MALL_TYPE mileageMallType, int productID ){
        if( !_mileageMallMap.ContainsKey( (int)mileageMallType ) ) {
            return null;
        }
        for( int index = 0; index < _mileageMallMap[ (int)mileageMallType ].Count; index++ ){
            if( _mileageMallMap[ (int)mileageMallType ][index].productID == productID ){
                return _mileageMallMap[ (int)mileageMallType ][index];
            }
        }
        
        return null;
    }
}
