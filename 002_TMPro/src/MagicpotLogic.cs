using Data;
using UnityEngine;


public class MagicpotLogic
{
	/// <summary>
	/// One weighted entry in a pot's table; rate is a relative weight, not a percentage.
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
	/// The weights in each table add up to 100 (easy: 30+30+40), so here each rate also reads as a
	/// percent.
	/// </summary>
	private static MagicpotRate[] easy = 
	{
		new MagicpotRate (new BlockInfo(2, 1), 30),
		new MagicpotRate (new BlockInfo(2, 2), 30),
		new MagicpotRate (new BlockInfo(2, 3), 40),
	};

	private static MagicpotRate[] normal = 
	{
		new MagicpotRate (new BlockInfo(2, 1), 5),
		new MagicpotRate (new BlockInfo(2, 2), 5),
		new MagicpotRate (new BlockInfo(2, 3), 10),
		new MagicpotRate (new BlockInfo(4, 3), 15),
		new MagicpotRate (new BlockInfo(4, 1), 10),
		new MagicpotRate (new BlockInfo(4, 11), 15),
		new MagicpotRate (new BlockInfo(4, 0), 10),
		new MagicpotRate (new BlockInfo(4, 4, 13), 10),
		new MagicpotRate (new BlockInfo(1, 0), 10),
		new MagicpotRate (new BlockInfo(4, 2), 10),
	};

	private static MagicpotRate[] hard = 
	{
		new MagicpotRate (new BlockInfo(2, 1), 5),
		new MagicpotRate (new BlockInfo(2, 2), 5),
		new MagicpotRate (new BlockInfo(2, 3), 5),
		new MagicpotRate (new BlockInfo(4, 3), 15),
		new MagicpotRate (new BlockInfo(4, 1), 10),
		new MagicpotRate (new BlockInfo(4, 11), 20),
		new MagicpotRate (new BlockInfo(4, 0), 5),
		new MagicpotRate (new BlockInfo(4, 4, 13), 10),
		new MagicpotRate (new BlockInfo(1, 0), 10),
		new MagicpotRate (new BlockInfo(4, 2), 15),
	};

	/// <summary>
	/// A type outside EASY, NORMAL and HARD returns a default-constructed BlockInfo.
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

	/// <summary>
	/// Cumulative-weight pick. With easy, ran 1–30 picks the first entry, 31–60 the second, and
	/// 61–100 the third.
	/// </summary>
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
		for (int i = 0; i < magicpotRates.Length; i++) {
			rateNum += magicpotRates [i].rate;

			// Using <= with a range that starts at 1 gives each entry exactly rate chances. If the
			// total is 0, nothing matches and the default info is returned.
			if (ran <= rateNum) {
				info = magicpotRates[i].info;
				break;
			}
		}

		return info;
	}
}
