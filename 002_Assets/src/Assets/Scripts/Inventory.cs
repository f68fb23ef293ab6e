using System.Collections.Generic;
using GodLib;

/// <summary>
/// What the owner has (GameGlobal.Instance().Inventory): characters, skill cards, dice, the other items
/// (dice dust, tickets, instance items ...), the mailbox and the skill card ratings, with the look-ups the
/// screens make and the changes the server's answers bring.
/// </summary>
public class Inventory
{
	/// <summary>Owned characters by their item info ID (an account has each character once).</summary>
	public Dictionary<int, Character> _characterList = new Dictionary<int, Character>();

	public List<SkillCard> _skillCardList = new List<SkillCard>();

	/// <summary>How many skill cards the inventory holds at most (the server's skill slot count).</summary>
	public int skillCardMaxCount;

	public List<USER_ITEM_DICE> _diceList = new List<USER_ITEM_DICE>();

	public List<USER_ITEM_OTHER> _otherItemList = new List<USER_ITEM_OTHER>();

	/// <summary>The mailbox, newest first.</summary>
	public List<USER_MAIL_INFO> _mailList = new List<USER_MAIL_INFO>();

	/// <summary>The owner's ratings of the skill card kinds (the misc server's answer).</summary>
	public List<ObveVik.Packet.SkillCardRatingItem> _lstSkillCardRatingItem = new List<ObveVik.Packet.SkillCardRatingItem>();

	// ------------------------------------------------------------------------------------------------------------
	// characters

	public Character GetCharacter(int iteminfoID)
	{
		Character character;
		_characterList.TryGetValue(iteminfoID, out character);
		return character;
	}

	public bool HasCharacter(int iteminfoID)
	{
		return _characterList.ContainsKey(iteminfoID);
	}

	/// <summary>Adds a character, or replaces the owned one (a grade up or level up comes as the whole character).</summary>
	public Character AddCharacter(USER_ITEM_CHARACTER info, bool isNew = false)
	{
		Character character = Character.Create(info, isNew);
		_characterList[info.iteminfo_char_ID] = character;
		return character;
	}

	/// <summary>Makes an owned character the equipped one.</summary>
	public void EquipCharacter(int iteminfoID)
	{
		Character character = GetCharacter(iteminfoID);
		if (character == null)
		{
			MLog.LogError("EquipCharacter: not owned " + iteminfoID);
			return;
		}
		GameGlobal.Instance().EquipInfo.character = character.ToUserItem();
		character.isEquipChange = true;
	}

	// ------------------------------------------------------------------------------------------------------------
	// skill cards

	public SkillCard GetSkillCard(long seq)
	{
		return _skillCardList.Find(x => x.seq == seq);
	}

	public bool HasSkillCard(long seq)
	{
		return GetSkillCard(seq) != null;
	}

	/// <summary>The owner has a card of this item info ID.</summary>
	public bool hasSkillCardByID(int iteminfoSkillID)
	{
		return _skillCardList.Exists(x => x.iteminfo_skill_ID == iteminfoSkillID);
	}

	/// <summary>The owner has a card of this kind (ITEM_SKILLCARD.type).</summary>
	public bool HasSkillType(int skillType)
	{
		return _skillCardList.Exists(x => x.skillCardInfo != null && x.skillCardInfo.type == skillType);
	}

	/// <summary>Adds a card, or replaces the owned card of the same seq.</summary>
	public SkillCard AddSkillCard(USER_ITEM_SKILL info)
	{
		SkillCard card = SkillCard.Create(info);
		int index = _skillCardList.FindIndex(x => x.seq == info.seq);
		if (index >= 0)
			_skillCardList[index] = card;
		else
			_skillCardList.Add(card);
		return card;
	}

	public void RemoveSkillCard(long seq)
	{
		_skillCardList.RemoveAll(x => x.seq == seq);
	}

	/// <summary>The card is set in one of the owner's skill decks (or in the equipped skill list).</summary>
	public bool HasSkillCardInDeck(long seq)
	{
		if (seq <= 0)
			return false;

		GameGlobal global = GameGlobal.Instance();
		USER_EQUIP_ITEM_SKILL_LIST_DECK deck = global.SkillDeckInfo;
		if (deck != null && deck.seq_list != null)
		{
			foreach (long[] seqs in deck.seq_list)
			{
				if (seqs != null && System.Array.IndexOf(seqs, seq) >= 0)
					return true;
			}
		}

		USER_EQUIP_INFO equip = global.EquipInfo;
		if (equip != null && equip.skillList != null && equip.skillList.skillList != null)
		{
			foreach (USER_ITEM_SKILL skill in equip.skillList.skillList)
			{
				if (skill != null && skill.seq == seq)
					return true;
			}
		}
		return false;
	}

	/// <summary>Sets the owner's rating of a skill card kind.</summary>
	public void AddOrUpdateSkillCardRating(int skillcardType, float rating)
	{
		ObveVik.Packet.SkillCardRatingItem item = _lstSkillCardRatingItem.Find(x => x.skillcardType == skillcardType);
		if (item == null)
		{
			item = new ObveVik.Packet.SkillCardRatingItem();
			item.skillcardType = skillcardType;
			_lstSkillCardRatingItem.Add(item);
		}
		item.rating = rating;
	}

	// ------------------------------------------------------------------------------------------------------------
	// dice

	/// <summary>The owned dice of this item info ID; null when the owner has none.</summary>
	public USER_ITEM_DICE GetDice(int iteminfoDiceID)
	{
		return _diceList.Find(x => x.iteminfo_dice_ID == iteminfoDiceID);
	}

	public bool IsOwnDice(int iteminfoDiceID)
	{
		return GetDice(iteminfoDiceID) != null;
	}

	public int GetOwnDiceCount()
	{
		return _diceList.Count;
	}

	/// <summary>The 0-based enchant grade of the owned dice (its enchant value less one); 0 when not owned.</summary>
	public int GetDiceEnchantGrade(int iteminfoDiceID)
	{
		USER_ITEM_DICE dice = GetDice(iteminfoDiceID);
		if (dice == null)
			return 0;
		return (int)System.Math.Max(0, dice.enchant_value - 1);
	}

	/// <summary>Adds a dice, or replaces the owned one of the same seq or kind (an enchant comes as the whole dice).</summary>
	public void AddDice(USER_ITEM_DICE info)
	{
		int index = _diceList.FindIndex(x => x.seq == info.seq || x.iteminfo_dice_ID == info.iteminfo_dice_ID);
		if (index >= 0)
			_diceList[index] = info.ShallowCopy();
		else
			_diceList.Add(info.ShallowCopy());
	}

	/// <summary>Makes an owned dice the equipped one.</summary>
	public void EquipDice(long seq)
	{
		USER_ITEM_DICE dice = _diceList.Find(x => x.seq == seq);
		if (dice == null)
		{
			MLog.LogError("EquipDice: not owned " + seq);
			return;
		}
		GameGlobal.Instance().EquipInfo.dice = dice.ShallowCopy();
	}

	/// <summary>The dust of a dice: the dice dust item shares the dice's item info ID.</summary>
	public int GetOwnDiceDustCount(int iteminfoDiceID)
	{
		return GetOtherItemCount(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST, iteminfoDiceID);
	}

	// ------------------------------------------------------------------------------------------------------------
	// other items

	public USER_ITEM_OTHER GetOtherItem(Define.ITEM_TYPE itemType, int iteminfoID)
	{
		return _otherItemList.Find(x => x.itemtype == (int)itemType && x.iteminfo_ID == iteminfoID);
	}

	public USER_ITEM_OTHER GetOtherItem(long seq)
	{
		return _otherItemList.Find(x => x.seq == seq);
	}

	public int GetOtherItemCount(Define.ITEM_TYPE itemType, int iteminfoID)
	{
		USER_ITEM_OTHER item = GetOtherItem(itemType, iteminfoID);
		return item == null ? 0 : (int)item.value;
	}

	/// <summary>Adds an item, or takes the server's new state of the owned one (same seq, or same type and ID).</summary>
	public void AddOrUpdateOtherItem(USER_ITEM_OTHER info)
	{
		int index = _otherItemList.FindIndex(x => (info.seq > 0 && x.seq == info.seq) || (x.itemtype == info.itemtype && x.iteminfo_ID == info.iteminfo_ID));
		if (index >= 0)
			_otherItemList[index] = info;
		else
			_otherItemList.Add(info);
	}

	// ------------------------------------------------------------------------------------------------------------
	// mail

	public int GetMailCount()
	{
		return _mailList.Count;
	}

	public USER_MAIL_INFO GetMailAtIndex(int index)
	{
		if (index < 0 || index >= _mailList.Count)
			return null;
		return _mailList[index];
	}

	/// <summary>A new mail goes on top; a mail the box has (same seq) is replaced.</summary>
	public void AddMail(USER_MAIL_INFO info)
	{
		if (info == null || info.seq <= 0)
			return;
		_mailList.RemoveAll(x => x.seq == info.seq);
		_mailList.Insert(0, info.ShallowCopy());
	}

	// ------------------------------------------------------------------------------------------------------------
	// completion (collection) parts

	/// <summary>
	/// What the owner has towards a part of a completion reward: one entry per matching character or skill card
	/// (value 1 each), the matching dice, or the amount of a wallet or other item.
	/// </summary>
	public void GetCurrentItemList(int itemType, int iteminfoID, int grade, int enchantValue, ref List<USE_MISSION_COMPLETE_ITEM> result)
	{
		if (result == null)
			result = new List<USE_MISSION_COMPLETE_ITEM>();

		switch ((Define.ITEM_TYPE)itemType)
		{
			case Define.ITEM_TYPE.ITEM_TYPE_CHARACTER:
				foreach (Character character in _characterList.Values)
				{
					if (iteminfoID > 0 && character.iteminfo_char_ID != iteminfoID)
						continue;
					if ((int)character.grade < grade || character.enchant_value < enchantValue)
						continue;
					result.Add(new USE_MISSION_COMPLETE_ITEM { characterID = character.iteminfo_char_ID, itemType = itemType, itemValue = 1 });
				}
				break;
			case Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD:
				foreach (SkillCard card in _skillCardList)
				{
					if (iteminfoID > 0 && card.iteminfo_skill_ID != iteminfoID)
						continue;
					if (card.grade < grade)
						continue;
					result.Add(new USE_MISSION_COMPLETE_ITEM { characterID = card.iteminfo_skill_ID, itemType = itemType, itemValue = 1 });
				}
				break;
			case Define.ITEM_TYPE.ITEM_TYPE_DICE:
				foreach (USER_ITEM_DICE dice in _diceList)
				{
					if (iteminfoID > 0 && dice.iteminfo_dice_ID != iteminfoID)
						continue;
					if (dice.grade < grade || dice.enchant_value < enchantValue)
						continue;
					result.Add(new USE_MISSION_COMPLETE_ITEM { characterID = dice.iteminfo_dice_ID, itemType = itemType, itemValue = 1 });
				}
				break;
			default:
				{
					long amount = GetWalletValue((Define.ITEM_TYPE)itemType, iteminfoID);
					if (amount > 0)
						result.Add(new USE_MISSION_COMPLETE_ITEM { characterID = iteminfoID, itemType = itemType, itemValue = amount });
				}
				break;
		}
	}

	/// <summary>The owner's amount of a wallet currency, or of another item.</summary>
	long GetWalletValue(Define.ITEM_TYPE itemType, int iteminfoID)
	{
		WALLET_INFO wallet = GameGlobal.Instance().WalletInfo;
		switch (itemType)
		{
			case Define.ITEM_TYPE.ITEM_TYPE_CASH: return wallet.cash_value;
			case Define.ITEM_TYPE.ITEM_TYPE_CASH_P: return wallet.cash_p_value;
			case Define.ITEM_TYPE.ITEM_TYPE_GOLD: return wallet.gold_value;
			case Define.ITEM_TYPE.ITEM_TYPE_JOY: return wallet.joy_value;
			case Define.ITEM_TYPE.ITEM_TYPE_DUST: return wallet.dust_value;
			case Define.ITEM_TYPE.ITEM_TYPE_MILEAGE_POINT: return wallet.mileage_value;
			case Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_DUST: return wallet.skillcard_dust_value;
		}
		USER_ITEM_OTHER item = GetOtherItem(itemType, iteminfoID);
		return item == null ? 0 : item.value;
	}
}
