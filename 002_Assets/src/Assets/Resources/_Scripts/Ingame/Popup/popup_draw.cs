/*
 * Runs a draw popup in which each participant picks one face-down card and the highest revealed
 * number wins. Init builds one card per non-empty player slot, and it wires up clicks only when
 * the local user is one of those players. Show plays the intro and starts a countdown for that
 * user. Clicks and timeouts go to ingame_main, which calls ProcessSelectIndex once per player to
 * fill _selectIdxDic. ProcessResult then reads that map to reveal the numbers, plays the win
 * animation on the top card and closes, so it must run only after every player who has a number
 * has been processed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 팝업 드로우 관리 스크립트

public class popup_draw : MonoBehaviour
{
    private ingame_main _main;

    private GameObject _goTimeCount;

    /// <summary>
    /// True when the local user owns one of the draw slots; it gates the click handlers, the prompt
    /// text and the countdown.
    /// </summary>
    private bool _isPlayer;
    /// <summary>
    /// Set only by ProcessSelectIndex for the local user; after that, SelectCard ignores any
    /// further clicks.
    /// </summary>
    private bool _isSelectEnd;

    /// <summary>
    /// Filled from index 0 up to the number of participants; entries past that stay null.
    /// </summary>
    private GameObject[] selectCard = new GameObject[4];
    /// <summary>
    /// Maps each player ID to the card index that player chose; Add throws if the same player is
    /// processed twice.
    /// </summary>
    private Dictionary<long, int> _selectIdxDic = new Dictionary<long, int>();


    /// <summary>
    /// 초기화 함수
    /// </summary>
    /// <param name="main">인게임 매인</param>
    /// <param name="pDraw">드로우 패킷</param>
    public void Init(ingame_main main, P_GC_DRAW pDraw)
    {
        _main = main;

        // Counts the non-empty slots, where -1 marks an empty one; the cards are packed, so
        // players in slots 0, 2 and 3 get cards 0 to 2.
        int cnt = 0;
        for (int i = 0; i < 4; ++i)
        {
            if (pDraw.drawPlayerIDList[i] != -1)
            {
                ++cnt;
                if (GameGlobal.Instance().IsOwner(pDraw.drawPlayerIDList[i]))
                    _isPlayer = true;
            }
        }

        for (int i = 0; i < cnt; ++i)
        {
            string cardName = "";
            // Three participants use their own set of anchor names; any other count uses
            // draw_card_N.
            if (cnt == 3)
                cardName = string.Format("draw_card_3p_{0}", i);
            else
                cardName = string.Format("draw_card_{0}", i);

            GameObject pos = util.FindChildRecursive(transform, cardName).gameObject;
            selectCard[i] = NGUITools.AddChild(pos, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_DRAW_CARD"));
            if (_isPlayer)
            {
                UIEventTrigger evt = selectCard[i].AddComponent<UIEventTrigger>();
                EventDelegate eventDelegate = new EventDelegate();
                // Bound by method name, so SelectCard must stay public under this name and take a
                // single GameObject parameter.
                eventDelegate.Set(this, "SelectCard");
                eventDelegate.parameters[0] = util.MakeParameter(selectCard[i], typeof(GameObject));
                evt.onClick.Add(eventDelegate);

                // The prompt label is rewritten on every card pass with the same text, which is
                // chosen by whether the local user takes part.
                util.Find(gameObject, "text_select").GetComponent<UILabel>().text = StringManager.Instance().GetString("s2322");
            }
            else
            {
                util.Find(gameObject, "text_select").GetComponent<UILabel>().text = StringManager.Instance().GetString("s2323");
            }

            selectCard[i].GetComponent<Animation>().Play("ingame_popup_draw_card_on_sellect");
        }
    }

    public IEnumerator Show()
    {
        _main.ActiveBaseUI(false);

        // The countdown starts only after the intro animation has finished.
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_in"));

        if (_isPlayer)
            StartCoroutine("CheckTime");

        yield break;
    }

    private IEnumerator CheckTime()
    {
        UILabel timeLable = null;

        {
            Transform transformTimeCount = util.FindChildRecursive(transform, "time_count");
            if (transformTimeCount)
            {
                _goTimeCount = NGUITools.AddChild(transformTimeCount.gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_TIME_COUNT"));
                GameObject goTimeNum = util.FindChildRecursive(_goTimeCount.transform, "time_num").gameObject;
                timeLable = goTimeNum.GetComponent<UILabel>();
            }
        }

        int limitTime = _main.MapLogicInfo.normalPopupTime;
        while (true)
        {
            // Shows the value before decrementing it: with normalPopupTime 3 it displays 3, 2, 1
            // and 0, one second apart, and exits after showing 0 without a final wait.
            timeLable.text = limitTime.ToString();	//	1초 지날때 사운드 재생
            --limitTime;

            SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/FX_Timer" });

            if (limitTime < 0)
                break;

            yield return new WaitForSeconds(1);
        }

        // A timeout reports index -1 to ingame_main, meaning no card was chosen.
        _main.OnSelectDrawCardIdx(-1);
        yield break;
    }

    /// <summary>
    /// UIEventTrigger 카드 버튼 클릭
    /// </summary>
    public void SelectCard(GameObject obj)
    {
        // A click only resolves to an index here; the selection takes effect when ingame_main
        // calls ProcessSelectIndex.
        if (_isSelectEnd) return;
        for (int i = 0; i < 4; ++i)
        {
            if (selectCard[i] == obj)
            {
                _main.OnSelectDrawCardIdx(i);
                break;
            }
        }
    }

    /// <summary>
    /// 선택한 카드 번호를 연출 보여주기
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="idx"></param>
    public void ProcessSelectIndex(long playerID, int idx)
    {
        // Only the local user's own pick stops the timer and locks input; other players' picks are
        // just displayed.
        if (_isPlayer && GameGlobal.Instance().IsOwner(playerID))
        {
            StopCoroutine("CheckTime");

            if (_goTimeCount != null)
                _goTimeCount.SetActive(false);

            _isSelectEnd = true;
            util.Find(selectCard[idx], "card/img_select_bg").SetActive(true);
            util.Find(selectCard[idx], "HUD/img_name_bar_select").SetActive(true);
            util.Find(gameObject, "text_select").SetActive(false);
        }
        // Recorded for every player so that ProcessResult can map each player's drawn number to
        // the card that player chose.
        _selectIdxDic.Add(playerID, idx);

        GamePlayer player = _main.GetPlayInfo(playerID);
        util.Find(selectCard[idx], "HUD/name_bar/text_player_name").GetComponent<UILabel>().text = Utility.ByteToString(player.UserInfo.nickName, -1);
        util.Find(selectCard[idx], "HUD/shadow").GetComponent<UISprite>().color = player.ColorSet.portraitFrame.rgbColor;



        ITEM_CHARACTER character;
        // If the character data is missing, the method returns here, leaving the portrait, the
        // name-bar colors and the selection animation unapplied.
        if (!DataManager.instance.GetItemInfo(player.EquipInfo.character.iteminfo_char_ID, out character))
            return;
        util.Find(selectCard[idx], "HUD/img_portrait").GetComponent<UITexture>().mainTexture = ResourceManager.Load(string.Format("Sprite/ingame_portrait/{0}", character.portraitName)) as Texture;

        if (!DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
        {
            util.Find(selectCard[idx], "HUD/name_bar/img_name_bar").gameObject.GetComponent<UISprite>().color = player.ColorSet.drawNameFrame.rgbColor;
            util.Find(selectCard[idx], "HUD/bg_character").GetComponent<UISprite>().color = player.ColorSet.portraitBg.rgbColor;
        }
        else
        {
            util.Find(selectCard[idx], "HUD/name_bar/img_name_bar").gameObject.GetComponent<UISprite>().color = player.ColorSet.drawNameFrame.rgbColor;
            util.Find(selectCard[idx], "HUD/bg_character").GetComponent<UISprite>().color = player.ColorSet.portraitBg.rgbColor;
        }

        selectCard[idx].GetComponent<Animation>().Play("ingame_popup_draw_card_sellect");
    }

    public IEnumerator ProcessResult(P_GC_DRAW_RESULT pDrawResult)
    {
        int maxNumCardIdx = 0;
        int maxNum = 0;

        // maxNumCardIdx is still 0 here, so this waits for the length of card 0's selection clip
        // before revealing the numbers.
        yield return new WaitForSeconds(selectCard[maxNumCardIdx].GetComponent<Animation>()["ingame_popup_draw_card_sellect"].length);

        int iter = 0;
        while (iter < 4)
        {
            // Slots are read in the packet's player order, not in card order; -1 marks a slot with
            // no number.
            int curNum = pDrawResult.drawCardNumList[iter];
            if (curNum != -1)
            {
                int curCardIdx = _selectIdxDic[pDrawResult.drawPlayerIDList[iter]];
                GameObject goTextNum = util.Find(selectCard[curCardIdx], "card/img_card_front/text_num");
                goTextNum.SetActive(true);
                goTextNum.GetComponent<UILabel>().text = (curNum).ToString();
                // The strict comparison keeps the first slot on a tie, so numbers 5, 9, 9 pick the
                // second slot's card; if no number is above 0, the winner stays card 0.
                if (maxNum < curNum)
                {
                    maxNum = curNum;
                    maxNumCardIdx = curCardIdx;
                }
            }
            ++iter;
        }

        Dictionary<long, int>.ValueCollection.Enumerator iterSelectCard = _selectIdxDic.Values.GetEnumerator();
        while (iterSelectCard.MoveNext())
        {
            selectCard[iterSelectCard.Current].GetComponent<Animation>().Play("ingame_popup_draw_card_result");
        }

        // Waits only for the length of the winning card's result clip before playing its win
        // animation.
        yield return new WaitForSeconds(selectCard[maxNumCardIdx].GetComponent<Animation>()["ingame_popup_draw_card_result"].length);


        yield return StartCoroutine(util.WaitAnimation(selectCard[maxNumCardIdx].GetComponent<Animation>(), "ingame_popup_draw_card_result_win"));
        StartCoroutine(Close());
    }

    /// <summary>
    /// 팝업 닫기
    /// </summary>
    private IEnumerator Close()
    {
        // Releases the manager's current-popup slot first; the object is destroyed at the end, so
        // this popup is never reused.
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.DRAW);

        // The out animation is optional; without that clip, the popup closes at once.
        if (gameObject.GetComponent<Animation>().GetClip("common_popup_out"))
            yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));
        gameObject.SetActive(false);

        Destroy(gameObject);
    }
}
