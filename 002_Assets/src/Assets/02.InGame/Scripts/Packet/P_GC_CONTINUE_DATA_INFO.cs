/*
 * Rebuilds a full game-state snapshot from one buffer. After the shared game header it reads the
 * user id, four player records, then turn, mini-battle, gold-cow and money fields, three skill
 * ids, and two counts that size the region and region-buff lists read last. BitConverter reads
 * every field in the platform's byte order, and the offset moves by each field's width, so the
 * read order must match the sender's layout exactly. Player records decode themselves and return
 * their own end offset, so their length is not fixed here.
 */
using System;
using System.Collections.Generic;

public class P_GC_CONTINUE_DATA_INFO : PACKET_GAME_BASE
{
	/// <summary>
	/// One board region entry, 25 bytes on the wire: id 4, owner 8, grade 4, one flag byte, then
	/// two 4-byte ints.
	/// </summary>
	public class Region
	{
		public int id;

		public long owner;

		public int grade;

		public bool isGhost;

		public int dropItemID;

		public int dropItemProbID;
	}

	/// <summary>
	/// One region buff entry, 33 bytes on the wire: two ints, a double, a long, an int, one flag
	/// byte and a final int.
	/// </summary>
	public class RegionBuff
	{
		public int blockID;

		public int buffType;

		public double buffValue;

		public long triggerPlayerID;

		public int turnCount;

		public bool isInfinity;

		public int buffID;
	}

	public long user;

	public long currentPlayerId;

	public int turnPhase;

	public int diceNum;

	public int remainedCycle;

	public int miniBattleStep;

	public long goldCowPlayerId;

	public int goldCowStep;

	public long totalBettingMoney;

	public long chargedTax;

	public int regionCount;

	public int regionBuffCount;

	public USER_PLAY_INFO[] playInfo;

	public int[] mySkill;

	/// <summary>
	/// Decoding adds to these lists without clearing them, so entries from an earlier call on the
	/// same object would stay.
	/// </summary>
	public List<P_GC_CONTINUE_DATA_INFO.Region> regions = new List<P_GC_CONTINUE_DATA_INFO.Region>();

	public List<P_GC_CONTINUE_DATA_INFO.RegionBuff> regionBuffs = new List<P_GC_CONTINUE_DATA_INFO.RegionBuff>();

	public P_GC_CONTINUE_DATA_INFO()
	{
		// These sizes match the fixed loop counts in Decoding: four players and three skills.
		this.playInfo = new USER_PLAY_INFO[4];
		this.mySkill = new int[3];
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.user = BitConverter.ToInt64(buffer, num);
		num += 8;
		for (int i = 0; i < 4; i++)
		{
			this.playInfo[i] = new USER_PLAY_INFO();
			num = this.playInfo[i].Decoding(buffer, num);
		}
		this.currentPlayerId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.turnPhase = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.diceNum = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.remainedCycle = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.miniBattleStep = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.goldCowPlayerId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.goldCowStep = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.totalBettingMoney = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.chargedTax = BitConverter.ToInt64(buffer, num);
		num += 8;
		for (int j = 0; j < 3; j++)
		{
			this.mySkill[j] = BitConverter.ToInt32(buffer, num);
			num += 4;
		}
		// Neither count is checked. A zero or negative count reads no entries, and a count that
		// runs past the data makes BitConverter throw at the buffer end. For example, regionCount
		// 2 and regionBuffCount 1 take 2 × 25 + 33 = 83 bytes after the counts.
		this.regionCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.regionBuffCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		for (int k = 0; k < this.regionCount; k++)
		{
			P_GC_CONTINUE_DATA_INFO.Region region = new P_GC_CONTINUE_DATA_INFO.Region();
			region.id = BitConverter.ToInt32(buffer, num);
			num += 4;
			region.owner = BitConverter.ToInt64(buffer, num);
			num += 8;
			region.grade = BitConverter.ToInt32(buffer, num);
			num += 4;
			region.isGhost = BitConverter.ToBoolean(buffer, num);
			num++;
			region.dropItemID = BitConverter.ToInt32(buffer, num);
			num += 4;
			region.dropItemProbID = BitConverter.ToInt32(buffer, num);
			num += 4;
			this.regions.Add(region);
		}
		for (int l = 0; l < this.regionBuffCount; l++)
		{
			P_GC_CONTINUE_DATA_INFO.RegionBuff regionBuff = new P_GC_CONTINUE_DATA_INFO.RegionBuff();
			regionBuff.blockID = BitConverter.ToInt32(buffer, num);
			num += 4;
			regionBuff.buffType = BitConverter.ToInt32(buffer, num);
			num += 4;
			regionBuff.buffValue = BitConverter.ToDouble(buffer, num);
			num += 8;
			regionBuff.triggerPlayerID = BitConverter.ToInt64(buffer, num);
			num += 8;
			regionBuff.turnCount = BitConverter.ToInt32(buffer, num);
			num += 4;
			regionBuff.isInfinity = BitConverter.ToBoolean(buffer, num);
			num++;
			regionBuff.buffID = BitConverter.ToInt32(buffer, num);
			num += 4;
			this.regionBuffs.Add(regionBuff);
		}
		return num;
	}
}
