/*
 * Runs a coin-guess popup: one side picks a coin face, opponents pick too, and each opponent gains
 * or loses depending on whether their pick matches that side's pick. Init reads the start packet
 * and decides two things: whether the local user may pick (_isPlayer) and which layout they see
 * (_isExaminer). It then fills the reward labels and participant slots. Show plays the intro,
 * flies portraits in and starts the countdown. SelectCoin and SelectIndex record one pick and send
 * it through OnMiniBattleSelect. ProcessResult then plays outcomes and money arrows from the
 * result packet, and Close destroys the popup, so the calls must come in the order Init, Show,
 * ProcessResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


public class popup_mini_battle : MonoBehaviour
{
	#region inGame variable
	/// <summary>
	/// Game controller used for player lists, team checks and play info, and to report the local
	/// pick.
	/// </summary>
	protected ingame_main _main;
	/// <summary>
	/// Account from the start packet. Its portrait is always animated, and the reward-ability text
	/// appears only when it equals the local account.
	/// </summary>
	private long _examinerID;
	/// <summary>
	/// True when the local user may pick a coin. It is cleared for bankrupt users, for teammates of
	/// the packet's player other than that player, and under auto-play. Coin clicks, the countdown
	/// and sending the pick all depend on it.
	/// </summary>
	private bool _isPlayer = true;
	/// <summary>
	/// Selects the layout: true when the local user is on the packet player's team, and also for a
	/// bankrupt local user outside team play types.
	/// </summary>
	private bool _isExaminer;
	/// <summary>
	/// Multiplier from the packet; any value other than 1 also shows the dice alert in Show.
	/// </summary>
	private int _multiplyValueByDice = 1;
	private int _multiplyValueBySkill = 1;

	/// <summary>
	/// Number of opponents, one less than the packet's player count. It scales the bankruptcy
	/// warning, names the per-count result animation and pads the O/X string in ProcessResult.
	/// </summary>
	private int _curParticipantCount;
	/// <summary>
	/// In the examiner layout each opponent miss adds this amount to the total; participants see it
	/// as what they pay on a miss.
	/// </summary>
	private long _curMiniBattleSuccessReward;
	/// <summary>
	/// In the examiner layout each opponent match subtracts this amount; participants see it as
	/// what they receive on a match.
	/// </summary>
	private long _curMiniBattleFailReward;
	#endregion

	/// <summary>
	/// Local pick: 0 is the front coin, 1 the back coin. It stays -1 until SelectIndex runs, and
	/// once set, later SelectIndex calls return at once.
	/// </summary>
	private int _select = -1;

	private GameObject _goCoinFront;
	private GameObject _goCoinBack;
	private GameObject _goWaiting;
	/// <summary>
	/// Countdown instance created by CheckTime; it stays null until then, which is why SelectCoin
	/// tests it before hiding it.
	/// </summary>
	private GameObject _goTimeCount;

	/// <summary>
	/// Maps opponent account ids to their UI slot. Init fills it for the examiner layout, and
	/// MovePlayerPortrait() fills it for the participant layout. ShowMoneyArrow and ProcessResult
	/// index it with result ids, so a missing id throws KeyNotFoundException.
	/// </summary>
	private Dictionary<long, GameObject> _players = new Dictionary<long, GameObject>();

	public void Init( ingame_main main, P_GC_ON_MINI_BATTLE pOnMiniBattle )
	{
		_main = main;
		_examinerID = pOnMiniBattle.playerID;
		// The dictionary indexer throws if the local account is not in the game's player list.
		ingame_main.Player myPl = _main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
		_isPlayer = !myPl.Bankruptcy;

		// Being on the packet player's own team puts the local user on that side of the layout.
		_isExaminer = _main.IsSameTeam( pOnMiniBattle.playerID, GameGlobal.Instance().OwnerInfo.accountSeq );
		if ( _isExaminer )
		{
			// On that side only the packet's player picks; teammates just watch.
			_isPlayer = ( pOnMiniBattle.playerID == GameGlobal.Instance().OwnerInfo.accountSeq );
		}
		else if ( !_isPlayer && !DataManager.instance.IsPlayTypeTeam( (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType ) )
		{
			// A bankrupt local user outside team play cannot pick, so they get the examiner layout
			// as a spectator.
			_isExaminer = true;
		}

		if ( _main.IsAutoPlay )
		{
			_isPlayer = false;
		}

		_multiplyValueByDice	 = pOnMiniBattle.multiplyValueByDice;
		_multiplyValueBySkill   = pOnMiniBattle.multiplyValueBySKill;

		// For example, a packet count of 4 gives 3 opponents.
		_curParticipantCount = pOnMiniBattle.curMiniBattlePlayerCount-1;
		_curMiniBattleSuccessReward  = pOnMiniBattle.curMiniBattleSuccessReward;
		_curMiniBattleFailReward  = pOnMiniBattle.curMiniBattleFailReward;

		_goWaiting = util.Find( gameObject, "art_4_panel/top_message" );
		_goCoinFront = util.Find( gameObject, "art_4_panel/coin_front" );
		_goCoinBack = util.Find( gameObject, "art_4_panel/coin_back" );

		// Click handlers are attached only for users who may pick, so spectators' coins never call
		// SelectCoin.
		if ( _isPlayer )
		{
			RegisterCoinEvent( _goCoinFront );
			RegisterCoinEvent( _goCoinBack );
		}

		// The multiplier doubles per step and is then scaled by both multipliers. For example,
		// step 3 with a dice multiplier of 2 and a skill multiplier of 1 gives 4 * 2 = 8, shown as
		// "x8".
		int multiply = (int)Math.Pow(2, pOnMiniBattle.curMiniBattleStep - 1);
		multiply *= _multiplyValueByDice * _multiplyValueBySkill;

		UILabel MultiplyLabel = util.Find( gameObject, "art_4_panel/tip_multiple/multiple/text_num" ).GetComponent<UILabel>();
		MultiplyLabel.text = "x" + multiply.ToString();

		UILabel TipMoneyGetLabel = util.Find( gameObject, "art_4_panel/tip_multiple/tip_money/text_get_money" ).GetComponent<UILabel>();
		UILabel TipMoneyPayLabel = util.Find( gameObject, "art_4_panel/tip_multiple/tip_money/text_pay_money" ).GetComponent<UILabel>();
		// Cleared so that a rerun of Init cannot make the Add calls below throw on existing keys.
		_players.Clear();
		if ( _isExaminer )
		{
			TipMoneyGetLabel.text = string.Format( StringManager.Instance().GetString( "MINIBATTLE_RULE_1" ), StringManager.Instance().GetStringFromMoney( pOnMiniBattle.curMiniBattleSuccessReward ) );
			TipMoneyPayLabel.text = string.Format( StringManager.Instance().GetString( "MINIBATTLE_RULE_2" ), StringManager.Instance().GetStringFromMoney( pOnMiniBattle.curMiniBattleFailReward ) );

			GameObject goPlayers = util.Find( gameObject, "art_2_panel/participant" );
			goPlayers.SetActive( true );

			// Slot numbers start at 1 and advance only for players that qualify, so bankrupt
			// players and teammates leave no gaps.
			int playerCount = 1;
			foreach ( KeyValuePair<long, ingame_main.Player> pair in _main.GetPlayers() )
			{
				ingame_main.Player pl = pair.Value;
				// Opponents are the non-bankrupt players outside the packet player's team.
				if ( !pl.Bankruptcy && !_main.IsSameTeam( pl.AccountId(), pOnMiniBattle.playerID ) )
				{
					GameObject goResultPlayerObject = null;
					// With a packet count of 3, the slots start at player_04 (4, then 5);
					// otherwise they start at player_01.
					if ( pOnMiniBattle.curMiniBattlePlayerCount == 3 )
					{
						goResultPlayerObject = goPlayers.transform.FindChild( string.Format( "player_0{0}", playerCount+3 ) ).gameObject ;
					}
					else
					{
						goResultPlayerObject = goPlayers.transform.FindChild( string.Format( "player_0{0}", playerCount ) ).gameObject ;
					}
					goResultPlayerObject.SetActive( true );
					_players.Add( pl.AccountId(), goResultPlayerObject );
					playerCount++;
				}
			}
			GameObject textMessage = util.Find( gameObject, "art_4_panel/message/text" );
			textMessage.GetComponent<UILabel>().text = StringManager.Instance().GetString( "s2324" );

			// The warning shows when the local picker cannot cover every opponent's payout. For
			// example, 3 opponents with a fail reward of 100 need 300 in play money.
			util.Find( goPlayers, "fail_bankruptcy" ).SetActive( myPl.PlayMoney < _curParticipantCount * pOnMiniBattle.curMiniBattleFailReward && _isPlayer );
		}
		else
		{
			// The participant layout swaps the rule texts and amounts relative to the examiner
			// layout.
			TipMoneyGetLabel.text = string.Format( StringManager.Instance().GetString( "MINIBATTLE_RULE_3" ), StringManager.Instance().GetStringFromMoney( pOnMiniBattle.curMiniBattleFailReward ) );
			TipMoneyPayLabel.text = string.Format( StringManager.Instance().GetString( "MINIBATTLE_RULE_4" ), StringManager.Instance().GetStringFromMoney( pOnMiniBattle.curMiniBattleSuccessReward ) );

			GameObject goExaminer = util.Find( gameObject, "art_2_panel/examiner" );
			goExaminer.SetActive( true );

			ingame_main.Player examiner = _main.GetPlayers()[pOnMiniBattle.playerID];

			GameObject textMessage = util.Find( gameObject, "art_4_panel/message/text" );
			textMessage.GetComponent<UILabel>().text = string.Format( StringManager.Instance().GetString( "Minibattle_art4_message" ), examiner.NickName() );

			// A participant is warned when their money is below the single success-reward amount
			// they would pay on a miss.
			bool isBankruptcy = ( myPl.PlayMoney < pOnMiniBattle.curMiniBattleSuccessReward && _isPlayer );
			util.Find( gameObject, "art_2_panel/participant" ).SetActive( isBankruptcy );
			util.Find( gameObject, "art_2_panel/participant/fail_bankruptcy" ).SetActive( isBankruptcy );
		}
	}

	void SetResultMoneyText( GameObject parent, string name, long money )
	{
		util.Find( parent, string.Format("normal/{0}/money", name) ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( money, true );
		util.Find( parent, string.Format("select/{0}/money", name) ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( money, true );
	}

	/// <summary>
	/// Adds a click trigger that calls SelectCoin by name and passes the clicked coin itself, so
	/// SelectCoin can tell front from back.
	/// </summary>
	void RegisterCoinEvent( GameObject goCoin )
	{
		UIEventTrigger eventTrigger = goCoin.AddComponent<UIEventTrigger>();
		EventDelegate ed = new EventDelegate();
		ed.Set( this, "SelectCoin" );
		ed.parameters[0] = util.MakeParameter( goCoin, typeof( GameObject ) );
		eventTrigger.onClick.Add( ed );
	}

	/// <summary>
	/// Fills a portrait with the player's name, character image and colours. It then snaps the
	/// portrait to that player's HUD portrait and moves it back to its own position over 0.3
	/// seconds. The name plate appears only after the move finishes.
	/// </summary>
	IEnumerator MovePlayerPortrait( GamePlayer gPlayer, GameObject portraitObject )
	{
		portraitObject.SetActive( true );
		util.Find( portraitObject, "player_name/name" ).GetComponent<UILabel>().text = gPlayer.NickName();
		// The Arial font is used when the nickname fails the language check in StringManager.
		util.Find( portraitObject, "player_name/name" ).GetComponent<UILabel>().UseArial = StringManager.Instance().IsExistMismatchedLanguage( gPlayer.NickName() );

		ITEM_CHARACTER charInfo;
		// If no item info is found, the portrait keeps its existing texture.
		if ( DataManager.instance.GetItemInfo( gPlayer.EquipInfo.character.iteminfo_char_ID, out charInfo ) )
		{
			util.Find( portraitObject, "img_portrait" ).GetComponent<UITexture>().mainTexture = ResourceManager.Load( string.Format( "Sprite/ingame_portrait/{0}", charInfo.portraitName ) ) as Texture;
		}

		if ( !DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) )
		{
			util.Find( portraitObject, "shadow" ).GetComponent<UISprite>().color = gPlayer.ColorSet.portraitFrame.rgbColor;
			util.Find( portraitObject, "player_name" ).GetComponent<UISprite>().color = gPlayer.ColorSet.minibattleNameFrame.rgbColor;
			util.Find( portraitObject, "bg_character" ).gameObject.GetComponent<UISprite>().color = gPlayer.ColorSet.portraitBg.rgbColor;
		}
		else
		{
			util.Find( portraitObject, "shadow" ).GetComponent<UISprite>().color = gPlayer.ColorSet.portraitFrame.rgbColor;
			util.Find( portraitObject, "player_name" ).GetComponent<UISprite>().color = gPlayer.ColorSet.minibattleNameFrame.rgbColor;
			util.Find( portraitObject, "bg_character" ).gameObject.GetComponent<UISprite>().color = gPlayer.ColorSet.portraitBg.rgbColor;
		}
		// The layout position is saved before the snap, because it is the destination of the move.
		Vector3 originPos = portraitObject.transform.position;
		GameObject goTargetPos = util.FindChildRecursive( gPlayer.HUD.transform, "img_portrait", true ).gameObject;
		portraitObject.transform.position = goTargetPos.transform.position;
		yield return StartCoroutine( util.UIMoveTo( portraitObject, originPos, 0.3f ) );
		util.Find( portraitObject, "player_name" ).SetActive( true );
	}

	/// <summary>
	/// Starts one portrait flight per visible player for the current layout. The flights run in
	/// parallel; nothing waits on them, and the final 0.3-second wait matches their move time.
	/// </summary>
	IEnumerator MovePlayerPortrait()
	{
		if ( _isExaminer )
		{
			GamePlayer gPlayer = _main.GetPlayInfo( _examinerID );
			// In the examiner layout, the packet player's portrait goes to the "me" slot, and each
			// opponent slot filled by Init gets its own portrait.
			StartCoroutine( MovePlayerPortrait( gPlayer, util.Find( gameObject, "art_4_panel/pivot/portrait_me" ) ) );
			foreach ( KeyValuePair<long, GameObject> pair in _players )
			{
				GameObject playerObject = pair.Value;
				gPlayer = _main.GetPlayInfo( pair.Key );
				StartCoroutine( MovePlayerPortrait( gPlayer, util.Find( playerObject, "pivot/player_portrait" ) ) );
			}
		}
		else
		{
			GamePlayer gPlayer = _main.GetPlayInfo( _examinerID );
			// In the participant layout, the packet player goes into the examiner panel and the
			// local user into the "me" slot, unless they are bankrupt.
			StartCoroutine( MovePlayerPortrait( gPlayer, util.Find( gameObject, "art_2_panel/examiner/player/pivot/player_portrait" ) ) );

			ingame_main.Player myPl = _main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
			if ( !myPl.Bankruptcy )
			{
				gPlayer = _main.GetPlayInfo( GameGlobal.Instance().OwnerInfo.accountSeq );
				StartCoroutine( MovePlayerPortrait( gPlayer, util.Find( gameObject, "art_4_panel/pivot/portrait_me" ) ) );
			}

			// Portrait slots for other opponents are numbered from 0 here, and the local account
			// is skipped because it already uses the "me" slot.
			int count = 0;
			foreach ( KeyValuePair<long, ingame_main.Player> pair in _main.GetPlayers() )
			{
				ingame_main.Player pl = pair.Value;
				if ( !pl.Bankruptcy && !_main.IsSameTeam( pl.AccountId(), _examinerID ) && GameGlobal.Instance().OwnerInfo.accountSeq != pl.AccountId() )
				{
					gPlayer = _main.GetPlayInfo( pl.AccountId() );
					GameObject playerObject = util.Find( gameObject, string.Format("art_4_panel/participant_portrait_{0}", count ) );
					playerObject.SetActive( true );
					// This is where the participant layout fills _players. Add throws on a
					// duplicate key, so this method runs once per popup.
					_players.Add( pl.AccountId(), playerObject );
					StartCoroutine( MovePlayerPortrait( gPlayer, util.Find( playerObject, "pivot/player_portrait" ) ) );
					count++;
				}
			}
		}
		yield return new WaitForSeconds( 0.3f );
	}

	#region Show
	/// <summary>
	/// Hides the base UI and plays the intro steps in sequence. Each WaitAnimation completes before
	/// the next one starts. The pick controls are opened only at the end, and only for users who
	/// may pick.
	/// </summary>
	public IEnumerator Show()
	{
		_main.ActiveBaseUI( false, false );

		yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "common_popup_in" ));

		GameObject goAlertCharItem = null;
		GameObject goAlertDiceItem = null;

		// The dice alert appears only when the packet carried a dice multiplier other than 1.
		if ( _multiplyValueByDice != 1 )
		{
			goAlertDiceItem = util.Find( gameObject, "art_4_panel/INGAME_ALERT_ITEM_STATUS_MINIGAME_FIGHTER" );
		}

		if ( goAlertCharItem != null && goAlertDiceItem != null )
		{
			goAlertCharItem.transform.localPosition = new Vector3( -200f, goAlertCharItem.transform.localPosition.y, goAlertCharItem.transform.localPosition.z );
			goAlertDiceItem.transform.localPosition = new Vector3( 200f, goAlertDiceItem.transform.localPosition.y, goAlertDiceItem.transform.localPosition.z );
		}

		if ( goAlertCharItem != null )
		{
			goAlertCharItem.SetActive( true );
			goAlertCharItem.GetComponent<Animation>().Play( "ingame_item_in" );
		}

		if ( goAlertDiceItem != null )
		{
			goAlertDiceItem.SetActive( true );
			goAlertDiceItem.GetComponent<Animation>().Play( "ingame_item_in" );
		}

		// Alerts slide in with the multiplier effect and are told to leave once it finishes.
		yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_multiple_effect" ));
		if ( goAlertCharItem != null )
		{
			goAlertCharItem.GetComponent<Animation>().Play( "ingame_item_out" );
		}

		if ( goAlertDiceItem != null )
		{			
			goAlertDiceItem.GetComponent<Animation>().Play( "ingame_item_out" );
		}

		yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_cutain_open" ));
		// Waits the 0.3 seconds that MovePlayerPortrait() itself waits after launching the
		// flights.
		yield return StartCoroutine( MovePlayerPortrait() );

		if ( _isExaminer )
		{
			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_examiner_hat_appear" ));
		}
		else
		{
			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_participant_hat_appear" ));
		}

		if ( _isPlayer )
		{
			util.Find( gameObject, "art_4_panel/coin_front/select_coin_arrow" ).SetActive( true );
			util.Find( gameObject, "art_4_panel/coin_back/select_coin_arrow" ).SetActive( true );

			// The colliders are switched on only here, so coins cannot be clicked during the
			// intro.
			_goCoinFront.GetComponent<BoxCollider>().enabled = true;
			_goCoinBack.GetComponent<BoxCollider>().enabled = true;

			// Started by name so that SelectCoin can stop it with StopCoroutine("CheckTime").
			StartCoroutine( "CheckTime" );
		}
	}

	/// <summary>
	/// Creates the countdown display and ticks once per second, playing a timer sound each tick.
	/// When time runs out it makes a random pick through SelectCoin(null). With a limit of 3, it
	/// shows 3, 2, 1 and 0, about one second apart. It then breaks without a final wait, so the
	/// limit equals the seconds waited.
	/// </summary>
	IEnumerator CheckTime()
	{
		UILabel timeLable = null;

		Transform goTimeCountTrans = util.FindChildRecursive( gameObject.transform, "time_count", false );
		if ( goTimeCountTrans )
		{
			_goTimeCount = NGUITools.AddChild( goTimeCountTrans.gameObject, ResourceManager.Load<GameObject>( "UI/Prefab/InGame/INGAME_POPUP_TIME_COUNT" ) );

			GameObject goTimeNum = util.FindChildRecursive( _goTimeCount.transform, "time_num", false ).gameObject;
			timeLable = goTimeNum.GetComponent<UILabel>();
		}

		int limitTime = _main.MapLogicInfo.miniBattlePopupTime;
		while ( true )
		{
			timeLable.text = limitTime.ToString();
			limitTime--;

			SoundInfo soundInfo = new SoundInfo();
			soundInfo.isBGM = false;
			soundInfo.soundName = "Sound/FX_Timer";
			SoundManager.instance.Play( soundInfo );
			if ( limitTime < 0 )
			{
				break;
			}
			yield return new WaitForSeconds( 1f );
		}
		// A null argument tells SelectCoin to choose randomly. Once that pick is made, _select
		// blocks any later click.
		SelectCoin( null );
	}

	IEnumerator DelayObjectActive( GameObject go, bool active, float delayTime )
	{
		yield return new WaitForSeconds( delayTime );
		go.SetActive( active );
	}

	/// <summary>
	/// Plays a floating money arrow for each filled result slot, then hides it after 1 second.
	/// Entries from index 1 are opponents, compared with entry 0's pick, and an id of -1 marks an
	/// empty slot. The arrow's sign depends on the layout.
	/// </summary>
	IEnumerator ShowMoneyArrow( P_GC_MINI_BATTLE_RESULT pMiniBattleResult )
	{
		if ( _isExaminer )
		{
			for ( int cnt = 1; cnt < pMiniBattleResult.resultList.Length; cnt++ )
			{
				if ( pMiniBattleResult.resultList[cnt]._playerId != -1 )
				{
					GameObject playerObject = _players[pMiniBattleResult.resultList[cnt]._playerId];
					util.Find( playerObject, "img_result_coin" ).SetActive( false );

					GameObject moveMoneyObject = null;
					// From the examiner side, a mismatch is a gain (plus), and a match is a loss
					// (minus).
					if ( pMiniBattleResult.resultList[0]._select != pMiniBattleResult.resultList[cnt]._select )
					{
						// Arrow paths reuse the slot object's name, so the arrow names must match
						// the slot names.
						moveMoneyObject = util.Find( gameObject, string.Format( "art_4_panel/minibattle_move_money/move_money_{0}/plus", playerObject.name ) );
					}
					else
					{
						moveMoneyObject = util.Find( gameObject, string.Format( "art_4_panel/minibattle_move_money/move_money_{0}/minus",playerObject.name ) );
					}
					moveMoneyObject.SetActive( true );
					moveMoneyObject.GetComponent<Animation>().Play( "ingame_hud_minibattle_move_money" );
					util.Find( moveMoneyObject, "money/txt_money" ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( pMiniBattleResult.resultList[cnt]._amount, true );
					StartCoroutine( DelayObjectActive( moveMoneyObject, false, 1f ) );
				}
			}
		}
		else
		{
			// The counter is incremented before use, so the first other opponent uses
			// move_money_player_06, the next 07, and so on. The local user always uses
			// move_money_player_01.
			int count = 5;
			for ( int cnt = 1; cnt < pMiniBattleResult.resultList.Length; cnt++ )
			{
				if ( pMiniBattleResult.resultList[cnt]._playerId != -1 )
				{
					GameObject moveMoneyObject = null;
					if ( pMiniBattleResult.resultList[cnt]._playerId != GameGlobal.Instance().OwnerInfo.accountSeq )
					{
						GameObject playerObject = _players[pMiniBattleResult.resultList[cnt]._playerId];
						util.Find( playerObject, "img_result_coin" ).SetActive( false );
						count++;

						// From the participant side, matching entry 0's pick is a gain, which is
						// the reverse of the examiner layout.
						if ( pMiniBattleResult.resultList[0]._select == pMiniBattleResult.resultList[cnt]._select )
						{
							moveMoneyObject = util.Find( gameObject, string.Format( "art_4_panel/minibattle_move_money/move_money_player_0{0}/plus", count ) );
						}
						else
						{
							moveMoneyObject = util.Find( gameObject, string.Format( "art_4_panel/minibattle_move_money/move_money_player_0{0}/minus", count ) );
						}
					}
					else 
					{
						if ( pMiniBattleResult.resultList[0]._select == pMiniBattleResult.resultList[cnt]._select )
						{
							moveMoneyObject = util.Find( gameObject, "art_4_panel/minibattle_move_money/move_money_player_01/plus" );
						}
						else
						{
							moveMoneyObject = util.Find( gameObject, "art_4_panel/minibattle_move_money/move_money_player_01/minus" );
						}
					}

					moveMoneyObject.SetActive( true );
					moveMoneyObject.GetComponent<Animation>().Play( "ingame_hud_minibattle_move_money" );
					util.Find( moveMoneyObject, "money/txt_money" ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( pMiniBattleResult.resultList[cnt]._amount, true );
					StartCoroutine( DelayObjectActive( moveMoneyObject, false, 1f ) );
				}
			}
		}
		yield return new WaitForSeconds( 1f );
	}

	/// <summary>
	/// Reveals the coin from entry 0's pick (0 is front, anything else is back) and marks each
	/// opponent's pick. It then plays the layout's result animations and the money arrows, shows
	/// the success or fail amount and closes the popup. Show must have run first, because _players
	/// is read here.
	/// </summary>
	public IEnumerator ProcessResult( P_GC_MINI_BATTLE_RESULT pMiniBattleResult )
	{
		_goWaiting.SetActive( false );

		GameObject goResultCoin;
		if(  pMiniBattleResult.resultList[0]._select == 0 )
		{
			goResultCoin = util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_result_front" );
		}
		else
		{
			goResultCoin = util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_result_back" );
		}
		goResultCoin.SetActive( true );
		yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_hat_disappear" ));

		if ( pMiniBattleResult.resultList[0]._select == 0 )
		{
			util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_result_idle_front" ).SetActive( true );
		}
		else
		{
			util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_result_idle_back" ).SetActive( true );
		}

		if ( _isExaminer )
		{
			long resultAmount = 0;
			int oCount = 0;
			// Each opponent slot gets a sun icon for pick 0, a moon icon otherwise, a mood sprite
			// and a speech bubble.
			for ( int cnt = 1 ; cnt < pMiniBattleResult.resultList.Length; cnt++ )
			{
				if ( pMiniBattleResult.resultList[cnt]._playerId != -1 )
				{
					GameObject goPlyer = _players[pMiniBattleResult.resultList[cnt]._playerId];

					if ( pMiniBattleResult.resultList[cnt]._select == 0 )
					{
						util.Find( goPlyer, "img_result_coin" ).GetComponent<UISprite>().spriteName = "icon_minibattle_coin_sun";
					}
					else
					{
						util.Find( goPlyer, "img_result_coin" ).GetComponent<UISprite>().spriteName = "icon_minibattle_coin_moon";
					}

					UISprite charSprite = util.Find( goPlyer, "player_ani/img_player" ).GetComponent<UISprite>();
					string charSpriteName = charSprite.spriteName;

					if ( pMiniBattleResult.resultList[0]._select != pMiniBattleResult.resultList[cnt]._select )
					{
						// The sprite name is changed by replacing the "nomal" part, so sprites
						// without that text keep their name.
						charSprite.spriteName = charSpriteName.Replace( "nomal", "frustration" );
						util.Find( goPlyer, "participant_balloon/participant_balloon_text" ).GetComponent<UILabel>().text = StringManager.Instance().GetString( "MINIBATTLE_FAIL_BUBBLE" );
						// Net total for the examiner side. For example, with success reward 100,
						// fail reward 50, two misses and one match, the total is 100 + 100 - 50 =
						// 150.
						resultAmount += _curMiniBattleSuccessReward;
						oCount++;
					}
					else
					{
						charSprite.spriteName = charSpriteName.Replace( "nomal", "pleasure" );
						util.Find( goPlyer, "participant_balloon/participant_balloon_text" ).GetComponent<UILabel>().text = StringManager.Instance().GetString( "MINIBATTLE_SUCCESS_BUBBLE" );
						resultAmount -= _curMiniBattleFailReward;
					}
				}
			}

			StringBuilder sb = new StringBuilder();

			// For example, 2 misses out of 3 opponents build "OOX".
			for ( int cnt = 0 ; cnt<oCount ; cnt++ )
			{
				sb.Append( "O" );
			}
			for ( int cnt = oCount ; cnt<_curParticipantCount ; cnt++ )
			{
				sb.Append( "X" );
			}

			// The animation name carries the opponent count, for example ..._result_3p for 3
			// opponents.
			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), string.Format( "ingame_minibattle_examiner_result_{0}p",_curParticipantCount ) ));

			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_examiner_ox_result" ));

			yield return StartCoroutine( ShowMoneyArrow( pMiniBattleResult ) );

			// Only a negative total plays the fail animation; a total of zero counts as success.
			if ( resultAmount < 0 )
			{
				util.Find( gameObject, "art_4_panel/fail/text_money" ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( resultAmount, true );
				yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_fail" ));

			}
			else
			{
				util.Find( gameObject, "art_4_panel/success/text_money" ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( resultAmount, true );
				yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_success" ));

				// Only the local packet player with a positive reward-increase ability gets the
				// bonus text. The text shows ability times the per-ability value, rounded to 1
				// decimal: for example 3 * 0.5 = 1.5.
				if ( _examinerID == GameGlobal.Instance().OwnerInfo.accountSeq )
				{
					int abilityValue = _main.GetCharAbilityValue( _examinerID, Define.ABILITY_TYPE.ABILITY_MINI_BATTLE_REWARD_INCREASE, true );
					if ( 0 < abilityValue )
					{
						_main._moneyControl.MoneyHUD = util.FindChildRecursive( _main.GetUIRoot().transform, "HUD_Money_stat", true ).gameObject;
						UILabel moneyStatusText = util.Find( _main._moneyControl.MoneyHUD, "effect_MoneyInfo/txt_stat" ).GetComponent<UILabel>();
						moneyStatusText.text = string.Format( StringManager.Instance().GetString( "Ingame_Character_stat_005" ), System.Math.Round( abilityValue * DataManager.instance.GetValuePerAbility( Define.VALUE_PER_ABILITY.VALUE_PER_ABILITY_MINI_BATTLE_REWARD_INCREASE ), 1 ) );
					}
				}
			}
		}
		else
		{
			// Shows the local pick again, read from _select and not from the result list.
			if ( _select == 0 )
			{
				util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_sellect_idle_front" ).SetActive( true );
			}
			else
			{
				util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_sellect_idle_back" ).SetActive( true );
			}

			GameObject goPlyer = null;
			for ( int cnt = 1 ; cnt < pMiniBattleResult.resultList.Length; cnt++ )
			{
				if ( pMiniBattleResult.resultList[cnt]._playerId != -1 )
				{
					if ( pMiniBattleResult.resultList[cnt]._playerId != GameGlobal.Instance().OwnerInfo.accountSeq )
					{
						// Other opponents come from _players. The local account is skipped because
						// it has no entry there in the participant layout.
						goPlyer = _players[ pMiniBattleResult.resultList[cnt]._playerId ];

						if ( pMiniBattleResult.resultList[cnt]._select == 0 )
						{
							util.Find( goPlyer, "img_result_coin" ).GetComponent<UISprite>().spriteName = "icon_minibattle_coin_sun";
						}
						else
						{
							util.Find( goPlyer, "img_result_coin" ).GetComponent<UISprite>().spriteName = "icon_minibattle_coin_moon";
						}

						if ( pMiniBattleResult.resultList[0]._select == pMiniBattleResult.resultList[cnt]._select )
						{
							util.Find( goPlyer, "participant_balloon/participant_balloon_text" ).GetComponent<UILabel>().text = StringManager.Instance().GetString( "MINIBATTLE_SUCCESS_BUBBLE" );
						}
						else
						{
							util.Find( goPlyer, "participant_balloon/participant_balloon_text" ).GetComponent<UILabel>().text = StringManager.Instance().GetString( "MINIBATTLE_FAIL_BUBBLE" );
						}
					}
				}
			}

			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_participant_result" ));

			yield return StartCoroutine( ShowMoneyArrow( pMiniBattleResult ) );

			// A matching pick shows the fail reward as winnings; a miss shows the success reward
			// as the loss.
			if ( pMiniBattleResult.resultList[0]._select == _select )
			{
				util.Find( gameObject, "art_4_panel/success/text_money" ).GetComponent<UILabel>().text  = StringManager.Instance().GetStringFromMoney( _curMiniBattleFailReward, true );
				yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_success" ));
			}
			else
			{
				util.Find( gameObject, "art_4_panel/fail/text_money" ).GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney( _curMiniBattleSuccessReward, true );
				yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_both_fail" ));
			}
		}

		// Every path ends by closing, so the popup is always destroyed after the result.
		yield return StartCoroutine( Close() );
	}

	/// <summary>
	/// Plays the exit clip only if the Animation has one. It then deactivates the popup, clears it
	/// as the manager's current mini-battle popup and destroys the object.
	/// </summary>
	public IEnumerator Close()
	{
		if ( gameObject.GetComponent<Animation>().GetClip( "common_popup_out" ) )
		{
			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "common_popup_out" ));
		}

		gameObject.SetActive( false );
		_main.InGamePopupManager.ResetCurPopup( INGAME_POPUP_TYPE.MINI_BATTLE );
		Destroy( gameObject );
	}
	#endregion

	#region OnClick	
	/// <summary>
	/// Closes further input at once by disabling both colliders and stopping and hiding the
	/// countdown. It then turns the clicked object into an index: null (a timeout) picks randomly,
	/// the front coin gives 0, and anything else gives 1. It does nothing for users who may not
	/// pick.
	/// </summary>
	public void SelectCoin( GameObject obj )
	{
		if ( _isPlayer )
		{
			_goCoinFront.GetComponent<BoxCollider>().enabled = false;
			_goCoinBack.GetComponent<BoxCollider>().enabled = false;
			StopCoroutine( "CheckTime" );

			if ( _goTimeCount )
			{
				_goTimeCount.SetActive( false );
			}

			if ( obj == null )
			{
				// The integer Range excludes its upper bound, so the random pick is 0 or 1.
				StartCoroutine( SelectIndex( UnityEngine.Random.Range( 0, 2 ) ) );
			}
			else if ( obj == _goCoinFront )
			{
				StartCoroutine( SelectIndex( 0 ) );
			}
			else
			{
				StartCoroutine( SelectIndex( 1 ) );
			}
		}
	}

	/// <summary>
	/// Records the first pick only, swaps the coin effects for the selection visuals and sends the
	/// pick. In the examiner layout it waits for the hat select animation before sending; in the
	/// participant layout it sends straight away.
	/// </summary>
	public IEnumerator SelectIndex( int select )
	{
		// A second call, for example a click racing the timeout, returns here without changing
		// anything.
		if ( _select != -1 )
		{
			yield break;
		}
		_select = select;

		util.Find( gameObject, "art_4_panel/coin_front/select_coin_arrow" ).SetActive( false );
		util.Find( gameObject, "art_4_panel/coin_back/select_coin_arrow" ).SetActive( false );

		util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_appear_front" ).SetActive( false );
		util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_appear_back" ).SetActive( false );

		if ( _isExaminer )
		{
			if ( select == 0 )
			{
				util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_sellect_front" ).SetActive( true );
				util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_disappear_back" ).SetActive( true );
			}
			else
			{
				util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_sellect_back" ).SetActive( true );
				util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_disappear_front" ).SetActive( true );
			}

			yield return StartCoroutine(util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_minibattle_examiner_hat_coin_sellect" ));
		}
		else
		{
			if ( select == 0 )
			{
				util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_sellect_idle_front" ).SetActive( true );
				util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_disappear_back" ).SetActive( true );
			}
			else
			{
				util.Find( gameObject, "art_4_panel/coin_back/ingame_minibattle_coin_sellect_idle_back" ).SetActive( true );
				util.Find( gameObject, "art_4_panel/coin_front/ingame_minibattle_coin_disappear_front" ).SetActive( true );
			}
		}
		gameObject.GetComponent<Animation>().Play( "ingame_minibattle_both_hat_loading" );
		// The waiting message stays up until ProcessResult hides it when the result arrives.
		_goWaiting.SetActive( true );

		// The pick is sent to the game controller only when the local user may pick.
		if ( _isPlayer )
		{
			_main.OnMiniBattleSelect( select );
		}
	}
	#endregion
}
