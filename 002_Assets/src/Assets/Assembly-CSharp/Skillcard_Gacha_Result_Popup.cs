/*
 * Shows the result of a skill-card gacha draw. SetPopupArg stores the ARG, places one large card
 * prefab per drawn card on pivot slots chosen by the card count, then starts CoPlay, which skins
 * the pack models, plays the opening animation and sound, and leaves the cards face down. Card
 * taps, or the all-view button (which the back button also triggers), flip cards through
 * ProcessCardClick, which records flipped slots in _overturnCard. When every used slot is flipped,
 * the close button and optionally the one-more button appear, and the back button is rebound to
 * confirm. Only the confirm path runs the popup's ok action.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skillcard_Gacha_Result_Popup : POPUP_Base
{
  /// <summary>
  /// Popup arguments. The count of _LstSkillCard drives slot layout, animation and sound, and must
  /// be 1 to 5 because _dicSlotNums only has those keys. When _ShopInfo is null, the premium look
  /// and the default class choice are used.
  /// </summary>
  public struct ARG
  {
    public bool _OneMore;
    public SHOP_INFO _ShopInfo;
    public List<SkillCard> _LstSkillCard;
    public int _productID;
    public int _SkillcardTicketItemInfoID;
  }

  /// <summary>
  /// A sell_ItemType equal to this selects the unique pack material, the gold effect, the gold-egg
  /// HUD refresh and the shop's own limitClass.
  /// </summary>
  private const int SPECIAL_SELL_ITEM_TYPE = 20;
  private const int MIN_DISPLAY_CLASS_TYPE = 1;
  /// <summary>
  /// A display class read from the ticket is accepted only in the range [1, 8), that is 1 to 7.
  /// </summary>
  private const int MAX_DISPLAY_CLASS_TYPE = 8;
  private const int NO_LIMIT_CLASS_TYPE = 0;
  private const int LOCAL_LANG_TYPE = 0;
  /// <summary>
  /// When _productID equals this, Close also finishes the custom game-guide step.
  /// </summary>
  private const int TUTORIAL_GACHA_PRODUCT_ID = -1;

  private ARG _arg;

  /// <summary>
  /// Five card pivots indexed 0 to 4. _overturnCard[slot] becomes true once that pivot's card has
  /// been flipped.
  /// </summary>
  private GameObject[] _pivotAnis = new GameObject[5];
  private bool[] _overturnCard = new bool[5];

  private GameObject _goBtnClose;
  private GameObject _goBtnAllView;
  private GameObject _goBtnOneMore;

  private GameObject _goEffectPack5;
  private GameObject _goEffectPack1;
  private GameObject _goEffectBlue;
  private GameObject _goEffectGold;
  private GameObject _goEffectPupple;

  private UILabel _lblOneMorePrice;
  private UITexture _texOneMoreIco;

  private GameObject _goBackGround;

  /// <summary>
  /// Maps a card count to the pivot slots it uses, centring small draws: 1 gives {2}, 2 gives
  /// {1,2}, 3 gives {1,2,3}, 4 gives {0..3} and 5 gives {0..4}. The i-th card in _LstSkillCard goes
  /// to the i-th slot of the list.
  /// </summary>
  private Dictionary<int, List<int>> _dicSlotNums = new Dictionary<int, List<int>>();

  /// <summary>
  /// Top and bottom meshes of the five-pack and one-pack models, which all get the same pack
  /// material. _skinnedMeshRenderer_Class holds the class label mesh of each pack.
  /// </summary>
  private SkinnedMeshRenderer[] _skinnedMeshRenderer = new SkinnedMeshRenderer[4];
  private SkinnedMeshRenderer[] _skinnedMeshRenderer_Class = new SkinnedMeshRenderer[2];

  private GameObject _goHologramDesc;
  /// <summary>
  /// Turns the hologram description on at most once, on the first event card flipped.
  /// </summary>
  private bool _hologramDescShown = false;

  protected override void Awake()
  {
    // Set before base.Awake runs; this popup looks up its own objects and wires its handlers in
    // InitComponent.
    _BindComponent = false;
    
    base.Awake();
  }

  /// <summary>
  /// Finds children by fixed hierarchy paths, fills the slot table and wires the click handlers. It
  /// must run only once, because a second _dicSlotNums.Add with the same keys would throw.
  /// </summary>
  void InitComponent()
  {
    for(int i = 0; i < _pivotAnis.Length; ++i)
    {
      _pivotAnis[i] = util.Find(gameObject, string.Format("art_cam_3/Anchor/card/pivot_{0}/card_ani", i+1));
    }

    _goBtnClose = util.Find(gameObject, "art_cam_3/Anchor/btn_close");
    _goBtnAllView = util.Find(gameObject, "art_cam_3/Anchor/btn_all_view");
    _goBtnOneMore = util.Find(gameObject, "art_cam_3/Anchor/btn_one_more");

    _lblOneMorePrice = util.GetComponent<UILabel>(gameObject, "art_cam_3/Anchor/btn_one_more/price/lblValue");
    _texOneMoreIco = util.GetComponent<UITexture>(gameObject, "art_cam_3/Anchor/btn_one_more/price/ico_coin");

    _skinnedMeshRenderer[0] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_top");
    _skinnedMeshRenderer[1] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_bottom");
    _skinnedMeshRenderer[2] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_top");
    _skinnedMeshRenderer[3] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_bottom");

    _skinnedMeshRenderer_Class[0] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_one_box1/skill_card_ani/skillcard_pack_class");
    _skinnedMeshRenderer_Class[1] = util.GetComponent<SkinnedMeshRenderer>(gameObject, "art_cam_2/skillcard_five_box1/skill_card_ani/skillcard_pack_class");

    _goEffectPack1 = util.Find(gameObject, "art_cam_2/skillcard_one_box1");
    _goEffectPack5 = util.Find(gameObject, "art_cam_2/skillcard_five_box1");
    _goEffectBlue = util.Find(gameObject, "art_cam_2/skillcard_box_blue_eff");
    _goEffectGold = util.Find(gameObject, "art_cam_2/skillcard_box_gold_eff");
    _goEffectPupple = util.Find(gameObject, "art_cam_2/skillcard_box_purple_eff");
    _goHologramDesc = util.Find(gameObject, "art_cam_3/Anchor/text");

    List<int> oneList = new List<int>();
    oneList.Add(2);

    List<int> twoList = new List<int>();
    twoList.Add(1);
    twoList.Add(2);

    List<int> threeList = new List<int>();
    threeList.Add(1);
    threeList.Add(2);
    threeList.Add(3);

    List<int> fourList = new List<int>();
    fourList.Add(0);
    fourList.Add(1);
    fourList.Add(2);
    fourList.Add(3);

    List<int> fiveList = new List<int>();
    fiveList.Add(0);
    fiveList.Add(1);
    fiveList.Add(2);
    fiveList.Add(3);
    fiveList.Add(4);

    _dicSlotNums.Add(1, oneList);
    _dicSlotNums.Add(2, twoList);
    _dicSlotNums.Add(3, threeList);
    _dicSlotNums.Add(4, fourList);
    _dicSlotNums.Add(5, fiveList);

    // Each card back passes its own pivot index (0 to 4) to ProcessCardClick.
    UIEventListener.Get(util.Find(_pivotAnis[0], "img_skillcard_back")).onClick = OnButton_btn_card_0;
    UIEventListener.Get(util.Find(_pivotAnis[1], "img_skillcard_back")).onClick = OnButton_btn_card_1;
    UIEventListener.Get(util.Find(_pivotAnis[2], "img_skillcard_back")).onClick = OnButton_btn_card_2;
    UIEventListener.Get(util.Find(_pivotAnis[3], "img_skillcard_back")).onClick = OnButton_btn_card_3;
    UIEventListener.Get(util.Find(_pivotAnis[4], "img_skillcard_back")).onClick = OnButton_btn_card_4;

    UIEventListener.Get(_goBtnClose).onClick = OnButton_btn_confirm;
    UIEventListener.Get(_goBtnAllView).onClick = OnButton_btn_allview;
    UIEventListener.Get(_goBtnOneMore).onClick = OnButton_btn_onemore;
  }

  public override void Initialize()
  {
    base.Initialize();

    InitComponent();
    
    // All buttons stay hidden until the opening animation ends and the cards are flipped.
    _goBtnAllView.SetActive(false);
    _goBtnOneMore.SetActive(false);
    _goBtnClose.SetActive(false);

    // The back button acts as all-view. Wait stays true until CoPlay clears it, and CoPlay does so
    // only when the all-view button is shown.
    BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_allview", 0);
    BackButtonController.instance.Wait = true;
  }

  public override void OnInitialized()
  {
    base.OnInitialized();
  }

  /// <summary>
  /// The argument must be a boxed ARG, otherwise the cast throws. SetInfo uses the pivots found in
  /// InitComponent, so Initialize has to have run first.
  /// </summary>
  public override void SetPopupArg(object arg)
  {
    base.SetPopupArg(arg);

    _arg = (ARG)GetPopupArg();

    SetInfo();
  }

  void SetInfo()
  {
    if ( _arg._ShopInfo != null )
    {
      // The special type refreshes the gold-egg counter; other shop purchases refresh cash and
      // gold.
      if( _arg._ShopInfo.sell_ItemType == SPECIAL_SELL_ITEM_TYPE )
      {
        GUIManager.Instance.UpdateHudGoldEgg();
      }
      else
      {
        GUIManager.Instance.UpdateHudCash();
        GUIManager.Instance.UpdateHudGold();
      }
    }

    // Creates one prefab instance per card, parented to its slot pivot on the pivot's layer. The
    // item's collider is disabled, so the item itself takes no clicks.
    GameObject goSkillCardItem = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List") as GameObject;

    for( int i = 0 ; i < _arg._LstSkillCard.Count ; ++ i )
    {
      // Example: with 3 cards, _dicSlotNums[3] is {1,2,3}, so card 0 goes on pivot 1 and card 2 on
      // pivot 3.
      int slot = _dicSlotNums[_arg._LstSkillCard.Count][i];
      GameObject go = ResourceManager.Instantiate(goSkillCardItem, _pivotAnis[slot].transform, _pivotAnis[slot].gameObject.layer) as GameObject;
      ITEM_skillcard_large_list script = go.AddComponent<ITEM_skillcard_large_list>();

      GUIskill.SkillCardItem skillCardItem = new GUIskill.SkillCardItem();
      skillCardItem.Add(_arg._LstSkillCard[i]);

      script.Initialize(skillCardItem, slot);
      script.gameObject.GetComponent<Collider>().enabled = false;
    }

    // Stopping by name first keeps a repeated SetPopupArg from running two opening sequences at
    // once. The string form of StartCoroutine is what lets StopCoroutine find it by name.
    StopCoroutine("CoPlay");
    StartCoroutine("CoPlay");
  }

  IEnumerator CoPlay()
  {
    string materialName = GetMaterialName();
    GameObject goEffect = GetEffectGameObject();

    goEffect.SetActive(true);

    // Any draw with more than one card uses the five-pack model.
    if( _arg._LstSkillCard.Count > 1 )
      _goEffectPack5.SetActive(true);
    else
      _goEffectPack1.SetActive(true);

    // The class comes from the ticket's gachabox_displayResource, parsed as an integer, when it
    // falls in 1 to 7. Otherwise, or when there is no ticket, GetClassType decides. int.Parse
    // throws on non-numeric text.
    Define.CLASS_TYPE classType = Define.CLASS_TYPE.ROOKIE;
    ITEM_SKILLCARD_TICKET itemSkillcardTicket = null;
    DataManager.instance.GetItemInfo(_arg._SkillcardTicketItemInfoID, out itemSkillcardTicket);
    if (itemSkillcardTicket != null)
    {
      Define.CLASS_TYPE gachaDisplayClassType = (Define.CLASS_TYPE)int.Parse(itemSkillcardTicket.gachabox_displayResource);
      if ((int)gachaDisplayClassType >= MIN_DISPLAY_CLASS_TYPE &&
          (int)gachaDisplayClassType < MAX_DISPLAY_CLASS_TYPE)
        classType = gachaDisplayClassType;
      else
        classType = GetClassType();
    }
    else
      classType = GetClassType();

    Material material = ResourceManager.Load(materialName, typeof(Material)) as Material;

    // Example: premium pack with class ROOKIE loads the texture
    // "Model/skillcard_pack/Materials/skillcard_pack_premium_rookie".
    material.mainTexture = ResourceManager.Load(materialName + "_" + classType.ToString().ToLower()) as Texture;

    for( int i = 0 ; i < _skinnedMeshRenderer.Length ; ++ i )
    {
      _skinnedMeshRenderer[i].material = material;
    }

    // The class label material is per class, and its texture is per language. LangType 0 uses the
    // "local" suffix, and other languages use their language name. The "_A" texture is set as the
    // alpha mask.
    materialName = "Model/skillcard_pack/Materials/skillcard_pack_class_" + classType.ToString().ToLower();
    material = ResourceManager.Load(materialName, typeof(Material)) as Material;
    string langType = (int)ResourceManager.LangType == LOCAL_LANG_TYPE ? "local" : ResourceManager.GetLanguage(ResourceManager.LangType);

    material.mainTexture = ResourceManager.Load(materialName + "_" + langType) as Texture;
    NgMaterial.SetMaskTexture(material, true, ResourceManager.Load(materialName + "_" + langType + "_A") as Texture);

    for( int i = 0 ; i < _skinnedMeshRenderer_Class.Length ; ++ i )
    {
      _skinnedMeshRenderer_Class[i].material = material;
    }
             
    // Effects volume is lowered to 0.2 during the opening and raised to 0.6 once the animation
    // ends.
    SoundManager.instance.SetVolume(0.2f);
    string sound = GetSoundName();
    SoundManager.instance.Play(new SoundInfo { soundName = sound, isBGM = false });

    string anim = GetAniName();

    // Waits for the count-specific opening animation on this object's Animation before enabling
    // any interaction.
    yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), anim));
    
    SoundManager.instance.SetVolume(0.6f);

    // All-view appears only for multi-card draws, so a single card must be tapped. The back button
    // is released only when all-view is visible.
    _goBtnAllView.SetActive(_arg._LstSkillCard.Count > 1);
    if( _goBtnAllView.activeInHierarchy )
      BackButtonController.instance.Wait = false;
    for( int i = 0; i < _arg._LstSkillCard.Count; ++i )
    {
      int slot = _dicSlotNums[_arg._LstSkillCard.Count][i];
      // Puts each used pivot into its idle pose and turns on the special idle effect where the
      // pivot has one.
      _pivotAnis[slot].GetComponent<Animation>().Play("skillcard_gacha_skillcard_large_list_idle");
      Transform tr = _pivotAnis[slot].transform.Find("eff_skillcard_gacha_special_idle");
      if( tr != null )
      {
        tr.gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// A special-type shop returns the shop's limitClass. A shop with limitClass 0 returns the
  /// highest_package_class from the ticket info for the current class. Otherwise, including when
  /// there is no shop, the current class is returned.
  /// </summary>
  Define.CLASS_TYPE GetClassType()
  {
    if (_arg._ShopInfo != null &&
        _arg._ShopInfo.sell_ItemType == SPECIAL_SELL_ITEM_TYPE)
      return _arg._ShopInfo.limitClass;
    else if (_arg._ShopInfo != null && (int)_arg._ShopInfo.limitClass == NO_LIMIT_CLASS_TYPE)
    {
      CLASS_TICKET_INFO classTicketInfo = DataManager.instance._classTicketInfoList[GameGlobal.Instance().GetCurClassType()];
      return (Define.CLASS_TYPE)classTicketInfo.highest_package_class;
    }
    else
    {
      return GameGlobal.Instance().GetCurClassType();
    }
  }

  string GetMaterialName()
  {
    if( _arg._ShopInfo != null &&
      _arg._ShopInfo.sell_ItemType == SPECIAL_SELL_ITEM_TYPE )
      return "Model/skillcard_pack/Materials/skillcard_pack_unique";

    return "Model/skillcard_pack/Materials/skillcard_pack_premium";
  }

  /// <summary>
  /// Grade 1 for the special sell type, otherwise 0. The grade picks the effect and the sound.
  /// </summary>
  int GetGrade()
  {
    if( _arg._ShopInfo != null &&
      _arg._ShopInfo.sell_ItemType == SPECIAL_SELL_ITEM_TYPE )
      return 1;

    return 0;
  }

  GameObject GetEffectGameObject()
  {
    int grade = GetGrade();
    if( grade == 0 )
      return _goEffectBlue;
    else
      return _goEffectGold;
  }

  /// <summary>
  /// A single card always plays Buy1. Multi-card draws play Buy2 at grade 0 and Buy3 at grade 1.
  /// </summary>
  string GetSoundName()
  {
    int grade = GetGrade();
    if( grade == 0 )
    {
      if( _arg._LstSkillCard.Count == 1 )
        return "Sound/FX_Skillcard_Buy1";
      else
        return "Sound/FX_Skillcard_Buy2";
    }
    else
    {
      if( _arg._LstSkillCard.Count == 1 )
        return "Sound/FX_Skillcard_Buy1";
      else
        return "Sound/FX_Skillcard_Buy3";
    }
  }

  /// <summary>
  /// Turns the count into a word, for example 3 gives "skillcard_gacha_card_three". Counts outside
  /// 2 to 5 fall back to "one".
  /// </summary>
  string GetAniName()
  {
    string aniSlot = "one";

    if( _arg._LstSkillCard.Count == 2 )
      aniSlot = "two";
    else if( _arg._LstSkillCard.Count == 3 )
      aniSlot = "three";
    else if( _arg._LstSkillCard.Count == 4 )
      aniSlot = "four";
    else if( _arg._LstSkillCard.Count == 5 )
      aniSlot = "five";

    int maxlevel = 0;
    for( int i = 0 ; i < _arg._LstSkillCard.Count ; ++ i )
    {
      if( _arg._LstSkillCard[i].skillCardInfo.level > maxlevel )
        maxlevel = _arg._LstSkillCard[i].skillCardInfo.level;
    }

    string aniName = string.Format("skillcard_gacha_card_{0}", aniSlot);

    return aniName;
  }

  /// <summary>
  /// The ok action runs only when bFinishAll is true, which is the confirm path. One-more and a
  /// missing gacha screen close without it.
  /// </summary>
  void Close(bool bFinishAll)
  {
    if( _arg._productID == TUTORIAL_GACHA_PRODUCT_ID )
    {
      GameGuideManager.Instance().OnFinishTypeCustom();
    }

    if( bFinishAll && _PopupInfo.okAction != null )
      _PopupInfo.okAction();

    PopupManager.ClosePopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SKILLCARD_GACHA_RESULT }, gameObject, false);
  }

  /// <summary>
  /// Checks only the slots used by this draw; unused pivots are ignored.
  /// </summary>
  bool IsOverturnAll()
  {
    for( int i = 0; i < _arg._LstSkillCard.Count; ++i )
    {
      int slot = _dicSlotNums[_arg._LstSkillCard.Count][i];
      if( _overturnCard[slot] == false )
        return false;
    }

    return true;
  }

  /// <summary>
  /// clickIndex is a pivot slot; its position in the slot list gives the card index. Example: with
  /// 2 cards, clickIndex 2 in {1,2} is position 1, so it is the second card. Clicking a flipped
  /// card again replays its animation.
  /// </summary>
  void ProcessCardClick(int clickIndex, bool playSound)
  {
    int starCount = 0;

    List<int> listIndex = _dicSlotNums[_arg._LstSkillCard.Count];

    int redrawScrollListIndex = -1;

    for( int i = 0 ; i < listIndex.Count ; ++ i )
    {
      if( listIndex[i] == clickIndex )
      {
        redrawScrollListIndex = i;
        break;
      }
    }

    if( _hologramDescShown == false && _arg._LstSkillCard[redrawScrollListIndex].IsEventCard() )
    {
      _hologramDescShown = true;
      _goHologramDesc.SetActive(true);
    }

    // The card level picks the open animation, for example level 4 plays
    // "skillcard_gacha_skillcard_large_list_4star_open".
    starCount = _arg._LstSkillCard[redrawScrollListIndex].skillCardInfo.level;

    string aniName = string.Format("skillcard_gacha_skillcard_large_list_{0}star_open", starCount);
    _pivotAnis[clickIndex].GetComponent<Animation>().Play(aniName);

    if(playSound)SoundManager.instance.Play(new SoundInfo { soundName = "Sound/FX_Skillcard_Get1", isBGM = false });

    _overturnCard[clickIndex] = true;
   
    // Runs once the last card is flipped. The back button becomes confirm, all-view is swapped for
    // close, and one-more shows an icon for the shop's sell item type and the CalcGradualSellValue
    // price formatted with group separators, for example 12000 as "12,000".
    if (IsOverturnAll())
    {
      BackButtonController.instance.SetComponentEvent(this, "OnButton_btn_confirm");
      
      _goBtnAllView.SetActive(false);
      _goBtnClose.SetActive(true);
      if (_arg._OneMore)
      {
        _goBtnOneMore.SetActive(true);
        string Ico = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_arg._ShopInfo.sell_ItemType);
        UtilForNGUI.SetTexture2(_texOneMoreIco, Ico);
        _lblOneMorePrice.text = GameGlobal.Instance().CalcGradualSellValue(_arg._ShopInfo).ToString("N0");
      }
    }
  }

  void OnButton_btn_confirm(GameObject go)
  {
    // Confirm does nothing until every card is flipped. It then refreshes the skill inventory if
    // the current root UI has a GUIskill.
    if (IsOverturnAll() == false) return;

    GUIskill guiSkill = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill>();
    if (guiSkill != null)
      guiSkill.RefreshInventory(true);

    Close(true);
  }

  /// <summary>
  /// Plays one batch sound and flips the remaining cards with playSound false, so no per-card sound
  /// is added.
  /// </summary>
  void OnButton_btn_allview(GameObject go)
  {
    SoundManager.instance.Play(new SoundInfo { soundName = "Sound/FX_Skillcard_Get2", isBGM = false });

    for( int i = 0; i < _arg._LstSkillCard.Count; ++i )
    {
      int slot = _dicSlotNums[_arg._LstSkillCard.Count][i];
      if( _overturnCard[slot] == true ) continue;

      ProcessCardClick(slot, false);
    }

  }

  /// <summary>
  /// Without the gacha screen as root UI it only closes. With _IsRedraw set it redraws at once.
  /// Otherwise an OK/Cancel popup with the item name and buy prompt appears, and only OK redraws
  /// and closes.
  /// </summary>
  void OnButton_btn_onemore(GameObject go)
  {
    var guiSkill_gacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill_gacha>();
    if (guiSkill_gacha == null) { Close(false); return; }

    if (guiSkill_gacha._IsRedraw)
    {
      guiSkill_gacha.RedrawByPopupResult(_arg._productID);
      Close(false);
    }
    else
    {
      //확인 팝업
      var itemName = StringManager.Instance().GetString(_arg._ShopInfo.nameIndex);
      var confimationString = StringManager.Instance().GetString("s_buy_popup");
      var message = string.Format("{0}\n{1}", itemName, confimationString);

      PopupManager.ShowPopupEx(new PopupInfo
      {
        okAction = () =>
        {
          guiSkill_gacha.RedrawByPopupResult(_arg._productID);
          Close(false);
        }
        ,
        popupType = PopupManager.POPUPTYPE.OKCANCEL,
        message = message
      });
    }
  }

  /// <summary>
  /// Each card handler passes its fixed pivot index with sound enabled.
  /// </summary>
  void OnButton_btn_card_0(GameObject go)
  {
    ProcessCardClick(0, true);
  }

  void OnButton_btn_card_1(GameObject go)
  {
    ProcessCardClick(1, true);
  }

  void OnButton_btn_card_2(GameObject go)
  {
    ProcessCardClick(2, true);
  }

  void OnButton_btn_card_3(GameObject go)
  {
    ProcessCardClick(3, true);
  }

  void OnButton_btn_card_4(GameObject go)
  {
    ProcessCardClick(4, true);
  }
}
