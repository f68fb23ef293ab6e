/*
 * Shows a skill card in the equip view. Initialize caches the star, arrow, image and label
 * children, then SetInfo shows the star object for levels 2 to 5, the localized name, a time-based
 * description and the card texture. The arrow starts hidden and is switched by SetActiveArrow.
 */
using UnityEngine;
using GodLib;


public class GUIEquipSkillCard : MonoBehaviour
{
  SkillCard _skillCard;

  GameObject _goStar5, _goStar4, _goStar3, _goStar2;
  GameObject _goArrow;
  UITexture _texImg;
  UILabel _lblName;
  UILabel _lblDesc;
 
  void InitComponent()
  {
    _goStar5 = util.Find(gameObject, "5star", false);
    _goStar4 = util.Find(gameObject, "4star", false);
    _goStar3 = util.Find(gameObject, "3star", false);
    _goStar2 = util.Find(gameObject, "2star", false);

    _goArrow = util.Find(gameObject, "ico_arrow", false);

    _texImg = util.GetComponent<UITexture>(gameObject, "IMG_SKILL", false);
    _lblName = util.GetComponent<UILabel>(gameObject, "name", false);
    _lblDesc = util.GetComponent<UILabel>(gameObject, "text", false);
  }

  public void Initialize(SkillCard skillCard)
  {
    _skillCard = skillCard;
    InitComponent();
    SetInfo();

    _goArrow.SetActive(false);
  }


  public void SetActiveArrow(bool flag)
  {
    _goArrow.SetActive(flag);
  }

  public void SetInfo()
  {
    // All four star objects are hidden first so only the one for the current level ends up
    // visible.
    _goStar5.SetActive(false);
    _goStar4.SetActive(false);
    _goStar3.SetActive(false);
    _goStar2.SetActive(false);

    GameObject goStar;
    switch (_skillCard.skillCardInfo.level)
    {
      case 5: goStar = _goStar5; break;
      case 4: goStar = _goStar4; break;
      case 3: goStar = _goStar3; break;
      case 2: goStar = _goStar2; break;
      // Any other level leaves every star hidden and returns before the name, description and
      // texture are set.
      default: MLog.LogError("Invalid skillCardInfo.level: " + _skillCard.skillCardInfo.level); return;
    }
    goStar.SetActive(true);

    string strName = StringManager.Instance().GetString(_skillCard.skillCardInfo.nameStrID);
    _lblName.text = strName;

    // The description is built for the current UTC time, so it shows the moment SetInfo ran;
    // calling SetInfo again refreshes it.
    string strDesc = StringManager.Instance().GetSkillCardDesc(_skillCard.skillCardInfo, TimeManager.GetCurrntUTCTime());
    _lblDesc.text = strDesc;

    string name = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _skillCard.skillCardInfo.spriteName);
    UtilForNGUI.SetTexture2(_texImg, name);
  }
}
