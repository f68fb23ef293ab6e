/*
 * Fills a character slot. Initialize stores the character, looks up child objects by path, writes
 * the enchant value into the level label, and sets the portrait. It then shows the star group for
 * the grade: the 5-star and 4-star grades have their own objects, and every other grade uses the
 * 3-star grid.
 */
using UnityEngine;

public class GUICharacterSlot : MonoBehaviour
{
  GameObject _goStar5, _goStar4;
  UIGrid _gridStar3;
  UILabel _lblLevel;
  UISprite _spPortrait;
  Character _character;

  void InitComponent()
  {
    _goStar5 = util.Find(gameObject, "star_info/5star", false);
    _goStar4 = util.Find(gameObject, "star_info/4star", false);
    _gridStar3 = util.GetComponent<UIGrid>(gameObject, "star_info/3star", false);
    _lblLevel = util.GetComponent<UILabel>(gameObject, "name_level/Lv/level", false);
    _spPortrait = util.GetComponent<UISprite>(gameObject, "img_character", false);
  }

  public void Initialize(Character character)
  {
    _character = character;
    InitComponent();
    SetMainInfo(); 
    SetGrade();
  }

  void SetMainInfo()
  {
    _lblLevel.text = _character.enchant_value.ToString();
    UtilForNGUI.SetSprite(_spPortrait, _character.charaterInfo.largeportraitName);
  }

  void SetGrade()
  {
    _goStar5.SetActive(false);
    _goStar4.SetActive(false);
    _gridStar3.gameObject.SetActive(false);

    // Only CHARACTER_GRADE_TYPE_5_NORMAL lights the 5-star object, so any other grade falls
    // through to the 3-star grid.
    if(_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL)
    {
      _goStar5.SetActive(true);
    }
    else if (_character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
    {
      _goStar4.SetActive(true);
    }
    else
    {
      _gridStar3.gameObject.SetActive(true);
      for (int i = 0; i < 3; ++i)
      {
        Transform trn = _gridStar3.GetChild(i);
        // Stops at the first missing child when the grid has fewer than three stars.
        if (trn == null)
        {
          break;
        }

        // A star shows when its index is below the grade's integer value; a grade worth 2 shows
        // children 0 and 1 and hides 2.
        trn.gameObject.SetActive((int)_character.grade > i);
      }

      // Repositions so the grid packs the stars that are still visible.
      _gridStar3.Reposition();
    }
  }
}
