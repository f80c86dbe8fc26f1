/*
 * Picks a random blocker for a cobra to produce, weighted by difficulty tier. Each of the three
 * static tables pairs a BlockInfo template with an integer weight. GetCobraBlockInfo selects the
 * table for the given CobraType and passes it to GetRandomInfo, which draws one entry with
 * UnityEngine.Random. The weights in each table add up to 100, so each weight reads as a
 * percentage.
 */
using UnityEngine;
using Data;

public class CobraLogic
{
	/// <summary>
	/// Easy tier. All three tiers list the same thirteen blockers in the same order and differ only
	/// in weights and in the time bomb's third constructor argument: 20, 23 and 25 for easy, normal
	/// and hard.
	/// </summary>
	static CobraRate[] easy = new CobraRate[] {
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICPOT, 1, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.TIMEBOMB, 20, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 0, 0), 13),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 1, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 2, 0), 5),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICSTONE, 0, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 0, 0), 7),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 1, 0), 6),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICBALL, 0, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.ICE, 0, 0), 9),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.VINE, 0, 0), 4),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.CRYSTAL, 1, 0), 5),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.POUCH, 2, 0), 5)
	};

	static CobraRate[] normal = new CobraRate[] {
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICPOT, 1, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.TIMEBOMB, 23, 0), 9),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 0, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 1, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 2, 0), 5),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICSTONE, 0, 0), 11),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 0, 0), 7),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 1, 0), 7),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICBALL, 0, 0), 9),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.ICE, 0, 0), 9),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.VINE, 0, 0), 4),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.CRYSTAL, 1, 0), 5),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.POUCH, 2, 0), 6)
	};

	static CobraRate[] hard = new CobraRate[] {
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICPOT, 1, 0), 7),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.TIMEBOMB, 25, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 0, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 1, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.STONESLAB, 2, 0), 6),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICSTONE, 0, 0), 11),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 0, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.LAMP, 1, 0), 7),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.MAGICBALL, 0, 0), 8),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.ICE, 0, 0), 10),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.VINE, 0, 0), 3),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.CRYSTAL, 1, 0), 6),
		new CobraRate (new BlockInfo ((int )BaseBlockType.BLOCKER, (int )BlockBlocker.POUCH, 2, 0), 6)
	};

	/// <summary>
	/// The enum's zero value selects the easy table, and NORMAL and HARD select theirs. Any other
	/// value returns the freshly constructed BlockInfo without drawing.
	/// </summary>
	public static BlockInfo GetCobraBlockInfo(CobraType type)
	{
		BlockInfo info = new BlockInfo ();

		if (type == 0) {
			info = GetRandomInfo (easy);
		} else if (type == CobraType.NORMAL) {
			info = GetRandomInfo (normal);
		} else if (type == CobraType.HARD) {
			info = GetRandomInfo (hard);
		}

		return info;		
	}

	/// <summary>
	/// Sums the weights, draws a random integer from 0 to the total minus 1, then walks the running
	/// sum and returns the first entry whose running sum exceeds the draw. On the easy table, a
	/// draw of 15 passes MAGICPOT (running 8) and stops at TIMEBOMB (running 16). A draw of 16
	/// moves on to the first STONESLAB entry (running 29).
	/// </summary>
	private static BlockInfo GetRandomInfo(CobraRate[] cobraRates)
	{
		BlockInfo info = new BlockInfo ();
		int totalRate = 0;
        int randomRate = 0;

        for (int i = 0; i < cobraRates.Length; i++) 
		{
			totalRate += cobraRates [i].rate;
		}

		// Random.Range with int arguments excludes the upper bound. If every weight were 0,
		// Range(0, 0) returns 0 and the loop finds nothing, so the BlockInfo created at the start
		// is returned.
		randomRate = UnityEngine.Random.Range(0, totalRate);
		int tempRate = 0;

		for (int i = 0; i < cobraRates.Length; i++) 
		{
			tempRate += cobraRates [i].rate;

			// Strict less-than gives each entry exactly as many possible draws as its weight, so
			// an entry with weight 0 is never picked.
			if (randomRate < tempRate) 
			{
				info = cobraRates [i].info;
				break;
			}
		}

		return info;
	}

	/// <summary>
	/// Pairs a block template with its weight. The constructor replaces the field's initial
	/// BlockInfo with the one passed in.
	/// </summary>
	private class CobraRate
	{
		public BlockInfo info = new BlockInfo (1, 0, 0, 0);
		public int rate;

		public CobraRate(BlockInfo _info, int _rate)
		{
			info = _info;
			rate = _rate;
		}
	}
}
