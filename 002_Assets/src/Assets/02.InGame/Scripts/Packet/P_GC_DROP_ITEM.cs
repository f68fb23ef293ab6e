/*
 * Reads the game header, a 4-byte item count, then that many 12-byte entries of block id,
 * probability id and item id, appending each entry to itemList.
 */
using System;
using System.Collections.Generic;

public class P_GC_DROP_ITEM : PACKET_GAME_BASE
{
	public class DropItem
	{
		public int blockID;

		public int probID;

		public int itemID;
	}

	public int itemCount;

	public List<P_GC_DROP_ITEM.DropItem> itemList = new List<P_GC_DROP_ITEM.DropItem>();

	public P_GC_DROP_ITEM()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.itemCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		// A count of 3 consumes 36 bytes. A zero or negative count reads nothing, and itemList is
		// never cleared, so repeated calls add to it.
		for (int i = 0; i < this.itemCount; i++)
		{
			P_GC_DROP_ITEM.DropItem dropItem = new P_GC_DROP_ITEM.DropItem();
			dropItem.blockID = BitConverter.ToInt32(buffer, num);
			num += 4;
			dropItem.probID = BitConverter.ToInt32(buffer, num);
			num += 4;
			dropItem.itemID = BitConverter.ToInt32(buffer, num);
			num += 4;
			this.itemList.Add(dropItem);
		}
		return num;
	}
}
