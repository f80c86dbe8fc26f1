/*
 * Picks the block a magic pot produces by a weighted random draw from one of three fixed tables
 * chosen by MagicpotType. Each table entry pairs a BlockInfo with an integer weight;
 * GetMagicpotBlockInfo selects the table and GetRandomInfo draws from it.
 */
using Data;
using UnityEngine;


public class MagicpotLogic
{
	/// <summary>
	/// Pairs a block with its weight, which is relative to the other entries in the same table.
	/// </summary>
	private class MagicpotRate
	{
		public BlockInfo info = new BlockInfo(1,0,0,0);
		public int rate;
		public MagicpotRate(BlockInfo _info, int _rate)
		{
			info = _info;
			rate = _rate;
		}
	}

	/// <summary>
	/// The easy weights total 100 and cover only column, row and bomb items.
	/// </summary>
	private static MagicpotRate[] easy = 
	{
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.COL), 30),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.ROW), 30),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.BOMB), 40),
	};

	/// <summary>
	/// The normal weights also total 100 and mix items with blockers and a color block. The
	/// TIMEBOMB entry passes an extra constructor argument of 13.
	/// </summary>
	private static MagicpotRate[] normal = 
	{
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.COL), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.ROW), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.BOMB), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.ICE), 15),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.STONESLAB), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.MAGICSTONE), 15),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.MAGICBALL), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.TIMEBOMB, 13), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.COLOR, 0), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.CRYSTAL), 10),
	};

	/// <summary>
	/// The hard weights also total 100 but move weight from items to blockers, for example
	/// MAGICSTONE 20 and CRYSTAL 15.
	/// </summary>
	private static MagicpotRate[] hard = 
	{
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.COL), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.ROW), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.ITEM, (int)BlockItem.BOMB), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.ICE), 15),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.STONESLAB), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.MAGICSTONE), 20),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.MAGICBALL), 5),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.TIMEBOMB, 13), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.COLOR, 0), 10),
		new MagicpotRate (new BlockInfo((int)BaseBlockType.BLOCKER, (int)BlockBlocker.CRYSTAL), 15),
	};

	/// <summary>
	/// Any MagicpotType other than the three handled returns a default-constructed BlockInfo.
	/// </summary>
	public static BlockInfo GetMagicpotBlockInfo(MagicpotType type)
	{
		BlockInfo info = new BlockInfo ();

		if (type == MagicpotType.EASY) {
			info = GetRandomInfo (easy);
		} else if (type == MagicpotType.NORMAL) {
			info = GetRandomInfo (normal);
		}
		else if (type == MagicpotType.HARD) {
			info = GetRandomInfo (hard);
		}

		return info;
	}

	private static BlockInfo GetRandomInfo(MagicpotRate[] magicpotRates)
	{
		BlockInfo info = new BlockInfo();

		//total rate 뽑기
		int totalRate = 0;
		for (int i = 0; i < magicpotRates.Length; i++) {
			totalRate += magicpotRates [i].rate;
		}

		//난수 발생한 후
		int ran = Random.Range (1, totalRate + 1);
		int rateNum = 0;
		// Walks the cumulative weights. In the easy table they run 30, 60, 100, so ran 1–30 gives
		// COL, 31–60 gives ROW and 61–100 gives BOMB. An empty table, or one whose weights are all
		// zero, leaves the default BlockInfo.
		for (int i = 0; i < magicpotRates.Length; i++) {
			rateNum += magicpotRates [i].rate;

			if (ran <= rateNum) {
				info = magicpotRates[i].info;
				break;
			}
		}

		return info;
	}
}
