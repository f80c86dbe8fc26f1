/*
 * Builds random settings for a match round: a turn count, per-block-type spawn rates and a jam
 * rate. Only the block and jam rates depend on the difficulty.
 */
using System.Collections.Generic;
using PriveLio;
using jewelpoptreasureisland;
using UnityEngine;

public static class MatchInfo {

	public static int GetTurnCount( MatchLevelInfo levelInfo = MatchLevelInfo.EASY ) {
		// The upper bound is exclusive, giving 6 to 9 turns for every difficulty.
		return UnityEngine.Random.Range( 6, 10 );
	}

	public static int[] GetBlockRate( MatchLevelInfo levelInfo = MatchLevelInfo.EASY ) {
		int[] result = new int[6] ;

		List<int> blockType = new List<int>() { 0, 1, 2, 3, 4, 5 };

		// The four-entry list is kept only for a difficulty outside the three cases.
		List<int> rateList = new List<int>(){ 35, 35, 35, 35 };
		
		switch( levelInfo ) {
			case MatchLevelInfo.EASY : {
				rateList = new List<int>(){ 35, 35, 35, 35, 10 };
				break ;
			}
			case MatchLevelInfo.NORMAL : {
				rateList = new List<int>(){ 35, 35, 35, 35, 20 };
				break ;
			}
			case MatchLevelInfo.HARD : {
				rateList = new List<int>(){ 35, 35, 35, 35, 30 };
				break ;
			}
		}

		// Each rate goes to a distinct, randomly drawn block type, and the drawn type is removed.
		// For EASY, five of the six types get 35, 35, 35, 35 and 10, and the type left over stays
		// 0.
		for( int i = 0; i < rateList.Count; ++i ) {
			int value = UnityEngine.Random.Range( 0, blockType.Count ) ;
			result[blockType[value]] = rateList[i] ;
			blockType.RemoveAt( value );
		}

		return result ;	
	}

	public static int GetJamRate( MatchLevelInfo levelInfo = MatchLevelInfo.EASY ) {
		switch( levelInfo ) {
			case MatchLevelInfo.EASY : {
				// Integer ranges exclude the maximum: EASY gives 45 to 55, NORMAL 50 to 65, HARD
				// 60 to 80.
				return UnityEngine.Random.Range( 45, 56 );
			}
			case MatchLevelInfo.NORMAL : {
				return UnityEngine.Random.Range( 50, 66 );
			}
			case MatchLevelInfo.HARD : {
				return UnityEngine.Random.Range( 60, 81 );
			}
		}
		return 50 ;
	}
}
