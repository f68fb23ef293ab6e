/*
 * Shows a skill card slot in the mix view, or the empty placeholder when Initialize receives null.
 * For a card it shows one star object by level, 2 to 5, and sets the card texture.
 */
using UnityEngine;
using GodLib;


public class GUIMixSkillCard : MonoBehaviour
{
  SkillCard _skillCard;

  UITexture _texImg;
  GameObject _goSkill;
  GameObject _goEmpty;
  GameObject _goStar5, _goStar4, _goStar3, _goStar2;
  
  void InitComponent()
  {
    _goSkill = util.Find(gameObject, "Skill", false);
    _goEmpty = util.Find(gameObject, "Skill_Empty", false);
    _texImg = util.GetComponent<UITexture>(gameObject, "Skill/IMG_Skill", false);

    _goStar5 = util.Find(gameObject, "Skill/star_bg/5star", false);
    _goStar4 = util.Find(gameObject, "Skill/star_bg/4star", false);
    _goStar3 = util.Find(gameObject, "Skill/star_bg/3star", false);
    _goStar2 = util.Find(gameObject, "Skill/star_bg/2star", false);
  }

  public void Initialize(SkillCard skillCard)
  {
    _skillCard = skillCard;
    InitComponent();
    SetInfo();
  }

  void SetInfo()
  {
    // A null card swaps to the empty placeholder and returns before any access to skillCardInfo.
    if (_skillCard == null)
    {
      _goSkill.SetActive(false);
      _goEmpty.SetActive(true);
      return;
    }

    _goSkill.SetActive(true);
    _goEmpty.SetActive(false);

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
      // A level outside 2 to 5 leaves all stars hidden and no texture set.
      default: MLog.LogError("Invalid skillCardInfo.level: " + _skillCard.skillCardInfo.level); return;
    }
    goStar.SetActive(true);

    string name = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _skillCard.skillCardInfo.spriteName);
    UtilForNGUI.SetTexture2(_texImg, name);
  }
}
