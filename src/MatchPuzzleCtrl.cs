/*
 * Runs one turn-based board level in which the player and a computer opponent take turns crushing
 * jewel groups and special items, and every destroyed block flips the layer under it (player: JAM
 * becomes NORMAL, opponent: NORMAL becomes JAM). LoadLevel fills the BlockGrid with directions,
 * layers and blocks, then the touch entry points start CoTouch. CoTouch runs a match coroutine,
 * refills through CoMoveBlock and CoMoveRemainBlock, and reshuffles through CoChangeBlock. It then
 * counts JAM and NORMAL layers to choose clear, fail, another touch or a hand-off to the opponent.
 * The shared fields touchBlocker, isMe, useItem and hintBlocksList link these steps, so changing
 * when one of them is set changes whose turn it is and what a tap does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using BMCommon;
using Data;
using Debugger = PriveLio.Diagnostics.Debugger;

public class MatchPuzzleCtrl : MonoBehaviour
{
	public Action onPuzzlePrevClear;
	public Action onPuzzleClear;
	public Action onPuzzleFail;
	/// <summary>
	/// Receives touchLimit, the number of rounds left.
	/// </summary>
	public Action<int> onRemainCount;
	/// <summary>
	/// Called with the armed booster and true when a booster touch begins, and with SHUFFLE when
	/// UseItemShuffle runs.
	/// </summary>
	public Action<UseItem, bool> onUseItem;
	/// <summary>
	/// Receives totalTouchCount after level setup and after each valid touch.
	/// </summary>
	public Action<int> onTouchCount;
	public MatchPuzzleProgress scoreProgress;
	public BlockGrid grid;
	public GameObject water;
	public ParticleSystem waterParticle;
	public GameObject jewelBlast;
	public ParticleSystem blastParticle;
	public tk2dSprite comboMessage;
	public GameObject shuffling;
	public DashBound boundboard;
	public GameObject remainCountObj;
	public GameObject curtain;

	/// <summary>
	/// Set when a normal match of five or more makes an item block. CoTouch then gives the same
	/// side another touch and cuts the opponent's wait to 0.1 s.
	/// </summary>
	bool isSpecialMake = false;
	/// <summary>
	/// While true, every touch entry point returns at once and ShowHintBlock shows nothing. CoTouch
	/// raises it and lowers it only where input may resume.
	/// </summary>
	public bool touchBlocker;
	/// <summary>
	/// Rounds left. CoTouch decrements it only after an opponent's ordinary valid touch, and
	/// reaching 0 ends the game by comparing layer counts.
	/// </summary>
	int touchLimit = 0;
	/// <summary>
	/// Incremented only in CoNormalMatch, so booster and item taps do not add to it.
	/// </summary>
	int totalTouchCount;
	/// <summary>
	/// Total blocks crushed during one touch, reset at the start of CoTouch. CoCombeMessage uses it
	/// to pick the combo banner.
	/// </summary>
	int comboCount;

	/// <summary>
	/// Read by DestoryLayer to decide which way a crushed cell's layer flips, so it must be set
	/// before any block of a touch is destroyed.
	/// </summary>
	bool isMe = true;
	int iceCount = 1;

	/// <summary>
	/// Level block rate from MatchInfo, passed to every grid.CreateBlock call.
	/// </summary>
	int[] currentRate;
	/// <summary>
	/// True between TouchDownBlock and TouchUpBlock, so no hint starts while a finger is down.
	/// </summary>
	bool isTouchPress;
	/// <summary>
	/// Set by the match coroutines when the tap actually did something. If it stays false, CoTouch
	/// treats the tap as wrong.
	/// </summary>
	bool vaildTouch;

	ScoreInfo scoreInfo = new ScoreInfo();

	/// <summary>
	/// Groups of blocks that can be matched now. It is rebuilt after every settled board and used
	/// both for hints and for the opponent's choice of move.
	/// </summary>
	List<List<BlockHandler>> hintBlocksList = new List<List<BlockHandler>>();
	/// <summary>
	/// Set only when SetDirection actually flips a row, and it gates the water sound and particles.
	/// </summary>
	bool isChangeWater = false;

	/// <summary>
	/// Booster armed by the UseItem methods. The next touch consumes it, and CoNormalItemMatch sets
	/// it back to NONE after its first wave.
	/// </summary>
	UseItem useItem;

	Data.LevelData currentLevel;

	float hintTime = 0f;
	bool isTutorialLevel = false;

	MatchLevelInfo matchLevelInfo;

	/// <summary>
	/// Does nothing while the curtain is up. Otherwise it adds up frame time and, once past 5
	/// seconds, asks for a hint and restarts the timer, so hint attempts come about every 5 s.
	/// </summary>
	void Update()
	{
		if (curtain.activeSelf) return;

		if (hintTime <= 5.0f)
		{
			hintTime += Time.deltaTime;
		}
		else
		{
			ShowHintBlock();
			hintTime = 0.0f;
		}
	}

	/// <summary>
	/// The entry point for a level: the generators read currentLevel and matchLevelInfo, so both
	/// must be stored before InitInfo runs.
	/// </summary>
	public void LoadLevel(Data.LevelData _level, MatchLevelInfo _matchLevelInfo, bool _isTutorialLevel = false)
	{
		Debugger.Assert(_level != null, "PuzzleCtrl _level != null");

		currentLevel = _level;
		matchLevelInfo = _matchLevelInfo;
		isTutorialLevel = _isTutorialLevel;

		InitInfo();
	}

	/// <summary>
	/// Resets per-level state and builds the board. touchBlocker stays true until CoStart has made
	/// the board valid.
	/// </summary>
	void InitInfo()
	{
		jewelBlast.SetActive(false);
		comboMessage.gameObject.SetActive(false);
		shuffling.gameObject.SetActive(false);

		currentRate = MatchInfo.GetBlockRate(matchLevelInfo);
		totalTouchCount = 0;
		iceCount = 1;
		hintTime = 0.0f;
		touchBlocker = true;
		isTouchPress = false;

		// grid.Init runs before the generators, and directions are created before SetWater because
		// CoSetWater reads grid.Directions.
		grid.Init();
		GenerateDirection();
		GenerateLayer();
		GenerateBlock();

		// Block states are computed before the hint lists are read, because the hints come from
		// the current states.
		grid.SetBlockState();
		hintBlocksList.Clear();
		hintBlocksList = grid.GetHintLists();

		SetWater(true);

		// Starts the progress bar from the layer counts just produced by GenerateLayer.
		scoreProgress.Init(GetNoneCount(), GetJamCount());

		touchLimit = MatchInfo.GetTurnCount(matchLevelInfo);

		if (onRemainCount != null)
		{
			onRemainCount(touchLimit);
		}

		useItem = UseItem.NONE;

		// CoStart runs until its first yield before StartCoroutine returns, so some of its work
		// can happen before onTouchCount below fires.
		StartCoroutine(CoStart());

		if (onTouchCount != null)
		{
			onTouchCount(totalTouchCount);
		}
	}

	/// <summary>
	/// Level arrays store cells at index x * Coordinate.width + y, so cell (2,3) reads entry 2 *
	/// width + 3.
	/// </summary>
	void GenerateDirection()
	{
		for (int x = 0; x < Coordinate.width; ++x)
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				grid.CreateDirection(new Point(x, y), currentLevel.directionInfo[x * Coordinate.width + y]);
			}
		}
	}

	/// <summary>
	/// The level data only marks which cells have a layer (type other than NONE). The JAM or NORMAL
	/// type is decided here, and cells marked NONE get no layer.
	/// </summary>
	void GenerateLayer()
	{
		// Tutorial layout is fixed: marked cells in rows y 3 to 5 get JAM, the rest NORMAL. The
		// flag is then cleared, so a later InitInfo without LoadLevel builds a random layout.
		if (isTutorialLevel)
		{
			for (int x = 0; x < Coordinate.width; ++x)
			{
				for (int y = 0; y < Coordinate.height; ++y)
				{
					if (currentLevel.layerInfo[x * Coordinate.width + y].layerType != (int)MatchMania.LAYER_TYPE.NONE)
					{
						Data.LayerInfo layerInfo = new Data.LayerInfo();

						if (y >= 3 && y <= 5)
						{
							layerInfo.layerType = (int)MatchMania.LAYER_TYPE.JAM;
						}
						else
						{
							layerInfo.layerType = (int)MatchMania.LAYER_TYPE.NORMAL;
						}

						grid.CreateLayer(new Point(x, y), layerInfo, BlockSinkerDirection.NONE);
					}
				}
			}

			isTutorialLevel = false;
		}
		else
		{
			List<Point> exPoints = new List<Point>();

			for (int x = 0; x < Coordinate.width; ++x)
			{
				for (int y = 0; y < Coordinate.height; ++y)
				{
					if (currentLevel.layerInfo[x * Coordinate.width + y].layerType != (int)MatchMania.LAYER_TYPE.NONE)
					{
						exPoints.Add(new Point(x, y));
					}
				}
			}

			// jamCount is the rate's share of marked cells, truncated. For example, 40 cells at a
			// rate of 25 gives 10, and 7 cells at 25 gives 1 (1.75 truncated).
			int jamRate = MatchInfo.GetJamRate(matchLevelInfo);

			int jamCount = (int)((float)exPoints.Count * jamRate / 100.0f);

			// Cells are drawn in random order and the first jamCount draws become JAM, so the JAM
			// cells form a random subset of the marked cells.
			while (exPoints.Count > 0)
			{
				Data.LayerInfo layerInfo = new Data.LayerInfo();

				if (jamCount > 0)
				{
					layerInfo.layerType = (int)MatchMania.LAYER_TYPE.JAM;
				}
				else
				{
					layerInfo.layerType = (int)MatchMania.LAYER_TYPE.NORMAL;
				}


				int createIdx = UnityEngine.Random.Range(0, exPoints.Count);

				grid.CreateLayer(exPoints[createIdx], layerInfo, BlockSinkerDirection.NONE);

				exPoints.RemoveAt(createIdx);

				jamCount--;
			}
		}

		// The board outline is rebuilt from the same marked cells.
		Byte2LayeredBoard();
	}

	/// <summary>
	/// Masks every level cell with a layer. Old masks are removed first so a previous level's
	/// outline does not remain.
	/// </summary>
	public void Byte2LayeredBoard()
	{
		List<Point> masks = new List<Point>();

		for (int i = 0; i < Coordinate.width; i++)
		{
			for (int j = 0; j < Coordinate.height; j++)
			{
				if (currentLevel.layerInfo[i * Coordinate.width + j].layerType != (int)MatchMania.LAYER_TYPE.NONE)
				{
					masks.Add(new Point(i, j));
				}
			}
		}

		boundboard.RemoveMeshMasks();
		boundboard.transform.parent = transform;
		boundboard.blockScale = new Vector2(Coordinate.sizeX, Coordinate.sizeY);
		// Puts the outline's origin at puzzle cell (0,0) in this object's local space, matching
		// where grid blocks are placed.
		boundboard.transform.localPosition = Coordinate.PuzzleToWorld(new Point(0, 0));
		boundboard.SetBlockPositions(masks.ToArray(), true);
	}

	void GenerateBlock()
	{
		// One NORMAL template is passed for every cell, together with currentRate.
		Data.BlockInfo info = new Data.BlockInfo();
		info.blockType = (int)MatchMania.BLOCK_TYPE.NORMAL;
		info.blockColor = 0;
		info.detailType = 0;
		info.blockLife = 0;

		for (int x = 0; x < Coordinate.width; ++x)
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				grid.CreateBlock(gameObject, new Point(x, y), info, currentRate);
			}
		}
	}

	/// <summary>
	/// Passes isStart true, so any reshuffle needed on the first board is silent and shows no
	/// message.
	/// </summary>
	IEnumerator CoStart()
	{
		yield return StartCoroutine(CoChangeBlock(true));

		grid.SetBlockState();

		hintBlocksList.Clear();
		hintBlocksList = grid.GetHintLists();

		// Input opens only after the board has been checked valid and the hints rebuilt.
		touchBlocker = false;
	}

	void ShowHintBlock()
	{
		// No hint when there are no groups, a finger is down or input is blocked.
		if (hintBlocksList.Count <= 0 || isTouchPress || touchBlocker) return;

		// Picks one group at random and animates it on the grid and on each block. TouchDownBlock
		// stops it with grid.StopHintAnimation.
		List<BlockHandler> showHintBlocks = hintBlocksList[UnityEngine.Random.Range(0, hintBlocksList.Count)];
		grid.StartHintAnimation(showHintBlocks);
		for (int i = 0; i < showHintBlocks.Count; ++i)
		{
			showHintBlocks[i].StartHintAnimation();
		}
	}

	/// <summary>
	/// Same as TouchBlock but looks up the block by grid point.
	/// </summary>
	public void TutorialTouch(Point touchPoint)
	{
		if (touchBlocker) return;

		StartCoroutine(CoTouch(grid.Blocks[touchPoint.x, touchPoint.y]));
	}

	/// <summary>
	/// Highlights the group a tap would match. It uses the same test as CoTouch's normal branch (no
	/// booster armed, normal-touchable block, NORMAL or JAM layer), so the highlight matches what
	/// would be crushed.
	/// </summary>
	public void TouchDownBlock(BlockHandler touchBlock)
	{
		if (touchBlocker) return;

		isTouchPress = true;

		grid.StopHintAnimation();

		if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info))
		{
			if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL ||
				grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM)
			{
				List<BlockHandler> matchBlocks = grid.GetNormalMatchBlock(touchBlock);
				grid.SetDownColor(matchBlocks);
			}
		}
	}

	/// <summary>
	/// Undoes the highlight from TouchDownBlock under the same test, and releases isTouchPress so
	/// hints may resume.
	/// </summary>
	public void TouchUpBlock(BlockHandler touchBlock)
	{
		if (touchBlocker) return;

		isTouchPress = false;

		if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info))
		{
			if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL ||
				grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM)
			{
				List<BlockHandler> matchBlocks = grid.GetNormalMatchBlock(touchBlock);
				grid.SetUpColor(matchBlocks);
			}
		}
	}

	public void TouchBlock(BlockHandler touchBlock)
	{
		if (touchBlocker) return;

		StartCoroutine(CoTouch(touchBlock));
	}

	/// <summary>
	/// Runs one touch for the player (_isMe true) or the opponent and decides what happens next.
	/// The opponent's touch is started from inside this coroutine.
	/// </summary>
	IEnumerator CoTouch(BlockHandler touchBlock, bool _isMe = true)
	{
		// touchBlocker is raised at once, so taps arriving during the sequence are ignored.
		isMe = _isMe;
		touchBlocker = true;
		iceCount = 0;
		vaildTouch = false;
		comboCount = 0;
		isChangeWater = false;

		isSpecialMake = false;
		// Captured before the branches because CoNormalItemMatch clears useItem while it runs.
		bool isUseItem = (useItem != UseItem.NONE);

		// Three cases: a plain group match, a tap on an item block, or a touch with a booster
		// armed. A tap matching none of them leaves vaildTouch false.
		if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info) &&
			(grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL ||
			grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM))
		{
			yield return StartCoroutine(CoNormalMatch(touchBlock));
		}
		else if (useItem == UseItem.NONE && touchBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM)
		{
			yield return StartCoroutine(CoComposesItemMatch(touchBlock));
		}
		else if (useItem != UseItem.NONE)
		{
			if (onUseItem != null)
			{
				onUseItem(useItem, true);
			}

			// A booster touch counts as valid whatever block it hits.
			vaildTouch = true;

			yield return StartCoroutine(CoNormalItemMatch(touchBlock));
		}

		// For a normal match this is true only when CoNormalMatch found at least 2 blocks.
		if (vaildTouch)
		{
			grid.SetBlockState();

			if (onTouchCount != null)
			{
				onTouchCount(totalTouchCount);
			}

			grid.StopHintAnimation();

			// Waits for the combo banner, which returns at once below 10 crushed blocks.
			yield return StartCoroutine(CoCombeMessage(comboCount));

			// CoChangeColRow calls its callback before its first yield, so returnPopTime is
			// already set to 0.05 or 0 when the wait below is created.
			if (!isUseItem)
			{
				float returnPopTime = 0.0f;
				StartCoroutine(CoChangeColRow((float _returnPopTime) =>
				{
					returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
				}));
				yield return new WaitForSeconds(returnPopTime);
			}

			// A board with no playable moves ends the game as a fail after 1 s. touchBlocker stays
			// raised.
			if (grid.IsGameOverMap())
			{
				yield return new WaitForSeconds(1.0f);

				if (onPuzzleFail != null)
				{
					onPuzzleFail();
				}

				yield break;
			}
			else
			{
				// Reshuffles until the board is valid, then rebuilds states and hints for the next
				// touch.
				yield return StartCoroutine(CoChangeBlock());
				grid.SetBlockState();

				hintBlocksList.Clear();
				hintBlocksList = grid.GetHintLists();
			}

			SetInitAction();
		}
		else
		{
			// Wrong tap: shakes the cell's layer if one exists, otherwise the block, and plays the
			// error sound.
			if (grid.Layers[touchBlock.point.x, touchBlock.point.y] != null)
			{
				grid.Layers[touchBlock.point.x, touchBlock.point.y].gameObject.ShakeRot();
			}
			else
			{
				touchBlock.gameObject.ShakeRot();
			}

			BMSoundHelper.Play("wrong");
		}

		// No JAM left is checked first, so a board with neither JAM nor NORMAL counts as cleared.
		scoreProgress.SetProgress(GetNoneCount(), GetJamCount());

		int jamCount = GetJamCount();
		int noneCount = GetNoneCount();

		if (jamCount == 0)
		{
			if (onPuzzleClear != null)
			{
				onPuzzleClear();
			}

			yield break;
		}
		else if (noneCount == 0)
		{
			if (onPuzzleFail != null)
			{
				onPuzzleFail();
			}

			yield break;
		}

		bool isNextOpponentTurn = false;

		// Turn hand-off. A player special or any booster keeps the player's turn. A player normal
		// touch passes to the opponent. An opponent special gives the opponent another touch. An
		// opponent normal touch costs a round and returns control to the player.
		if ((isMe && vaildTouch && isSpecialMake) || isUseItem)
		{
			touchBlocker = false;
			vaildTouch = false;
		}
		else if (isMe && vaildTouch)
		{
			if (onRemainCount != null)
			{
				onRemainCount(touchLimit);
			}

			// The ribbon popup is shown with false when the turn goes to the opponent and with
			// true (below) when it returns to the player.
			Scene.ShowPopup("TurnRibbonPopup", false, (object isClose) =>
			{
			});

			isNextOpponentTurn = true;
		}
		else if (!isMe && vaildTouch && isSpecialMake)
		{
			isNextOpponentTurn = true;
		}
		else if (!isMe && vaildTouch)
		{
			// A round ends only after the opponent's ordinary touch, so the player and opponent
			// get equal turns per round.
			touchLimit--;

			touchBlocker = false;
			vaildTouch = false;

			if (touchLimit > 0)
			{
				Scene.ShowPopup("TurnRibbonPopup", true, (object isClose) =>
				{
				});
			}
		}
		else
		{
			touchBlocker = false;
			vaildTouch = false;
		}

		// When rounds run out, more NORMAL than JAM layers wins, and a tie fails. For example, 12
		// JAM against 12 NORMAL calls onPuzzleFail.
		if (touchLimit <= 0)
		{
			if (jamCount >= noneCount)
			{
				if (onPuzzleFail != null)
				{
					onPuzzleFail();
				}
			}
			else
			{
				if (onPuzzleClear != null)
				{
					onPuzzleClear();
				}
			}
		}
		else if (isNextOpponentTurn)
		{
			// Pause before the opponent acts: 0.1 s after a special, otherwise 2.5 s.
			if (isSpecialMake)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				yield return new WaitForSeconds(2.5f);
			}

			// The opponent's move comes from hintBlocksList, rebuilt above for this board.
			BlockHandler opponentTouch = GetOpponentTouchBlock();

			BlockAnimation.MevilTouch(opponentTouch.transform.position + Vector3.back * 10.0f);

			yield return new WaitForSeconds(0.8f);

			// Started without yielding, so this coroutine goes on to report touchLimit while the
			// opponent's touch runs.
			StartCoroutine(CoTouch(opponentTouch, false));
		}

		if (onRemainCount != null)
		{
			onRemainCount(touchLimit);
		}
	}


	/// <summary>
	/// Chooses the opponent's tap in priority order: a normal group of 5 or more (makes an item),
	/// then an item group of 2 or more, then any item group. Otherwise it picks the normal group
	/// covering the most NORMAL layers, since those are the cells the opponent turns to JAM. Within
	/// a tier the group and the block are picked at random.
	/// </summary>
	BlockHandler GetOpponentTouchBlock()
	{
		List<List<BlockHandler>> score_block_lists = new List<List<BlockHandler>>();
		List<List<BlockHandler>> score_item_lists = new List<List<BlockHandler>>();
		List<List<BlockHandler>> item_lists = new List<List<BlockHandler>>();
		List<List<BlockHandler>> normal_lists = new List<List<BlockHandler>>();

		for (int i = 0; i < hintBlocksList.Count; ++i)
		{
			List<BlockHandler> hintGroup = hintBlocksList[i];

			// Only hintGroup[0] is checked, so each hint group is taken to hold blocks of one type.
			if (hintGroup.Count >= 5
				&& hintGroup[0].info.blockType == (int)MatchMania.BLOCK_TYPE.NORMAL)
			{
				score_block_lists.Add(hintGroup);
			}
			else if (hintGroup[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM
					&& hintGroup.Count >= 2)
			{
				score_item_lists.Add(hintGroup);
			}
			else if (hintGroup[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM)
			{
				item_lists.Add(hintGroup);
			}
			else
			{
				normal_lists.Add(hintGroup);
			}
		}

		if (score_block_lists.Count > 0)
		{
			List<BlockHandler> touchs = score_block_lists[UnityEngine.Random.Range(0, score_block_lists.Count)];
			return touchs[UnityEngine.Random.Range(0, touchs.Count)];
		}
		else if (score_item_lists.Count > 0)
		{
			List<BlockHandler> touchs = score_item_lists[UnityEngine.Random.Range(0, score_item_lists.Count)];
			return touchs[UnityEngine.Random.Range(0, touchs.Count)];
		}
		else if (item_lists.Count > 0)
		{
			List<BlockHandler> touchs = item_lists[UnityEngine.Random.Range(0, item_lists.Count)];
			return touchs[UnityEngine.Random.Range(0, touchs.Count)];
		}
		else
		{
			List<BlockHandler> touchs = new List<BlockHandler>();

			if (normal_lists.Count > 0)
			{
				touchs = normal_lists[0];
			}

			// Starting at -1 makes the first group win even if it covers no NORMAL layer. With the
			// strict comparison, ties keep the earlier group.
			int maxNone = -1;
			for (int i = 0; i < normal_lists.Count; ++i)
			{
				int noneCount = 0;

				for (int j = 0; j < normal_lists[i].Count; ++j)
				{
					int x = normal_lists[i][j].point.x;
					int y = normal_lists[i][j].point.y;

					if (grid.Layers[x, y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL)
					{
						noneCount++;
					}
				}

				if (maxNone < noneCount)
				{
					maxNone = noneCount;
					touchs = normal_lists[i];
				}
			}

			return touchs[UnityEngine.Random.Range(0, touchs.Count)];
		}
	}

	/// <summary>
	/// Crushes the group of same-kind blocks connected to the tap and, for 5 or more, turns the
	/// tapped cell into an item.
	/// </summary>
	IEnumerator CoNormalMatch(BlockHandler touchBlock)
	{
		List<BlockHandler> matchBlocks = grid.GetNormalMatchBlock(touchBlock);

		// A single block is not a match: vaildTouch stays false and CoTouch reports a wrong tap.
		if (matchBlocks.Count >= 2)
		{
			totalTouchCount++;

			vaildTouch = true;

			if (onRemainCount != null)
			{
				onRemainCount(touchLimit);
			}

			// 60 for the first two blocks plus (i + 1) * 30 for each further one. For example, 4
			// blocks give 60 + 90 + 120 = 270.
			int score = 60;

			for (int i = 2; i < matchBlocks.Count; ++i)
			{
				score += ((i + 1) * 30);
			}

			comboCount += matchBlocks.Count;

			// Item size thresholds: 9 or more makes POP, 7 or 8 makes BOMB, 5 or 6 makes COL or
			// ROW by coin flip. Each also bumps a saved record counter and an achievement.
			if (matchBlocks.Count >= 5)
			{
				isSpecialMake = true;

				BlockItem matchItem = BlockItem.COL;

				if (matchBlocks.Count >= 9)
				{
					matchItem = BlockItem.POP;
					DataContainer<Data.Root>.Data.gamedata.record.cubeCount++;
					DataContainer<Data.Root>.Data.gamedata.SaveContext();
					JewelPopAchievement.CubeCount();
				}
				else if (matchBlocks.Count >= 7)
				{
					matchItem = BlockItem.BOMB;
					DataContainer<Data.Root>.Data.gamedata.record.bombCount++;
					DataContainer<Data.Root>.Data.gamedata.SaveContext();
					JewelPopAchievement.BombCount();
				}
				else if (matchBlocks.Count >= 5)
				{
					matchItem = UnityEngine.Random.Range(0, 2) == 0 ? BlockItem.COL : BlockItem.ROW;
					DataContainer<Data.Root>.Data.gamedata.record.firerocketCount++;
					DataContainer<Data.Root>.Data.gamedata.SaveContext();
					JewelPopAchievement.FireRocketCount();
				}

				Sequence seq = new Sequence(new SequenceParms().OnComplete(() =>
				{
				}));

				// Matched blocks are marked DESTROY, nudged toward the camera and tweened into the
				// tapped block. The 0.4 s wait below matches the tween length.
				for (int i = 0; i < matchBlocks.Count; ++i)
				{
					matchBlocks[i].status = BlockStatus.DESTROY;
					matchBlocks[i].gameObject.transform.localPosition += Vector3.back * 1.0f;
					seq.Insert(0.0f, HOTween.To(matchBlocks[i].gameObject.transform, 0.4f,
						new TweenParms().Prop("localPosition", touchBlock.transform.localPosition).Ease(EaseType.EaseInBack, 2.0f)));
				}

				// Side blocks are added after the tween loop, so they are crushed with the group
				// but do not fly in.
				matchBlocks.AddRange(grid.GetMatchSide(matchBlocks));

				seq.Play();

				yield return new WaitForSeconds(0.4f);

				Point createPoint = touchBlock.point;
				Data.BlockInfo info = new Data.BlockInfo();
				info.blockType = (int)MatchMania.BLOCK_TYPE.ITEM;
				info.detailType = (int)matchItem;
				// The item keeps the colour of the first matched block. Side blocks were added
				// after it, so index 0 is still a matched block.
				info.blockColor = matchBlocks[0].info.blockColor;

				for (int i = 0; i < matchBlocks.Count; ++i)
				{
					CrushAnimation(matchBlocks[i]);
					DestoryBlock(matchBlocks[i]);
				}

				BMSoundHelper.Play("rainbowshow");

				// The item is created after the group is destroyed so it can take the tapped cell,
				// and NONACTION keeps it from acting in this touch.
				grid.CreateBlock(gameObject, createPoint, info, currentRate);
				grid.Blocks[createPoint.x, createPoint.y].action = BlockAction.NONACTION;

				yield return StartCoroutine(CoMoveBlock());
			}
			else
			{
				matchBlocks.AddRange(grid.GetMatchSide(matchBlocks));

				for (int i = 0; i < matchBlocks.Count; ++i)
				{
					CrushAnimation(matchBlocks[i]);
					DestoryBlock(matchBlocks[i]);
				}

				yield return StartCoroutine(CoMoveBlock());
			}
		}
	}

	/// <summary>
	/// Handles a tap on an item block. Adjacent items are merged first, then the result fires.
	/// </summary>
	IEnumerator CoComposesItemMatch(BlockHandler touchBlock)
	{
		vaildTouch = true;

		if (onRemainCount != null)
		{
			onRemainCount(touchLimit);
		}

		yield return StartCoroutine(SetItemComposes(touchBlock));

		// An extended item turns every block of its colour into a rocket or bomb, waits, then
		// fires each converted block one after another.
		if (touchBlock.info.detailType == (int)BlockItem.EXTENDCOLROW || touchBlock.info.detailType == (int)BlockItem.EXTENDBOMB)
		{
			Data.BlockInfo info = new Data.BlockInfo();
			info.blockColor = touchBlock.info.blockColor;

			// Only blockColor is set on the query info, so the targets are chosen by colour.
			List<BlockHandler> blockTypeLists = grid.GetPopTargetBlockLists(info);

			for (int i = 0; i < blockTypeLists.Count; ++i)
			{
				// The third argument drops by 0.1 per target while each start is 0.1 s later, so
				// the sums match. With 3 targets: 0 + 0.3, 0.1 + 0.2 and 0.2 + 0.1 all equal 0.3.
				BlockAnimation.CubeCrash(touchBlock.transform.position, blockTypeLists[i].transform.position, (blockTypeLists.Count - i) * 0.1f);

				StartCoroutine(CoDelayExtendBlock(blockTypeLists[i], (BlockItem)touchBlock.info.detailType));
				yield return new WaitForSeconds(0.1f);
			}

			if (blockTypeLists.Count > 0)
			{
				yield return new WaitForSeconds(0.84f);
			}

			List<BlockHandler> itemRoot = new List<BlockHandler>();
			itemRoot.Add(touchBlock);

			// The tapped item's own crash is started without waiting, so it runs alongside the
			// converted blocks firing below.
			StartCoroutine(CoItemMatchCrash(itemRoot));

			for (int i = 0; i < blockTypeLists.Count; ++i)
			{
				yield return StartCoroutine(CoNormalItemMatch(blockTypeLists[i]));
			}
		}
		else
		{
			yield return StartCoroutine(CoNormalItemMatch(touchBlock));
		}
	}

	/// <summary>
	/// After 0.3 s, rewrites the target's info in place into a COL, ROW or BOMB item and rebuilds
	/// it at the same cell with the same parent and rate.
	/// </summary>
	IEnumerator CoDelayExtendBlock(BlockHandler extendBlock, BlockItem item)
	{
		yield return new WaitForSeconds(0.3f);

		// Converting a water block also moves the water line one row: WATER_1 pushes it up,
		// WATER_2 pushes it down.
		if (extendBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.WATER_1)
		{
			SetDirection(DirectionType.UP);
			SetWater(false);
		}
		else if (extendBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.WATER_2)
		{
			SetDirection(DirectionType.DOWN);
			SetWater(false);
		}

		BMSoundHelper.Play("specialshow");

		extendBlock.info.blockType = (int)MatchMania.BLOCK_TYPE.ITEM;
		extendBlock.info.blockLife = 0;

		if (item == BlockItem.EXTENDCOLROW)
		{
			extendBlock.info.detailType = UnityEngine.Random.Range(0, 2) == 0 ? (int)BlockItem.COL : (int)BlockItem.ROW;
		}
		else if (item == BlockItem.EXTENDBOMB)
		{
			extendBlock.info.detailType = (int)BlockItem.BOMB;
		}

		grid.CreateBlock(extendBlock.parent, extendBlock.point, extendBlock.info, extendBlock.rate);
	}

	/// <summary>
	/// Merges items connected to the tapped one. Index 0 stays, the others fly into the tapped
	/// block and are destroyed when the tween sequence completes. Fewer than 2 does nothing.
	/// </summary>
	IEnumerator SetItemComposes(BlockHandler touchBlock)
	{
		List<BlockHandler> itemComposes = grid.GetItemCompose(touchBlock, true);

		if (itemComposes.Count >= 2)
		{
			Sequence seq = new Sequence(new SequenceParms().OnComplete(() =>
			{
				for (int i = 1; i < itemComposes.Count; ++i)
				{
					DestoryBlock(itemComposes[i]);
				}

				// Index 0 is rebuilt through grid.CreateBlock only when its detailType is an
				// extended kind, so it shows as its new item.
				if (itemComposes[0].info.detailType == (int)BlockItem.EXTENDCOLROW ||
					itemComposes[0].info.detailType == (int)BlockItem.EXTENDBOMB)
				{
					grid.CreateBlock(itemComposes[0].parent, itemComposes[0].point, itemComposes[0].info, itemComposes[0].rate);
				}
			}));

			for (int i = 1; i < itemComposes.Count; ++i)
			{
				itemComposes[i].status = BlockStatus.DESTROY;
				itemComposes[i].gameObject.transform.localPosition += Vector3.back * 1.0f;
				seq.Insert(0.0f, HOTween.To(itemComposes[i].gameObject.transform, 0.4f,
					new TweenParms().Prop("localPosition", touchBlock.transform.localPosition).Ease(EaseType.EaseInBack, 2.0f)));
			}

			seq.Play();

			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			yield break;
		}
	}

	/// <summary>
	/// Fires an item or booster and follows chain reactions wave by wave. itemBlocks works as a
	/// queue, and each wave handles only the items present when it began.
	/// </summary>
	IEnumerator CoNormalItemMatch(BlockHandler touchBlock)
	{
		if (touchBlock == null) yield break;

		List<BlockHandler> itemBlocks = new List<BlockHandler>();
		itemBlocks.Add(touchBlock);

		// The list holds only the tapped block here, so matchTime is 0.7 s, the settling pause
		// before blocks fall.
		float matchTime = (itemBlocks.Count > 0) ? 0.7f : 0.0f;

		while (itemBlocks.Count > 0)
		{
			// The snapshot count keeps items found during this wave for the next wave. RemoveRange
			// later drops exactly the processed ones.
			int loop = itemBlocks.Count;

			for (int i = 0; i < loop; ++i)
			{
				List<BlockHandler> matchBlocks = new List<BlockHandler>();

				List<BlockHandler> getItemMatchBlock = new List<BlockHandler>();

				if (useItem == UseItem.NONE)
				{
					getItemMatchBlock = grid.GetItemMatchBlock(itemBlocks[i]);
				}
				else if (useItem != UseItem.NONE)
				{
					// With a booster armed, an item at the head of the booster's area is queued so
					// it chains. The booster effect plays at the tapped block.
					getItemMatchBlock = grid.GetUseItemMatchBlock(itemBlocks[i], useItem);

					if (getItemMatchBlock[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM)
					{
						itemBlocks.Add(getItemMatchBlock[0]);
					}

					CrushItemAnimation(useItem, touchBlock.transform.position);
				}

				for (int j = 0; j < getItemMatchBlock.Count; ++j)
				{
					// Without a booster, entry 0 goes into matchBlocks so CoItemMatchCrash reads
					// its type as the effect kind. Other items are queued once and normal blocks
					// are added once, with FindIndex removing duplicates.
					if (j == 0 && useItem == UseItem.NONE)
					{
						matchBlocks.Add(getItemMatchBlock[j]);
					}
					else if (getItemMatchBlock[j].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM
						&& itemBlocks.FindIndex(item => item == getItemMatchBlock[j]) < 0)
					{
						itemBlocks.Add(getItemMatchBlock[j]);
					}
					else if (getItemMatchBlock[j].info.blockType != (int)MatchMania.BLOCK_TYPE.ITEM
						&& matchBlocks.FindIndex(item => item == getItemMatchBlock[j]) < 0)
					{
						matchBlocks.Add(getItemMatchBlock[j]);
					}
				}

				// CUBEBOMB and JAM items and the POP and DRILL boosters are waited for. Other
				// crashes run alongside, so the rockets of one wave fire together.
				if ((grid.IsExtantBlock(itemBlocks[i]) && itemBlocks[i].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					itemBlocks[i].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.CUBEBOMB)
					|| useItem == UseItem.POP || useItem == UseItem.DRILL)
				{
					yield return StartCoroutine(CoItemMatchCrash(matchBlocks));
				}
				else if (grid.IsExtantBlock(itemBlocks[i]) && itemBlocks[i].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					itemBlocks[i].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.JAM)
				{
					yield return StartCoroutine(CoItemMatchCrash(matchBlocks));
				}
				else
				{
					StartCoroutine(CoItemMatchCrash(matchBlocks));
				}
			}

			itemBlocks.RemoveRange(0, loop);

			// The booster applies only to the first wave. Later waves use each item's own effect.
			useItem = UseItem.NONE;

			if (itemBlocks.Count > 0)
			{
				yield return new WaitForSeconds(0.3f);
			}
		}

		// After the chain ends, waits matchTime and then drops and refills the board.
		yield return new WaitForSeconds(matchTime);

		yield return StartCoroutine(CoMoveBlock());
	}

	/// <summary>
	/// Crushes one effect's blocks. matchBlocks[0] decides the effect kind, and items in the list
	/// are handled before the ordinary blocks they reach.
	/// </summary>
	IEnumerator CoItemMatchCrash(List<BlockHandler> matchBlocks)
	{
		if (matchBlocks.Count <= 0)
		{
			yield break;
		}

		Vector3 scorePosition = matchBlocks[0].transform.position;
		List<BlockHandler> matchNonItemBlockItems = new List<BlockHandler>();

		Vector3 position = matchBlocks[0].transform.position;

		// Items are crushed at once, except JAM and CUBEBOMB items, which their own branch below
		// crushes later. Ordinary blocks are collected, and only those with no life left are
		// marked DESTROY.
		for (int i = 0; i < matchBlocks.Count; ++i)
		{
			if (grid.IsExtantBlock(matchBlocks[i]) && matchBlocks[i].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM)
			{
				matchBlocks[i].status = BlockStatus.DESTROY;

				if (matchBlocks[i].info.detailType != (int)MatchMania.BLOCK_ITEM_TYPE.JAM
					&& matchBlocks[i].info.detailType != (int)MatchMania.BLOCK_ITEM_TYPE.CUBEBOMB)
				{
					CrushAnimation(matchBlocks[i]);
					DestoryBlock(matchBlocks[i], true);
				}
			}
			else if (grid.IsExtantBlock(matchBlocks[i]))
			{
				if (matchBlocks[i].info.blockLife <= 0)
				{
					matchBlocks[i].status = BlockStatus.DESTROY;
				}

				matchNonItemBlockItems.Add(matchBlocks[i]);
			}
		}

		// The COL and ROW booster branches below start their delayed crashes without yielding
		// first. They therefore read useItem before CoNormalItemMatch clears it after the wave.
		if (useItem == UseItem.DRILL)
		{
			StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[0], 0.667f));
			yield return new WaitForSeconds(0.7f);
		}
		else
		{
			// Bomb-type effects pause 0.6 s, then crush every reached block together.
			if (matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
				(matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.BOMB ||
				matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.SWAP))
			{
				yield return new WaitForSeconds(0.6f);

				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						CrushAnimation(matchNonItemBlockItems[i]);
						DestoryBlock(matchNonItemBlockItems[i], true);
					}
				}
			}
			else if ((matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.COL) ||
					(useItem == UseItem.COL))
			{
				// Column effects delay each block by its y times 0.05, so the crush sweeps along
				// the column. A block at y 4 goes after 0.2 s.
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
					}
				}
			}
			else if ((matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.ROW) ||
					(useItem == UseItem.ROW))
			{
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						// Row effects stagger the same way by x.
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
					}
				}
			}
			else if (matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.EXTENDCOLROW)
			{
				// A cross centred on the item: blocks in its row are staggered by x, blocks in its
				// column by y, and others in the list are left alone.
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.y ==
						matchBlocks[0].point.y)
					{
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
					}
					else if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.x ==
						matchBlocks[0].point.x)
					{
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
					}
				}
			}
			else if (matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.EXTENDBOMB)
			{
				// A three-wide cross: rows y-1 to y+1 staggered by x and columns x-1 to x+1
				// staggered by y.
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.y >=
						matchBlocks[0].point.y - 1 && matchNonItemBlockItems[i].point.y <=
						matchBlocks[0].point.y + 1)
					{
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
					}
					else if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.x >=
						matchBlocks[0].point.x - 1 && matchNonItemBlockItems[i].point.x <=
						matchBlocks[0].point.x + 1)
					{
						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
					}
				}
			}
			else if ((matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.CUBEBOMB) ||
					useItem == UseItem.POP)
			{
				// POP has no item block, so a temporary BlockHandler at the origin acts as the
				// source. It takes the colour of the first reached block and a point of (100,100),
				// then grows from scale 0 to two cells over 1 s.
				BlockHandler createWidgets = null;

				if (useItem == UseItem.POP)
				{
					createWidgets = Widget.Create<BlockHandler>();
					createWidgets.transform.parent = transform;
					createWidgets.transform.position = Vector3.zero + Vector3.back * 10.0f;
					createWidgets.name = "cubeItem";
					createWidgets.transform.localScale = Vector3.zero;

					Data.BlockInfo info = new Data.BlockInfo();
					info.blockType = (int)MatchMania.BLOCK_TYPE.ITEM;
					info.blockColor = matchNonItemBlockItems[0].info.blockColor;
					info.detailType = (int)MatchMania.BLOCK_ITEM_TYPE.CUBEBOMB;
					info.blockLife = 0;

					createWidgets.SetData(gameObject, new Point(100, 100), info, currentRate);
					createWidgets.sprite.spriteName = "compas";
					position = Vector3.zero;

					HOTween.To(createWidgets.gameObject.transform, 1.0f,
						new TweenParms().Prop("localScale", Vector3.one * Coordinate.sizeX * 2).Ease(EaseType.EaseOutBounce));
					yield return new WaitForSeconds(1.0f);

					createWidgets.gameObject.Bounce(0.2f, -1, 0.4f);
				}

				// One beam per target, 0.1 s apart. After the last beam and a further 0.84 s, all
				// targets are crushed.
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						BlockAnimation.CubeCrash(position, matchNonItemBlockItems[i].transform.position, (matchNonItemBlockItems.Count - i) * 0.1f);
						yield return new WaitForSeconds(0.1f);
					}
				}

				if (matchNonItemBlockItems.Count > 0)
				{
					yield return new WaitForSeconds(0.84f);
				}

				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						CrushAnimation(matchNonItemBlockItems[i]);
						DestoryBlock(matchNonItemBlockItems[i], true);
					}
				}

				// The source goes last: the temporary widget is destroyed, or the item block is
				// crushed.
				if (useItem == UseItem.POP)
				{
					CrushAnimation(createWidgets);
					Destroy(createWidgets.gameObject);
				}
				else
				{
					CrushAnimation(matchBlocks[0]);
					DestoryBlock(matchBlocks[0], true);
				}
			}
			else if (matchBlocks[0].info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
					matchBlocks[0].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.JAM)
			{
				// A JAM item crushes outward by Manhattan distance at 0.1 s per step. A block 2
				// across and 1 down goes after 0.3 s.
				matchBlocks[0].gameObject.ShakeRot(1.0f);

				float maxTime = 0.0f;

				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						int distance = Mathf.Abs(matchBlocks[0].point.x - matchNonItemBlockItems[i].point.x)
											+ Mathf.Abs(matchBlocks[0].point.y - matchNonItemBlockItems[i].point.y);

						StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], distance * 0.1f));

						if (maxTime < distance * 0.1f)
						{
							maxTime = distance * 0.1f;
						}
					}
				}

				// The JAM item itself goes when the farthest block does, and the wait of maxTime +
				// 0.01 lets callers that yield see the whole blast finished.
				StartCoroutine(CoDelayItemMatchCrash(matchBlocks[0], maxTime));

				yield return new WaitForSeconds(maxTime + 0.01f);
			}
			else
			{
				for (int i = 0; i < matchNonItemBlockItems.Count; ++i)
				{
					if (matchNonItemBlockItems[i] != null)
					{
						CrushAnimation(matchNonItemBlockItems[i]);
						DestoryBlock(matchNonItemBlockItems[i], true);
					}
				}
			}
		}

		// Same scoring formula as CoNormalMatch, and comboCount also counts the item blocks in the
		// list.
		int score = 60;

		for (int i = 2; i < matchBlocks.Count; ++i)
		{
			score += ((i + 1) * 30);
		}

		comboCount += matchBlocks.Count;

		yield break;
	}

	IEnumerator CoDelayItemMatchCrash(BlockHandler matchBlock, float delay)
	{
		yield return new WaitForSeconds(delay);

		CrushAnimation(matchBlock);
		DestoryBlock(matchBlock, true);
	}

	/// <summary>
	/// Lets remaining blocks fall. grid.SetMoveBlockPoint gives each block a movePoint, and each
	/// moved block is animated up or down and registered at its new cell.
	/// </summary>
	IEnumerator CoMoveBlock()
	{
		grid.SetMoveBlockPoint();

		int moveCount = 0;
		int completeCount = 0;

		for (int x = 0; x < Coordinate.width; ++x)
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Blocks[x, y] != null && grid.Blocks[x, y].point
					!= grid.Blocks[x, y].movePoint)
				{
					++moveCount;

					// A target with a larger y than the current one moves DOWN, otherwise UP.
					MoveDirectionType direction = (grid.Blocks[x, y].movePoint.y > grid.Blocks[x, y].point.y)
						? MoveDirectionType.DOWN : MoveDirectionType.UP;

					StartCoroutine(
						grid.Blocks[x, y].CoStartMove(direction,
						() =>
						{
							++completeCount;
						}));

					grid.SetBlock(grid.Blocks[x, y]);
				}
			}
		}

		// The wait here covers only the new blocks spawned by CoMoveRemainBlock, because the moves
		// started above are not counted.
		yield return StartCoroutine(CoMoveRemainBlock());
	}

	/// <summary>
	/// Plays the crush effect for a block's type. Types without a branch here get no effect.
	/// </summary>
	void CrushAnimation(BlockHandler crushBlock)
	{
		if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.NORMAL)
		{
			BMSoundHelper.Play("jewel");

			BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
				(BlockColor)crushBlock.info.blockColor);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.BOMB)
		{
			BlockAnimation.BombCrash(crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.SWAP)
		{
			BlockAnimation.BombCrash(crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.COL)
		{
			BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType, false);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.ROW)
		{
			BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType, false);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.EXTENDCOLROW)
		{
			BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType, false);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.EXTENDBOMB)
		{
			BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
			(BlockItem)crushBlock.info.detailType, false);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.CUBEBOMB)
		{
			BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
				(BlockColor)crushBlock.info.blockColor);
		}
		else if (crushBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ITEM &&
			crushBlock.info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.JAM)
		{
			BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5.0f,
				(BlockColor)crushBlock.info.blockColor);
		}
	}

	/// <summary>
	/// Plays the armed booster's effect at a world position. The COL and ROW rockets need a grid
	/// point, converted through this object's local space. POP is animated in CoItemMatchCrash.
	/// </summary>
	void CrushItemAnimation(UseItem item, Vector3 position)
	{
		if (useItem == UseItem.DRILL)
		{
			BlockAnimation.DrillCrash(position + Vector3.back * 10.0f);
		}
		else if (useItem == UseItem.COL)
		{
			Point point = Coordinate.WorldToPuzzle(transform.InverseTransformPoint(position));

			BlockAnimation.RocketCrash(point,
			position + Vector3.back * 10.0f, BlockItem.COL, true);
		}
		else if (useItem == UseItem.ROW)
		{
			Point point = Coordinate.WorldToPuzzle(transform.InverseTransformPoint(position));

			BlockAnimation.RocketCrash(point,
			position + Vector3.back * 10.0f, BlockItem.ROW, true);
		}
		else if (useItem == UseItem.POP)
		{
		}
		else if (useItem == UseItem.SHUFFLE)
		{
		}
	}

	/// <summary>
	/// Called before DestoryLayer changes the type, so the old type picks the effect: JAM plays the
	/// clearing effect, NORMAL the jam-forming one.
	/// </summary>
	void CrushAnimation(LayerHandler crushLayer)
	{
		if (crushLayer.info.layerType == (int)MatchMania.LAYER_TYPE.JAM)
		{
			BMSoundHelper.Play("dailybubble");
			BlockAnimation.JamCrash(crushLayer.gameObject.transform.position + Vector3.back * 10.0f);
		}
		else if (crushLayer.info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL)
		{
			BMSoundHelper.Play("makebubble");
			BlockAnimation.JamCreate(crushLayer.gameObject.transform.position + Vector3.back * 10.0f);
		}
	}

	/// <summary>
	/// Removes a block from the grid and flips the layer under it.
	/// </summary>
	void DestoryBlock(BlockHandler destroyBlock, bool isItemCrash = false)
	{
		// A copy taken before grid.BlockDestroy runs, passed on to DestoryLayer.
		Data.BlockInfo beforeInfo = new Data.BlockInfo();
		beforeInfo.blockType = destroyBlock.info.blockType;
		beforeInfo.blockColor = destroyBlock.info.blockColor;
		beforeInfo.detailType = destroyBlock.info.detailType;
		beforeInfo.blockLife = destroyBlock.info.blockLife;

		grid.BlockDestroy(destroyBlock.point);

		if (destroyBlock != null)
		{
			destroyBlock.status = BlockStatus.NONE;
		}

		// An item crash on an ICE block with life 0 or more leaves the layer untouched. Normal
		// matches always go on to DestoryLayer.
		if (destroyBlock.info.blockType == (int)MatchMania.BLOCK_TYPE.ICE && destroyBlock.info.blockLife >= 0
			&& isItemCrash)
		{
			return;
		}

		DestoryLayer(destroyBlock.point, beforeInfo);
	}

	/// <summary>
	/// The player's crushes turn JAM layers into NORMAL, and the opponent's turn NORMAL into JAM.
	/// The layer is rebuilt with the same sinker direction and the progress bar is refreshed.
	/// </summary>
	void DestoryLayer(Point point, Data.BlockInfo info)
	{
		if (isMe)
		{
			if (grid.Layers[point.x, point.y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM)
			{
				CrushAnimation(grid.Layers[point.x, point.y]);
				grid.Layers[point.x, point.y].info.layerType = (int)MatchMania.LAYER_TYPE.NORMAL;
				grid.CreateLayer(point, grid.Layers[point.x, point.y].info,
					grid.Layers[point.x, point.y].sinkerDirection);

				scoreProgress.SetProgress(GetNoneCount(), GetJamCount());
			}
		}
		else if (!isMe && grid.Layers[point.x, point.y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL)
		{
			CrushAnimation(grid.Layers[point.x, point.y]);

			grid.Layers[point.x, point.y].info.layerType = (int)MatchMania.LAYER_TYPE.JAM;
			grid.CreateLayer(point, grid.Layers[point.x, point.y].info,
				grid.Layers[point.x, point.y].sinkerDirection);

			scoreProgress.SetProgress(GetNoneCount(), GetJamCount());
		}
	}

	/// <summary>
	/// Scans every cell and skips cells without a layer. It is called several times per touch.
	/// </summary>
	public int GetJamCount()
	{
		int count = 0;

		for (int x = 0; x < Coordinate.width; ++x)
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Layers[x, y] != null && grid.Layers[x, y].info.layerType == (int)MatchMania.LAYER_TYPE.JAM)
				{
					++count;
				}
			}
		}

		return count;
	}

	public int GetNoneCount()
	{
		int count = 0;

		for (int x = 0; x < Coordinate.width; ++x)
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Layers[x, y] != null && grid.Layers[x, y].info.layerType == (int)MatchMania.LAYER_TYPE.NORMAL)
				{
					++count;
				}
			}
		}

		return count;
	}

	void SetInitAction()
	{
		grid.SetInitAction();
	}

	/// <summary>
	/// Refills empty cells with new NORMAL blocks and waits until all of them finish moving.
	/// </summary>
	IEnumerator CoMoveRemainBlock()
	{
		List<BlockHandler> moveList = new List<BlockHandler>();
		List<BlockHandler> downMoveList = new List<BlockHandler>();
		List<BlockHandler> upMoveList = new List<BlockHandler>();

		int moveCount = 0;
		int completeCount = 0;

		// Each column is filled twice: DOWN-direction cells from above and UP-direction cells from
		// below.
		for (int x = 0; x < Coordinate.width; ++x)
		{
			int startYPosition = 10;
			int checkStartY = 0;

			// Finds the fixed WALL with the largest y. Only cells past it are refilled from that
			// side, so the wall blocks the fall.
			for (int y = Coordinate.height - 1; y >= 0; --y)
			{
				if (grid.Blocks[x, y] == null || grid.Blocks[x, y].status == BlockStatus.DESTROY)
				{
					continue;
				}

				if (grid.Blocks[x, y].info.blockType == (int)MatchMania.BLOCK_TYPE.WALL &&
					grid.IsFixedBlock(grid.Blocks[x, y]))
				{
					checkStartY = y + 1;
					break;
				}
			}

			// Fills empty cells that have a layer and a DOWN direction. Spawns start off-board at
			// y 10 and go up by one each, so two holes spawn at y 10 and 11.
			for (int y = checkStartY; y < Coordinate.height; ++y)
			{
				if (!grid.IsExtantBlock(grid.Blocks[x, y]) &&
					grid.Layers[x, y] != null &&
					grid.Directions[x, y] == DirectionType.DOWN)
				{
					++moveCount;

					Data.BlockInfo info = new Data.BlockInfo();
					info.blockType = (int)MatchMania.BLOCK_TYPE.NORMAL;
					info.detailType = 0;
					info.blockColor = 0;

					grid.CreateBlock(gameObject, new Point(x, y), info, currentRate);
					grid.Blocks[x, y].action = BlockAction.NONACTION;
					grid.Blocks[x, y].transform.localPosition =
						Coordinate.PuzzleToWorld(x, startYPosition) + Vector3.back * 0.5f;

					StartCoroutine(
						grid.Blocks[x, y].CoStartMove(MoveDirectionType.DOWN,
						() =>
						{
							++completeCount;
						}));

					++startYPosition;

					downMoveList.Add(grid.Blocks[x, y]);
					moveList.Add(grid.Blocks[x, y]);
				}
			}

			// Mirror pass for UP cells: spawns at y -2, -3 and so on, below the lowest fixed WALL.
			startYPosition = -2;
			checkStartY = Coordinate.height - 1;

			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Blocks[x, y] == null || grid.Blocks[x, y].status == BlockStatus.DESTROY)
				{
					continue;
				}

				if (grid.Blocks[x, y].info.blockType == (int)MatchMania.BLOCK_TYPE.WALL &&
					grid.IsFixedBlock(grid.Blocks[x, y]))
				{
					checkStartY = y - 1;
					break;
				}
			}

			for (int y = checkStartY; y >= 0; --y)
			{
				if (!grid.IsExtantBlock(grid.Blocks[x, y]) &&
					grid.Layers[x, y] != null &&
					grid.Directions[x, y] == DirectionType.UP)
				{
					++moveCount;

					Data.BlockInfo info = new Data.BlockInfo();
					info.blockType = (int)MatchMania.BLOCK_TYPE.NORMAL;
					info.detailType = 0;
					info.blockColor = 0;

					grid.CreateBlock(gameObject, new Point(x, y), info, currentRate);
					grid.Blocks[x, y].action = BlockAction.NONACTION;
					grid.Blocks[x, y].transform.localPosition =
						Coordinate.PuzzleToWorld(x, startYPosition) + Vector3.back * 0.5f;

					StartCoroutine(
						grid.Blocks[x, y].CoStartMove(MoveDirectionType.UP,
						() =>
						{
							++completeCount;
						}));

					--startYPosition;

					upMoveList.Add(grid.Blocks[x, y]);
					moveList.Add(grid.Blocks[x, y]);
				}
			}
		}

		// Checked at the end of each frame until every spawned block has reported done. With none
		// spawned it ends at once.
		while (moveCount != completeCount)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// At level start, the water is shown only if the level has an UP direction or a WATER_1 block,
	/// and it starts below row 0 at mid-width. Later calls only animate it.
	/// </summary>
	void SetWater(bool isStart)
	{
		if (!isStart)
		{
			StartCoroutine(CoSetWater(isStart));
		}
		else
		{
			bool result = false;

			if (currentLevel.directionInfo != null)
			{
				for (int i = 0; i < currentLevel.directionInfo.Length; ++i)
				{
					if (currentLevel.directionInfo[i].directionType == (int)DirectionType.UP)
					{
						result = true;
						break;
					}
				}
			}

			if (currentLevel.blockInfo != null)
			{
				for (int i = 0; i < currentLevel.blockInfo.Length; ++i)
				{
					if (currentLevel.blockInfo[i].blockType == (int)MatchMania.BLOCK_TYPE.WATER_1)
					{
						result = true;
						break;
					}
				}
			}

			if (!result)
			{
				water.gameObject.SetActive(false);

				return;
			}

			water.gameObject.SetActive(true);

			water.transform.localPosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, -1))
				+ Vector3.back * 20.0f + Vector3.up * 0.4f;

			StartCoroutine(CoSetWater(isStart));
		}
	}

	/// <summary>
	/// Moves the water to the current direction boundary: below the board if row 0 of column 0
	/// falls DOWN, otherwise to the highest row in column 0 that is UP.
	/// </summary>
	IEnumerator CoSetWater(bool isStart)
	{
		Vector3 movePosition = water.transform.localPosition;

		if (grid.Directions[0, 0] == DirectionType.DOWN)
		{
			movePosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, -1))
				+ Vector3.back * 20.0f + Vector3.up * 0.4f;
		}
		else
		{
			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Directions[0, y] == DirectionType.UP)
				{
					movePosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, y))
						+ Vector3.back * 20.0f + Vector3.up * 0.4f;
				}
			}
		}

		// Stops any earlier water tween so repeated calls do not fight over localPosition.
		HOTween.Kill(water.gameObject.transform);

		HOTween.To(water.gameObject.transform, 0.5f,
			new TweenParms().Prop("localPosition", movePosition));

		yield return new WaitForSeconds(0.3f);

		// Sound and particles play only for in-game changes that actually flipped a row.
		if (!isStart && isChangeWater)
		{
			BMSoundHelper.Play("water2");

			waterParticle.Play();
		}
	}

	/// <summary>
	/// grid.ChangeColRow returns the rocket blocks it changed, and each gets a quick 90-degree
	/// rotate-in. The duration goes to the callback before the first yield, which CoTouch relies
	/// on.
	/// </summary>
	IEnumerator CoChangeColRow(Action<float> returnTime)
	{
		List<BlockHandler> changeColRows = grid.ChangeColRow();

		for (int i = 0; i < changeColRows.Count; ++i)
		{
			if (changeColRows[i].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.COL)
			{
				HOTween.From(changeColRows[i].transform, 0.05f, new TweenParms().Prop("localRotation", new Vector3(0.0f, 0.0f, -90.0f), true));
			}
			else if (changeColRows[i].info.detailType == (int)MatchMania.BLOCK_ITEM_TYPE.ROW)
			{
				HOTween.From(changeColRows[i].transform, 0.05f, new TweenParms().Prop("localRotation", new Vector3(0.0f, 0.0f, 90.0f), true));
			}
		}

		if (changeColRows.Count > 0)
		{
			returnTime(0.05f);
			yield return new WaitForSeconds(0.05f);
		}
		else
		{
			returnTime(0.0f);
			yield break;
		}

	}

	/// <summary>
	/// Moves the water line by count rows for the whole board, using only column 0 to decide.
	/// </summary>
	void SetDirection(DirectionType direction, int count = 1)
	{
		if (direction == DirectionType.UP)
		{
			if (grid.Directions[0, Coordinate.height - 1] == DirectionType.UP)
			{
				return;
			}

			// For UP, the first DOWN row from the top of the index range is flipped. With rows 0
			// to 2 UP and count 1, row 3 becomes UP.
			int start = 0;
			for (int y = 0; y < Coordinate.height; ++y)
			{
				if (grid.Directions[0, y] == DirectionType.DOWN)
				{
					start = y;
					break;
				}
			}

			for (int y = start; y < start + count; ++y)
			{
				if (y > Coordinate.height - 1)
				{
					break;
				}

				isChangeWater = true;

				for (int x = 0; x < Coordinate.width; ++x)
				{
					grid.Directions[x, y] = DirectionType.UP;
				}
			}
		}
		else if (direction == DirectionType.DOWN)
		{
			if (grid.Directions[0, 0] == DirectionType.DOWN)
			{
				return;
			}

			// For DOWN, the highest UP row is flipped back to DOWN, and the loop stops at row 0.
			int start = 8;
			for (int y = Coordinate.height - 1; y >= 0; --y)
			{
				if (grid.Directions[0, y] == DirectionType.UP)
				{
					start = y;
					break;
				}
			}

			for (int y = start; y > start - count; --y)
			{
				if (y < 0)
				{
					break;
				}

				isChangeWater = true;

				for (int x = 0; x < Coordinate.width; ++x)
				{
					grid.Directions[x, y] = DirectionType.DOWN;
				}
			}
		}
	}

	/// <summary>
	/// Calls grid.ResetBlock until grid.CheckVaild passes. A valid board is left unchanged.
	/// </summary>
	IEnumerator CoChangeBlock(bool isStart = false)
	{
		bool isFirst = true;

		while (!grid.CheckVaild())
		{
			// In play, the first failure shows the shuffle banner and makes 15 visible resets 0.1
			// s apart (1.5 s). Later retries are instant, and a start-of-level shuffle is always
			// silent.
			if (isFirst && !isStart)
			{
				StartCoroutine(CoShufflingMessage());

				for (int i = 0; i < 15; ++i)
				{
					grid.ResetBlock();

					yield return new WaitForSeconds(0.1f);
				}

				isFirst = false;
			}
			else
			{
				grid.ResetBlock();
			}
		}

		yield break;
	}

	/// <summary>
	/// Banner thresholds on crushed blocks: under 10 none, 10 to 19 nice, 20 to 29 great, 30 to 49
	/// awesome, 50 and up brilliant. The voice plays only when the language setting is EN, which is
	/// also the default.
	/// </summary>
	IEnumerator CoCombeMessage(int combo)
	{
		if (combo < 10)
		{
			yield break;
		}
		else if (combo >= 50)
		{
			if (PlayerPrefs.GetString("SET_LANGUAGE", "EN").Equals("EN"))
			{
				BMSoundHelper.Play("brilliant");
			}

			LocaleManager.SetLocaleSprite(comboMessage, "img_brilliant");
		}
		else if (combo >= 30)
		{
			if (PlayerPrefs.GetString("SET_LANGUAGE", "EN").Equals("EN"))
			{
				BMSoundHelper.Play("awesome");
			}

			LocaleManager.SetLocaleSprite(comboMessage, "img_awesome");
		}
		else if (combo >= 20)
		{
			if (PlayerPrefs.GetString("SET_LANGUAGE", "EN").Equals("EN"))
			{
				BMSoundHelper.Play("great");
			}

			LocaleManager.SetLocaleSprite(comboMessage, "img_great");
		}
		else if (combo >= 10)
		{
			if (PlayerPrefs.GetString("SET_LANGUAGE", "EN").Equals("EN"))
			{
				BMSoundHelper.Play("nice");
			}

			LocaleManager.SetLocaleSprite(comboMessage, "img_nice");
		}

		// The banner pops in over 1 s and holds until 1.2 s, then squashes for 0.1 s and collapses
		// for 0.2 s, so CoTouch waits about 1.5 s.
		comboMessage.gameObject.SetActive(true);

		comboMessage.gameObject.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

		HOTween.To(comboMessage.gameObject.transform, 1.0f,
			new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutElastic, 1.0f));

		yield return new WaitForSeconds(1.2f);

		HOTween.To(comboMessage.gameObject.transform, 0.1f,
			new TweenParms().Prop("localScale", new Vector3(0.4f, 1.3f, 1.0f)));

		yield return new WaitForSeconds(0.1f);

		HOTween.To(comboMessage.gameObject.transform, 0.2f,
			new TweenParms().Prop("localScale", new Vector3(1.0f, 0.0f, 1.0f)));

		yield return new WaitForSeconds(0.2f);

		comboMessage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same 1.5 s banner animation as the combo message. Callers do not wait for it.
	/// </summary>
	IEnumerator CoShufflingMessage()
	{
		BMSoundHelper.Play("shuffler");

		shuffling.gameObject.SetActive(true);

		shuffling.gameObject.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

		HOTween.To(shuffling.gameObject.transform, 1.0f,
			new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutElastic, 1.0f));

		yield return new WaitForSeconds(1.2f);

		HOTween.To(shuffling.gameObject.transform, 0.1f,
			new TweenParms().Prop("localScale", new Vector3(0.4f, 1.3f, 1.0f)));

		yield return new WaitForSeconds(0.1f);

		HOTween.To(shuffling.gameObject.transform, 0.2f,
			new TweenParms().Prop("localScale", new Vector3(1.0f, 0.0f, 1.0f)));

		yield return new WaitForSeconds(0.2f);

		shuffling.gameObject.SetActive(false);
	}

	/// <summary>
	/// The shuffle booster blocks input, and because this is a do-while it always makes the 15
	/// visible resets even on a valid board. It then retries until valid and reopens input with
	/// fresh hints.
	/// </summary>
	IEnumerator CoItemChangeBlock()
	{
		touchBlocker = true;

		bool isFirst = true;

		do
		{
			if (isFirst)
			{
				StartCoroutine(CoShufflingMessage());

				for (int i = 0; i < 15; ++i)
				{
					grid.ResetBlock();

					yield return new WaitForSeconds(0.1f);
				}

				isFirst = false;
			}
			else
			{
				grid.ResetBlock();
			}
		} while (!grid.CheckVaild());

		grid.SetBlockState();

		hintBlocksList.Clear();
		hintBlocksList = grid.GetHintLists();

		touchBlocker = false;
	}

	/// <summary>
	/// Arms DRILL when nothing is armed. Otherwise it disarms whatever is armed and returns false,
	/// so pressing a second booster cancels rather than switches. The same rule holds for the Col,
	/// Row and Pop methods below.
	/// </summary>
	public bool UseItemDrill()
	{
		if (useItem == UseItem.NONE)
		{
			useItem = UseItem.DRILL;
			return true;
		}
		else
		{
			useItem = UseItem.NONE;
			return false;
		}
	}

	public bool UseItemCol()
	{
		if (useItem == UseItem.NONE)
		{
			useItem = UseItem.COL;
			return true;
		}
		else
		{
			useItem = UseItem.NONE;
			return false;
		}
	}

	public bool UseItemRow()
	{
		if (useItem == UseItem.NONE)
		{
			useItem = UseItem.ROW;
			return true;
		}
		else
		{
			useItem = UseItem.NONE;
			return false;
		}
	}

	public bool UseItemPop()
	{
		if (useItem == UseItem.NONE)
		{
			useItem = UseItem.POP;
			return true;
		}
		else
		{
			useItem = UseItem.NONE;
			return false;
		}
	}

	/// <summary>
	/// Runs the shuffle at once instead of arming useItem, saves the usage record and returns true.
	/// </summary>
	public bool UseItemShuffle()
	{
		StartCoroutine(CoItemChangeBlock());

		DataContainer<Data.Root>.Data.gamedata.record.shufflerCount++;
		DataContainer<Data.Root>.Data.gamedata.SaveContext();
		JewelPopAchievement.ShufflerCount();

		if (onUseItem != null)
		{
			onUseItem(UseItem.SHUFFLE, true);
		}

		return true;
	}
}
