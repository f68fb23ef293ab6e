/*
 * Builds one row of a character book popup for a single character item ID. Initialize caches the
 * grid and labels and fills the name and description from the item table. It then finds the book
 * entry for that ID and clones the supplied prefab once per grade, from max_grade down to
 * min_grade. Each clone gets an ITEM_character_small_list showing a character built at that grade
 * and is kept in _LstSmallItem. The cell is covered unless the player owns the character at that
 * grade or higher. Clicks on any cell go back to the owning popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ITEM_character_popup_book_list : MonoBehaviour
{
    Character_Book_Popup _owner = null;

    int _itemInfoID = -1;
    private UIGrid _grid = null;
    private UILabel _lblName = null;
    private UILabel _lblDesc = null;

    public List<ITEM_character_small_list> _LstSmallItem = new List<ITEM_character_small_list>();

    /// <summary>
    /// Child paths are relative to this object, so the prefab must keep Panel/grid, name and
    /// character_info. Initialize calls this before anything reads these fields.
    /// </summary>
    private void InitComponent()
    {
        _grid = util.GetComponent<UIGrid>(this.gameObject, "Panel/grid");
        _lblName = util.GetComponent<UILabel>(this.gameObject, "name");
        _lblDesc = util.GetComponent<UILabel>(this.gameObject, "character_info");
    }

    /// <summary>
    /// Order matters: components are cached first, then the labels are filled, then the grade cells
    /// are built. The owner is the popup that receives every cell click.
    /// </summary>
    public void Initialize(
        Character_Book_Popup owner,
        int characterInfoID,
        Object objCharacterSmallList
    )
    {
        InitComponent();
        _owner = owner;
        _itemInfoID = characterInfoID;

        SetInfo();
        LoadItem(objCharacterSmallList);
    }

    private void SetInfo()
    {
        ITEM_CHARACTER itemCharacter = DataManager.instance._itemCharacterMap[_itemInfoID];

        _lblName.text = StringManager.Instance().GetString(itemCharacter.nameIndex);
        _lblDesc.text = StringManager.Instance().GetString(itemCharacter.explainIndex);
    }

    private void LoadItem(
        Object objCharacterSmallList
    )
    {
        // Takes the first entry in the book list whose iteminfo_id matches. With no match it logs
        // and returns before any cell exists, leaving _LstSmallItem empty. An entry must also
        // exist in the ability map, even though the loop below does not read it.
        CharacterBookInfo characterBookInfo = null;

        for (int i = 0; i < DataManager.instance._characterBookInfoList.Count; ++i)
        {
            if (DataManager.instance._characterBookInfoList[i].iteminfo_id != _itemInfoID)
            {
                continue;
            }
            characterBookInfo = DataManager.instance._characterBookInfoList[i];
            break;
        }

        if (characterBookInfo == null)
        {
            GodLib.MLog.LogError("CharacterBookInfo is null. _itemInfoID : " + _itemInfoID);
            return;
        }

        if (!DataManager.instance._characterAbilityMap.ContainsKey(_itemInfoID))
        {
            GodLib.MLog.LogError("_characterAbilityMap is null. _itemInfoID : " + _itemInfoID);
            return;
        }

        // Runs from max_grade down to min_grade, one cell per grade; min 2 and max 4 give grades
        // 4, 3 and 2. Because it counts down, a max_grade of 8 or more hits the break on its first
        // pass, and no cells are made.
        for (int index = characterBookInfo.max_grade; index >= characterBookInfo.min_grade; --index)
        {
            if (index >= 8)
            {
                GodLib.MLog.LogError("abilityInfo is null. index : " + index);
                break;
            }

            // The enchant row is picked by grade. The cell shows a synthetic character at that
            // grade whose enchant_value is one below the row's limitLevel.
            CHARACTER_ENCHANT_INFO numInfo = DataManager.instance._charEnchantInfoList[index];

            USER_ITEM_CHARACTER ucInfo = new USER_ITEM_CHARACTER();
            ucInfo.iteminfo_char_ID = _itemInfoID;
            ucInfo.grade = index;
            ucInfo.enchant_value = numInfo.limitLevel - 1;
            Character character = Character.Create(ucInfo);

            // The clone takes this row's layer and is parented under the grid. It gets a zero
            // local position and unit scale before its component is added.
            GameObject go = Instantiate(objCharacterSmallList) as GameObject;
            NGUITools.SetLayer(go, gameObject.layer);
            go.transform.parent = _grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            // Initialize must run before SetState, since SetState reads the character and the
            // frame objects that Initialize caches. The grade doubles as the slot index, and the
            // component is disabled once it is set up.
            ITEM_character_small_list itemCharacter = go.AddComponent<ITEM_character_small_list>(); 
            itemCharacter.Initialize(GUIGodDragDropItem.Type.CHARACTER_SMALL_ALL, character, index);
            itemCharacter._ShowEffect = false;
            itemCharacter.SetState(ITEM_character_small_list.State.NORMAL);
            itemCharacter.SetClickCb(OnClickItem);
            itemCharacter.enabled = false;

            // 이 캐릭터를 가지고 있는지 체크
            Character playerChar = GameGlobal.Instance().Inventory.GetCharacter(_itemInfoID);
            // Owning the character at grade 3 leaves the cells for grades 3 and below uncovered
            // and covers the grades above. Not owning it covers every cell.
            if (playerChar == null)
            {
                // 같은 캐릭터가 없음
                itemCharacter.SetBlind(true);
            }
            else
            {
                // 가지고 있지만 해당 등급보다 낮으면 가림
                itemCharacter.SetBlind((int)playerChar.grade < index);
            }

            _LstSmallItem.Add(itemCharacter);
        }
    }

    private void OnClickItem(
        ITEM_character_small_list item
    )
    {
        // Forwards the click to the owner stored in Initialize.
        _owner.OnItemClick(item);
    }

}
