/*
 * Reads the game header, a 4-byte city count, then that many 8-byte id-and-grade pairs into
 * cityList.
 */
using System;
using System.Collections.Generic;

public class P_GC_GHOST_CITY_INFO : PACKET_GAME_BASE
{
	public class GhostCity
	{
		public int id;

		public int grade;
	}

	public int cityCount;

	public List<P_GC_GHOST_CITY_INFO.GhostCity> cityList = new List<P_GC_GHOST_CITY_INFO.GhostCity>();

	public P_GC_GHOST_CITY_INFO()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.cityCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		// Three cities take 24 bytes. A zero or negative count reads none, and each entry is added
		// to whatever cityList already holds.
		for (int i = 0; i < this.cityCount; i++)
		{
			P_GC_GHOST_CITY_INFO.GhostCity ghostCity = new P_GC_GHOST_CITY_INFO.GhostCity();
			ghostCity.id = BitConverter.ToInt32(buffer, num);
			num += 4;
			ghostCity.grade = BitConverter.ToInt32(buffer, num);
			num += 4;
			this.cityList.Add(ghostCity);
		}
		return num;
	}
}
