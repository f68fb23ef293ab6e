using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dice on the board (dice_control._diceManager): each player's dice set (by HUD index) is set up from the dice
/// item he has equipped; a throw shows the numbers rolled on that player's dice, HideDice puts them away.
/// </summary>
public class DiceManager : MonoBehaviour
{
	public class DiceSet
	{
		public long accountID;
		public int diceItemInfoID;
		public int diceClassNum;
		public int[] numbers = new int[3];
		public bool visible;
	}

	readonly Dictionary<int, DiceSet> _diceSets = new Dictionary<int, DiceSet>();

	public DiceSet GetDiceSet(int hudIndex)
	{
		DiceSet set;
		if (!_diceSets.TryGetValue(hudIndex, out set))
		{
			set = new DiceSet();
			_diceSets.Add(hudIndex, set);
		}
		return set;
	}

	/// <summary>The player's dice from the dice item he has equipped.</summary>
	public void SetupDice(ingame_main main, long accountID)
	{
		DiceSet set = GetDiceSet(main.GetHUDIndex(accountID));
		set.accountID = accountID;
		set.diceClassNum = 0;
		ingame_main.Player player;
		if (main.GetPlayers().TryGetValue(accountID, out player) && player.EquipInfo != null && player.EquipInfo.dice != null)
			set.diceItemInfoID = player.EquipInfo.dice.iteminfo_dice_ID;
	}

	/// <summary>The developer's dice of the given class for the player.</summary>
	public void SetupDiceDebug(ingame_main main, long accountID, int diceClassNum)
	{
		SetupDice(main, accountID);
		GetDiceSet(main.GetHUDIndex(accountID)).diceClassNum = diceClassNum;
	}

	/// <summary>Shows the numbers thrown on the player's dice (d3 = 0: two dice).</summary>
	public void ThrowDice(int hudIndex, int d1, int d2, int d3)
	{
		DiceSet set = GetDiceSet(hudIndex);
		set.numbers[0] = d1;
		set.numbers[1] = d2;
		set.numbers[2] = d3;
		set.visible = true;
	}

	public void HideDice(int hudIndex)
	{
		GetDiceSet(hudIndex).visible = false;
	}
}
