/*
 * Keeps process-wide lock flags for shop, mission and purchase buttons and builds lock overlays
 * from one prefab. AllSet sets every flag, Clear resets every flag, and ParseJson reads them from
 * a server node. MakeLockUI loads the prefab on first use, sizes its TouchBlock collider, and
 * records each overlay so DestroyMakedLockUI can remove them together. ShowPopup shows an OK popup
 * with a localized message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using GodLib;
using SimpleJSON;

public class LockButtonInfo
{
  /// <summary>
  /// Loaded by Init, or lazily by MakeLockUI while still null.
  /// </summary>
  static GameObject                    _goPrefab;
  static public bool isShopLock = false;//상단 상점버튼
  static public bool isDailyChargeLock = false;//(배팅즈온보딩)
  static public bool isJoymallLock = false;//조이몰버튼
  static public bool isMissionLock = false;//상단 미션버튼
  static public bool isBuyChannelTicketLock = false;//조이채널입장권 구매버튼
  static public bool isCharacterBuyLock = false;//상점 캐릭터구매버튼
  static public bool isSkillCardBuyLock = false;//상점 스킬카드 구매버튼
  static public bool isDiceDustBuyLock = false;//상점 주사위 가루구매버튼
  static public bool isPopupStoreLock = false;//PopupStore 버튼들
  /// <summary>
  /// Every overlay made by MakeLockUI, kept until DestroyMakedLockUI.
  /// </summary>
  static public List<GameObject> _lstGoMakedLockUI = new List<GameObject>();

  public static void Init()
  {
    _goPrefab = ResourceManager.Load("UI/Prefab/OutGame/LockUI") as GameObject;
  }

  static public void AllSet()
  {
    isShopLock = true;
    isDailyChargeLock = true;
    isJoymallLock = true;
    isMissionLock = true;
    isBuyChannelTicketLock = true;
    isCharacterBuyLock = true;
    isSkillCardBuyLock = true;
    isDiceDustBuyLock = true;
    isPopupStoreLock = true;
  }

  static public void Clear(){
    isShopLock = false;
    isDailyChargeLock = false;
    isJoymallLock = false;
    isMissionLock = false;
    isBuyChannelTicketLock = false;
    isCharacterBuyLock = false;
    isSkillCardBuyLock = false;
    isDiceDustBuyLock = false;
    isPopupStoreLock = false;
  }

  /// <summary>
  /// A null node clears every flag; otherwise each flag is true only for the value 1, and any other
  /// number leaves it unlocked.
  /// </summary>
  static public void ParseJson(JSONNode node){
    if(node == null){
      Clear();
      return;
    }
    isShopLock = node["isShopLock"].AsInt == 1 ? true : false;
    isDailyChargeLock = node["isDailyChargeLock"].AsInt == 1 ? true : false;
    isJoymallLock = node["isJoymallLock"].AsInt == 1 ? true : false;
    isMissionLock = node["isMissionLock"].AsInt == 1 ? true : false;
    isBuyChannelTicketLock = node["isBuyChannelTicketLock"].AsInt == 1 ? true : false;
    isCharacterBuyLock = node["isCharacterBuyLock"].AsInt == 1 ? true : false;
    isSkillCardBuyLock = node["isSkillCardBuyLock"].AsInt == 1 ? true : false;
    isDiceDustBuyLock = node["isDiceDustBuyLock"].AsInt == 1 ? true : false;
    isPopupStoreLock = node["isPopupStoreLock"].AsInt == 1 ? true : false;
  }

  /// <summary>
  /// Entries already destroyed elsewhere are skipped, and the list is emptied either way.
  /// </summary>
  static public void DestroyMakedLockUI(){
    for( int i = 0; i < _lstGoMakedLockUI.Count; i++){
      if( _lstGoMakedLockUI[i] != null)
      {
        GameObject.Destroy(_lstGoMakedLockUI[i]);
      }
    }
    _lstGoMakedLockUI.Clear();
  }

  static public GameObject MakeLockUI(Transform parent, int layer = -1, int blockWidth = -1, int blockHeight = -1)
  {
    if( _goPrefab == null)
    {
      Init();
    }
    //-----------------------
    GameObject makedLockUI = ResourceManager.Instantiate( _goPrefab, parent, layer);
    //-----------------------
    BoxCollider boxCollider = util.GetComponent<BoxCollider>(makedLockUI, "TouchBlock");
    Vector3 curSize = new Vector3( boxCollider.size.x, boxCollider.size.y, boxCollider.size.z);
    // Only positive sizes replace the prefab's collider extents, while the -1 defaults keep them;
    // e.g. width 200 with height -1 changes x only.
    if( blockWidth > 0)
    {
      curSize.x = blockWidth;
    }
    if( blockHeight > 0)
    {
      curSize.y = blockHeight;
    }
    boxCollider.size = curSize;
    //-----------------------
    _lstGoMakedLockUI.Add(makedLockUI); // 추후 일괄 제거를 위해서 리스트에 보관함.
    //----------------------- 
    return makedLockUI;
  }
  
  static public void ShowPopup()
  {
    PopupInfo info = new PopupInfo();
    info.popupType = PopupManager.POPUPTYPE.OK;
    info.message = StringManager.Instance().GetString("Scene_End");
    PopupManager.Instance.ShowPopup(info);
  }
}
