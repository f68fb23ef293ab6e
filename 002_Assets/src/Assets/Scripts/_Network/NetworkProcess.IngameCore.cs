using GodLib;

/// <summary>NetworkProcess: the game packets of the ingame play that ingame_main sends (dice, buyout, betting, prison,
/// loan, skill cards, mini battle, draw, emoticon, auto play, exit, ready, turn end, continued game).</summary>
public partial class NetworkProcess
{
	public void Send_CG_READY_OK()
	{
		Post(new P_CG_READY_OK());
	}

	public void Send_CG_THROW_DICE(float gaugeValue)
	{
		P_CG_THROW_DICE packet = new P_CG_THROW_DICE();
		packet.gaugeValue = gaugeValue;
		Post(packet);
	}

	public void Send_CG_BUYOUT(bool needBuyout, int blockID)
	{
		P_CG_BUYOUT packet = new P_CG_BUYOUT();
		packet._needBuyout = needBuyout;
		packet._blockID = blockID;
		Post(packet);
	}

	public void Send_CG_BETTING(int bettingType, int blockID)
	{
		P_CG_BETTING packet = new P_CG_BETTING();
		packet._bettingType = bettingType;
		packet._blockID = blockID;
		Post(packet);
	}

	public void Send_CG_SELECT_PRISON_BREAK_WAY(bool byMoney)
	{
		P_CG_SELECT_PRISON_BREAK_WAY packet = new P_CG_SELECT_PRISON_BREAK_WAY();
		packet._byMoney = byMoney;
		Post(packet);
	}

	public void Send_CG_LOAN(bool useLoan)
	{
		P_CG_LOAN packet = new P_CG_LOAN();
		packet._useLoan = useLoan;
		Post(packet);
	}

	public void Send_CG_USE_SKILLCARD(int skillIndex, int skillID, int targetBlockID, long targetPlayerID)
	{
		P_CG_USE_SKILLCARD packet = new P_CG_USE_SKILLCARD();
		packet.skillIndex = skillIndex;
		packet.skillID = skillID;
		packet.targetBlockID = targetBlockID;
		packet.targetPlayerID = targetPlayerID;
		Post(packet);
	}

	public void Send_CG_REMOVE_SKILLCARD(int skillIdx)
	{
		P_CG_REMOVE_SKILLCARD packet = new P_CG_REMOVE_SKILLCARD();
		packet.skillIdx = skillIdx;
		Post(packet);
	}

	public void Send_CG_MINI_BATTLE_SELECT(int select)
	{
		P_CG_MINI_BATTLE_SELECT packet = new P_CG_MINI_BATTLE_SELECT();
		packet._select = select;
		Post(packet);
	}

	public void Send_CG_DRAW_SELECT_CARD(int select)
	{
		P_CG_DRAW_SELECT_CARD packet = new P_CG_DRAW_SELECT_CARD();
		packet._select = select;
		Post(packet);
	}

	public void Send_CG_EMOTICON(int emotionType)
	{
		P_CG_EMOTICON packet = new P_CG_EMOTICON();
		packet._emotionType = emotionType;
		Post(packet);
	}

	public void Send_CG_AUTO_PLAY(int gameCycle, bool on, bool byApplicationPause)
	{
		P_CG_AUTO_PLAY packet = new P_CG_AUTO_PLAY();
		packet._gameCycle = gameCycle;
		packet._on = on;
		packet._byApplicationPause = byApplicationPause;
		Post(packet);
	}

	public void Send_CG_EXIT_PLAY()
	{
		Post(new P_CG_EXIT_PLAY());
	}

	public void Send_CG_PASS_TURN()
	{
		Post(new P_CG_PASS_TURN());
	}

	public void Send_CG_FINISH_TURN()
	{
		Post(new P_CG_FINISH_TURN());
	}

	public void Send_CG_CONTINUE_INGAME()
	{
		Post(new P_CG_CONTINUE_INGAME());
	}
}
