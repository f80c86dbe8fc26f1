/*
 * Runs a level of a tap-to-match board on a BlockGrid. LoadLevel builds directions, layers and
 * blocks from level data, and each touch then runs the CoTouch coroutine, which keeps touchBlocker
 * true while the move resolves. A move is a color match, a merge and firing of board items, a
 * bought item armed by a UseItem method, or a combination match. Each hit block passes through
 * DestoryBlock for missions and layers, and CoMoveBlock then drops and spawns blocks. After a
 * counted move the missions, per-turn board changes and fail conditions are checked, a stuck board
 * is reshuffled, and results go out through the Action fields.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using System;
using BMCommon;
using UnityEngine;
using Holoville.HOTween;


#region 코인 퍼즐 공통 컨트롤 부분
public partial class PuzzleCtrl : MonoBehaviour
{
    /// <summary>
    /// Raised in CoTouch once every mission reports success, just before the clear bonus turns the
    /// remaining moves into items.
    /// </summary>
    public System.Action onPuzzlePrevClear;
    /// <summary>
    /// Raised once at the end of the clear sequence with the final ScoreInfo. By then touchCount
    /// holds the counted moves and the score has been lifted to at least starCondition[0].
    /// </summary>
    public System.Action<ScoreInfo> onPuzzleClear;
    /// <summary>
    /// Raised with the fail reason and one success flag per mission, in missionInfo order. A
    /// counted move triggers it when it leaves no touchable block, no moves or a time bomb at zero.
    /// </summary>
    public System.Action<GameOver, bool[]> onPuzzleFail;
    /// <summary>
    /// Receives touchLimit each time it changes: after a counted move, after each conversion in the
    /// clear bonus, and after AddMove.
    /// </summary>
    public System.Action<int> onRemainCount;
    /// <summary>
    /// Called with true when a bought item hits a target that passed IsVaildItem in CoTouch, and by
    /// UseItemShuffle.
    /// </summary>
    public System.Action<UseItem, bool> onUseItem;
    /// <summary>
    /// Receives totalTouchCount once after loading and again after every counted move.
    /// </summary>
    public System.Action<int> onTouchCount;
    
    /// <summary>
    /// Switched to the clear loop on a win; OnCompleteJoyAnimator returns it to the default loop.
    /// </summary>
    public Spine.Unity.SkeletonAnimation joyAnimator;
    /// <summary>
    /// SetMission needs at least four slots here, and every mission loop indexes them in step with
    /// currentLevel.missionInfo.
    /// </summary>
    public PuzzleMission[] missions;
    public PuzzleProgress scoreProgress;
    public BlockGrid grid;

    /// <summary>
    /// Moved by CoSetWater either below the board or to the highest row whose direction is UP.
    /// </summary>
    public GameObject water;
    public ParticleSystem waterParticle;

    public GameObject jewelBlast;
    public ParticleSystem blastParticle;

    /// <summary>
    /// Combo banner shown by CoCombeMessage; CoJewelBlast waits while it is still active.
    /// </summary>
    public tk2dSprite comboMessage;
    public GameObject shuffling;

    /// <summary>
    /// Draws the outline of the playable cells, which Byte2LayeredBoard feeds with every cell whose
    /// level layer is not NONE.
    /// </summary>
    public DashBound boundboard;

    /// <summary>
    /// The clear bonus beams start from this object's position.
    /// </summary>
    public GameObject remainCountObj;
    /// <summary>
    /// While it is active, Update does not advance the hint timer.
    /// </summary>
    public GameObject curtain;

    /// <summary>
    /// True while a move, the startup sequence or a shuffle is resolving, and every touch entry
    /// point returns at once while it is set. It stays true after a clear, because CoTouch leaves
    /// through yield break before the reset at its end.
    /// </summary>
    public bool touchBlocker;
    
    /// <summary>
    /// Counts ice blocks destroyed during the current move. CoTouch zeroes it, DestoryBlock
    /// increments it, and SetIce grows new ice only while it is still zero.
    /// </summary>
    int iceCount = 1;
    
    /// <summary>
    /// Moves left. Counted matches and item merges spend one each, the clear bonus spends the rest,
    /// and AddMove adds five.
    /// </summary>
    int touchLimit;
    /// <summary>
    /// Counted moves made so far; copied into scoreInfo.touchCount on a clear.
    /// </summary>
    int totalTouchCount;
    /// <summary>
    /// Blocks cleared during one move, summed over every match and item chain in it; CoCombeMessage
    /// picks its banner from this total.
    /// </summary>
    int comboCount;
    /// <summary>
    /// Color rate table handed to every CreateBlock call. InitInfo picks the level's easyRate once
    /// the level has five or more recorded fails.
    /// </summary>
    int[] currentRate;

    /// <summary>
    /// One countdown per currentLevel.spawnInfo entry, at the same index. CoMoveRemainBlock
    /// decrements them on every drop pass and spawns an entry's block when its countdown runs out.
    /// </summary>
    List<int> spawnIntervals = new List<int>();
    /// <summary>
    /// Running score, replaced with a fresh ScoreInfo on each load.
    /// </summary>
    ScoreInfo scoreInfo = new ScoreInfo();
    /// <summary>
    /// Pre-game booster flags by index: 0 places a column or row rocket, 1 a bomb, and any other
    /// index a pop item.
    /// </summary>
    bool[] useBoosters = new bool[3];
    bool isTouchPress;
    /// <summary>
    /// Set by a match handler only when the touch became a counted move. CoTouch uses it to choose
    /// between the full turn and the wrong-touch shake.
    /// </summary>
    bool vaildTouch;
    /// <summary>
    /// Set by SetDirection when at least one row flips. CoSetWater plays the splash only when it is
    /// set, and CoTouch clears it at the start of each move.
    /// </summary>
    bool isChangeWater;
    /// <summary>
    /// Bought item currently armed. CoNormalItemMatch resets it to NONE after its first wave, so
    /// chained items fire with their own patterns.
    /// </summary>
    UseItem useItem;
    Data.LevelData currentLevel;

    /// <summary>
    /// Groups of blocks that can be matched, taken from the grid after every board change.
    /// ShowHintBlock animates one group at random.
    /// </summary>
    List<List<BlockHandler>> hintBlocksList = new List<List<BlockHandler>>();

    /// <summary>
    /// Seconds since the last hint attempt.
    /// </summary>
    float hintTime;

    /// <summary>
    /// Subscribing here lets the clear animation fall back to the default loop after it has
    /// completed twice.
    /// </summary>
    void Start() 
    {
        joyAnimator.state.Complete += OnCompleteJoyAnimator;
    }

    void Update()
    {
        // While the curtain is shown the hint timer is frozen, not reset.
        if (curtain.activeSelf == true)
            return;

        // A hint is tried each time the timer passes five seconds. The timer resets even when
        // ShowHintBlock declines because a press is held or a move is resolving, so a skipped hint
        // waits a full period more.
        if (hintTime <= 5f)
        {
            hintTime += Time.deltaTime;
        }
        else
        {
            ShowHintBlock();
            hintTime = 0;
        }
    }

    // 퍼즐 초기화
    public void LoadLevel(Data.LevelData _level, bool[] _useBoosters) 
    {
        // LoadLevel must run before any touch, because every other method reads currentLevel.
        Debugger.Assert(_level != null, "PuzzleCtrl _level != null");

        currentLevel = _level;
        // Only the array reference is stored, so changes the caller makes later are seen when
        // CoStart and CoChangeBoostersBlock read it.
        useBoosters = _useBoosters;
        InitInfo();
    }

    void InitInfo() 
    {
        jewelBlast.SetActive(false);
        comboMessage.gameObject.SetActive(false);
        shuffling.gameObject.SetActive(false);
        joyAnimator.loop = true;
        joyAnimator.AnimationName = "ani_joy_default";

        // A level failed five or more times draws its block colors from the easyRate table instead
        // of rate.
        if (currentLevel.record.failCount >= 5)
        {
            currentRate = currentLevel.easyRate;
        }
        else
        {
            currentRate = currentLevel.rate;
        }

        totalTouchCount = 0;
        iceCount = 1;
        hintTime = 0;
        // Touches stay blocked through board building and the startup coroutine; CoStart clears
        // the flag once the first valid board is ready.
        touchBlocker = true;
        isTouchPress = false;
        // The grid is reset first, then directions, layers and blocks are built in that order.
        // SetWater reads grid.Directions, so GenerateDirection must run before it, and hints are
        // taken only after every block and its state exist.
        grid.Init();
        GenerateDirection();
        GenerateLayer();
        GenerateBlock();
        grid.SetBlockState();
        hintBlocksList.Clear();
        hintBlocksList = grid.GetHintLists();
        // Shows and places the water only when the level uses it; see SetWater.
        SetWater(true);
        SetMission();

        scoreInfo = new ScoreInfo();
        spawnIntervals = new List<int>();
        
        // spawnIntervals ends up parallel to spawnInfo, each countdown starting at its entry's
        // interval. A level without spawnInfo leaves the list empty, so nothing ever spawns.
        if (currentLevel.spawnInfo != null)
        {
            for (int i = 0; i < currentLevel.spawnInfo.Length; i++)
            {
                spawnIntervals.Add(currentLevel.spawnInfo[i].interval);
            }
        }
        
        scoreProgress.Init(currentLevel.starCondition);
        touchLimit = currentLevel.touchLimit;
        useItem = UseItem.NONE;

        // The coroutine places boosters, makes sure the board has a move and then unlocks touches.
        StartCoroutine(CoStart());

        if (onTouchCount != null)
            onTouchCount(totalTouchCount);
    }

    
    void GenerateDirection()
    {
        for (int x = 0; x < Coordinate.width; x++)
        {
            for (int y = 0; y < Coordinate.height; y++)
            {
                // Level arrays are flat and read at x * Coordinate.width + y, the same formula
                // used by GenerateLayer, Byte2LayeredBoard, GenerateBlock and
                // CoChangeBoostersBlock. With a width of 9, for example, cell (2, 3) reads entry
                // 21.
                grid.CreateDirection(new Point(x, y), currentLevel.directionInfo[x * Coordinate.width + y]);
            }
        }

    }

    void GenerateLayer() 
    {
        // In each column, only the first playable cell found from the side the sinkers start on
        // gets the sinker direction, and every other cell gets NONE.
        BlockSinkerDirection direction = GetSinkerArrow(); 
        
        // NONE shares this scan from y = 0, but the first cell then receives NONE anyway, so no
        // cell carries a direction.
        if (direction == BlockSinkerDirection.DOWN || direction == BlockSinkerDirection.NONE) 
        {
            for (int x = 0; x < Coordinate.width; x++) 
            {
                bool isSink = false;

                for (int y = 0; y < Coordinate.height; y++) 
                {
                    if (isSink == false && currentLevel.layerInfo[x * Coordinate.width + y].layerType != (int)LayerType.NONE) 
                    {
                        grid.CreateLayer(new Point(x, y), currentLevel.layerInfo[x * Coordinate.width + y], direction);
                        isSink = true;
                    }
                    else 
                    {
                        grid.CreateLayer(new Point(x, y), currentLevel.layerInfo[x * Coordinate.width + y], BlockSinkerDirection.NONE);
                    }
                }
            }
        }
        else if (direction == BlockSinkerDirection.UP) 
        {
            // For UP sinkers each column is scanned from the highest row down, so the highest
            // playable cell in the column is the one marked.
            for (int x = 0; x < Coordinate.width; x++) 
            {
                bool isSink = false;
                
                for (int y = Coordinate.height - 1; y >= 0; y--) 
                {
                    if (isSink == false && currentLevel.layerInfo[x * Coordinate.width + y].layerType != (int)LayerType.NONE) 
                    {
                        grid.CreateLayer(new Point(x, y), currentLevel.layerInfo[x * Coordinate.width + y], direction);
                        isSink = true;
                    }
                    else 
                    {
                        grid.CreateLayer(new Point(x, y), currentLevel.layerInfo[x * Coordinate.width + y], BlockSinkerDirection.NONE);
                    }
                }
            }
        }

        Byte2LayeredBoard();
    }

    public void Byte2LayeredBoard()
    {
        // Collects every cell whose level layer is not NONE and hands the list to the outline
        // board after RemoveMeshMasks has cleared its earlier masks.
        var validPoints = new List<Point>();
        for (int x = 0; x < Coordinate.width; x++)
        {
            for (int y = 0; y < Coordinate.height; y++)
            {
                if (currentLevel.layerInfo[x * Coordinate.width + y].layerType != (int)LayerType.NONE)
                {
                    validPoints.Add(new Point(x, y));
                }
            }
        }
        boundboard.RemoveMeshMasks();
        // The outline is placed under this controller, anchored at puzzle cell (0, 0) and sized
        // one block per cell, so its shape lines up with the blocks.
        boundboard.transform.parent = this.transform;
        boundboard.blockScale = new Vector2(Coordinate.sizeX, Coordinate.sizeY);
        boundboard.transform.localPosition = Coordinate.PuzzleToWorld(new Point(0, 0));
        boundboard.SetBlockPositions(validPoints.ToArray(), true);
    }

    void GenerateBlock() 
    {
        for (int x = 0; x < Coordinate.width; x++) 
        {
            for (int y = 0; y < Coordinate.height; y++) 
            {
                // Each block is built from its level entry with the current rate table, with this
                // controller's GameObject passed as the parent.
                grid.CreateBlock(gameObject, new Point(x, y), currentLevel.blockInfo[x * Coordinate.width + y], currentRate);
            }
        }
    }

    void SetMission() 
    {
        // Exactly four widget slots are handled. A slot with a mission entry is shown and
        // initialised and the rest are hidden, so entries past the fourth never appear.
        for (int i = 0; i < 4; i++) 
        {
            if (currentLevel.missionInfo.Length > i) 
            {
                missions[i].gameObject.SetActive(true);
                missions[i].Init(currentLevel.missionInfo[i]);
            }
            else 
            {
                missions[i].gameObject.SetActive(false);
            }
        }
    }

    // 부스터 로직 시작 
    IEnumerator CoStart() 
    {
        // One booster pass places every flagged booster, so the loop stops at the first flag that
        // is set.
        for (int i = 0; i < useBoosters.Length; i++)
        {
            if (useBoosters[i] == true)
            {
                yield return StartCoroutine(CoChangeBoostersBlock());
                break;
            }
        }

        // With isStart true the reshuffle runs silently and without delays until the grid reports
        // a valid board.
        yield return StartCoroutine(CoChangeBlock(true));
        // State and hints are rebuilt because boosters and reshuffling may have changed blocks.
        grid.SetBlockState();
        hintBlocksList.Clear();
        hintBlocksList = grid.GetHintLists();
        touchBlocker = false;
    }

    // 팝 부스터 추가
    IEnumerator CoChangeBoostersBlock()
    {
        // The boosters appear one second after the board.
        yield return new WaitForSeconds(1f);

        List<BlockHandler> checkVaildBlocks = new List<BlockHandler>();

        for (int x = 0; x < Coordinate.width; x++)
        {
            for (int y = 0; y < Coordinate.height; y++)
            {
                // Candidates are playable, uncaged cells whose level entry is a NORMAL block with
                // color 0. The test reads the level data, not the live block.
                if (grid.Layers[x, y] == null)
                    continue;

                if (grid.Layers[x, y].info.layerType == (int)LayerType.NONE || grid.Layers[x, y].info.layerType == (int)LayerType.CAGE)
                    continue;

                if (currentLevel.blockInfo[x * Coordinate.width + y].blockType == (int)BlockType.NORMAL && currentLevel.blockInfo[x * Coordinate.width + y].blockColor == 0)
                {
                    checkVaildBlocks.Add(grid.Blocks[x, y]);
                }
            }
        }

        // Each set flag converts one random candidate and removes it from the list, so two
        // boosters never land on one cell. Flags {true, false, true} place one rocket and one pop
        // item.
        for (int i = 0; i < useBoosters.Length; i++)
        {
            if (useBoosters[i] == true)
            {
                Debugger.Assert(checkVaildBlocks.Count > 0, "checkVaildBlocks.Count <= 0 : Level - " + (currentLevel.stage + 1));

                int _index = UnityEngine.Random.Range(0, checkVaildBlocks.Count);
                // The candidate's info is changed in place, and CreateBlock then rebuilds the
                // block at its point from that info.
                checkVaildBlocks[_index].info.blockType = (int)BlockType.ITEM;

                if (i == 0)
                {
                    checkVaildBlocks[_index].info.detailType = UnityEngine.Random.Range(0, 2) == 0 ? (int)BlockItem.COL : (int)BlockItem.ROW;
                }
                else if (i == 1)
                {
                    checkVaildBlocks[_index].info.detailType = (int)BlockItem.BOMB;
                }
                else
                {
                    checkVaildBlocks[_index].info.detailType = (int)BlockItem.POP;
                }


                grid.CreateBlock(this.gameObject, checkVaildBlocks[_index].point, checkVaildBlocks[_index].info, currentRate);
                checkVaildBlocks.RemoveAt(_index);
            }
        }
    }

    void ShowHintBlock() 
    {
        // No hint while a finger is down, while a move resolves, or when the grid found no
        // matchable group.
        if (hintBlocksList.Count <= 0 || isTouchPress || touchBlocker)
            return;

        // One group is picked at random, and both the grid and each block in it start their hint
        // animation. TouchDownBlock and CoTouch stop it through grid.StopHintAnimation.
        List<BlockHandler> showHintBlocks = hintBlocksList[UnityEngine.Random.Range(0, hintBlocksList.Count)];
        grid.StartHintAnimation(showHintBlocks);

        for (int i = 0; i < showHintBlocks.Count; i++)
        {
            showHintBlocks[i].StartHintAnimation();
        }
    }

    // 튜토리얼 전용 터치 로직
    public void TutorialTouch(Point touchPoint) 
    {
        // Tutorial touches go straight to CoTouch by puzzle point and skip the press highlight of
        // TouchDownBlock.
        if (touchBlocker)
            return;

        StartCoroutine(CoTouch(grid.Blocks[touchPoint.x, touchPoint.y]));
    }

    public void TouchDownBlock(BlockHandler touchBlock) 
    {
        if (touchBlocker)
            return;

        // A held press suppresses hints until TouchUpBlock clears the flag.
        isTouchPress = true;
        grid.StopHintAnimation();

        // 일반 매치
        if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info)) 
        {
            // Press highlighting applies only to a plain color match with no item armed, and only
            // on layer types 0 and 1. The whole group that would match is darkened.
            if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 0 || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 1) 
            {
                List<BlockHandler> touchBlocks = grid.GetNormalMatchBlock(touchBlock);
                grid.SetDownColor(touchBlocks);
            }
        }
    }

    public void TouchUpBlock(BlockHandler touchBlock) 
    {
        if (touchBlocker)
            return;

        // The press flag clears even when the release does not land on a matchable block.
        isTouchPress = false;


        // 일반 매치
        if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info)) 
        {
            // Restores the group's color under the same conditions TouchDownBlock used to darken
            // it.
            if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 0 || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 1) 
            {
                List<BlockHandler> touchBlocks = grid.GetNormalMatchBlock(touchBlock);
                grid.SetUpColor(touchBlocks);
            }
        }
    }

    // * 중요 *
    // 터치 로직
    public void TouchBlock(BlockHandler touchBlock) 
    {
        if (touchBlocker)
            return;

        // Only one move resolves at a time. CoTouch sets touchBlocker before its first yield, and
        // StartCoroutine runs it up to that yield at once, so a second touch in the same frame is
        // refused.
        StartCoroutine(CoTouch(touchBlock));
    }

    // 기본 터치 정리 --2016_0218
    //---------------------------------------------------------------
    // 1.  터치 매치 (방해블록, 바구니, 터치박스 등등 체크) 
    //     
    // 2.  매치된 곳에 재배치 될 영역 Block Object 목록을 생성. 
    //     
    // 3.  매치된 블록 애니메이션.
    //     
    // 4.  움직이는 애니메이션 + 생성 애니메이션 ( 동시 )
    //     
    // 5.  클리어 체크 (클리어)
    // 
    // 6.  매치 체크 (매지 재조정)
    //---------------------------------------------------------------
    IEnumerator CoTouch(BlockHandler touchBlock) 
    {
        // 터치 블로커 온
        touchBlocker = true;
        // Per-move counters start fresh: iceCount tracks ice destroyed in this move, comboCount
        // the blocks cleared, and isChangeWater whether any row flipped.
        iceCount = 0;
        vaildTouch = false;
        comboCount = 0;
        isChangeWater = false;
        // Captured before matching because CoNormalItemMatch resets useItem to NONE. Bought-item
        // moves skip the per-turn board changes below.
        bool isUseItem = useItem != UseItem.NONE;

        // 일반 매치
        if (useItem == UseItem.NONE && grid.IsVaildNormalTouchBlock(touchBlock.info)
            && (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 0 || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == 1 || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.SLICETRAP)) 
        {
            // A plain color match needs no item armed, a normal touchable block, and layer type 0,
            // 1 or a slice trap.
            yield return StartCoroutine(CoNormalMatch(touchBlock));
        }
        // 보석 부스터 (컴포지션)
        else if (useItem == UseItem.NONE && touchBlock.info.blockType == (int)BlockType.ITEM && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.CAGE && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.CAGETRAP && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.TRAP_DUST) 
        {
            // Touching a board item that is not under a cage, cage trap or dust layer merges
            // neighbouring items and fires them.
            yield return StartCoroutine(CoComposesItemMatch(touchBlock));
        }
        // 게임에서 구입해서 쓰는 아이템
        else if (useItem != UseItem.NONE && IsVaildItem(touchBlock) && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.CAGETRAP && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.TRAP_DUST) 
        {
            // A bought item counts as a valid touch as soon as its target passes IsVaildItem. It
            // spends no move and does not raise totalTouchCount.
            if (onUseItem != null)
                onUseItem(useItem, true);

            vaildTouch = true;
            yield return StartCoroutine(CoNormalItemMatch(touchBlock));
        }
        // 보석 레인보우 (컴포지션)
        else if (useItem == UseItem.NONE && touchBlock.info.blockType == (int)BlockType.COMBINATION && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.CAGE && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.CAGETRAP && grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType != (int)LayerType.TRAP_DUST) 
        {
            // Combination blocks match through CoComposesCombination, under the same layer limits
            // as items.
            yield return StartCoroutine(CoComposesCombination(touchBlock));
        }

        // Only counted moves run the full turn; any other touch falls through to the wrong-touch
        // shake.
        if (vaildTouch == true) 
        {
            grid.SetBlockState();

            if (onTouchCount != null)
                onTouchCount(totalTouchCount);

            grid.StopHintAnimation();

            // 미션 체크 --
            bool isClear = true;
            // One flag per mission entry. The level is cleared only when every mission reports
            // success.
            bool[] isMissionClears = new bool[currentLevel.missionInfo.Length];
            for (int i = 0; i < currentLevel.missionInfo.Length; i++) 
            {
                isMissionClears[i] = missions[i].IsSuccess();

                if (isMissionClears[i] == false)
                    isClear = false;
            }

            // 클리어 연출 Start
            if (isClear == true) 
            {
                // Clear sequence: after a short pause the joy animation switches, the block state
                // is reset, and the listener is told a clear is coming before the bonus starts.
                yield return new WaitForSeconds(0.5f);
                joyAnimator.loop = true;
                joyAnimator.AnimationName = "ani_joy_clear";

                grid.InitBlockState();


                // The bonus turns leftover moves into rockets, since CoClearAnimation reads COL as
                // a random choice between a column and a row rocket.
                BlockItem item = BlockItem.COL;
                if (onPuzzlePrevClear != null)
                    onPuzzlePrevClear();

                scoreInfo.touchCount = totalTouchCount;

                // The last move's combo banner plays out first, and CoJewelBlast also waits while
                // any combo banner is visible.
                yield return StartCoroutine(CoCombeMessage(comboCount));

                yield return StartCoroutine(CoJewelBlast());
                yield return StartCoroutine(CoClearAnimation(item));

                // A clear always earns at least the first star: a lower score is raised to
                // starCondition[0] and the progress bar is redrawn.
                if (currentLevel.starCondition[0] > scoreInfo.score) 
                {
                    scoreInfo.score = currentLevel.starCondition[0];
                    scoreProgress.SetProgress(scoreInfo);
                }

                if (onPuzzleClear != null)
                    onPuzzleClear(scoreInfo);

                // Leaving here skips the reset at the end of the coroutine, so touchBlocker stays
                // true and the cleared board accepts no more touches.
                yield break;
            }
            // 클리어 연출 End 

            StartCoroutine(CoCombeMessage(comboCount));

            // 아이템 매치가 아닐 경우 체크 로직
            if (isUseItem == false)
            {
                // 얼음 체크
                SetIce();

                // 타임밤 변화
                SetTimebomb();

                // 카멜레온
                {
                    // Ice and time bombs update at once, just above. Each change coroutine below
                    // runs up to its first yield and reports its animation length through the
                    // callback before yielding, so by the wait returnPopTime holds the longest
                    // one. A chameleon change (0.4 s) and a cobra strike (1.6 s) give a 1.6 s
                    // wait.
                    float returnPopTime = 0; // 카멜레온과 다른 액션간의 뻥튀기.
                    StartCoroutine(CoChameleon((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));

                    // 가로 세로 변화
                    StartCoroutine(CoChangeColRow((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));

                    // 진흙바위 변화
                    StartCoroutine(CoChangeTrapLayer((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));

                    // 궁뎅이 변화
                    StartCoroutine(CoChangeDustLayer((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));

                    // 거울 변화
                    StartCoroutine(CoChangeMirror((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));

                    // 코브라 변화
                    StartCoroutine(CoChangeCobra((float _returnPopTime) =>
                    {
                        returnPopTime = (_returnPopTime > returnPopTime) ? _returnPopTime : returnPopTime;
                    }));
                    // The wait keeps the game-over and refill checks from running while these
                    // animations are still changing blocks.
                    yield return new WaitForSeconds(returnPopTime);
                }



            }

            // 게임 오버 체크
            if (grid.IsGameOverMap() == true) 
            {
                // Fail checks run in order: no touchable block first, then no moves left, then a
                // time bomb at zero. Each waits a second before telling the listener.
                yield return new WaitForSeconds(1f);
                if (onPuzzleFail != null)
                    onPuzzleFail(GameOver.NOTOUCHBLOCK, isMissionClears);
            }
            else
            {
                // 터치 리미트 체크
                if (touchLimit <= 0) 
                {
                    yield return new WaitForSeconds(1f);
                    if (onPuzzleFail != null)
                        onPuzzleFail(GameOver.OutOfMoves, isMissionClears);
                }
                // 타임밤 체크
                else if (grid.IsTimebombZero()) 
                {
                    BMSoundHelper.Play("timebomb_explode");
                    yield return new WaitForSeconds(1f);
                    if (onPuzzleFail != null)
                        onPuzzleFail(GameOver.TIMEBOMB, isMissionClears);
                }

                // 셔플 체크
                yield return StartCoroutine(CoChangeBlock());
                // The reshuffle above and the hint refresh here also run after an out-of-moves or
                // time-bomb fail was reported; only the no-touchable-block case skips them.
                grid.SetBlockState();

                // 힌트 재 갱신 
                hintBlocksList.Clear();
                hintBlocksList = grid.GetHintLists();
            }

            // grid.SetInitAction runs after every counted move, whether or not it ended in a fail.
            SetInitAction();
        }
        else 
        {
            // A touch that did not count shakes the layer when a cage, cage trap or dust layer is
            // on its cell, and the block otherwise. The wrong sound plays either way.
            if (grid.Layers[touchBlock.point.x, touchBlock.point.y] != null)
            {
                if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.CAGE
                    || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.CAGETRAP
                    || grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.TRAP_DUST)
                {
                    grid.Layers[touchBlock.point.x, touchBlock.point.y].gameObject.ShakeRot(0.5f, 30);
                    BMSoundHelper.Play("wrong");
                }
                else
                {
                    touchBlock.gameObject.ShakeRot(0.5f, 30);
                    BMSoundHelper.Play("wrong");
                }
            }
            else
            {
                touchBlock.gameObject.ShakeRot(0.5f, 30);
                BMSoundHelper.Play("wrong");
            }
        }

        // Unlocks touches and clears the move flag for the next touch.
        touchBlocker = false;
        vaildTouch = false;
    }

    // 일반 매치
    IEnumerator CoNormalMatch(BlockHandler touchBlock) 
    {
        // A lone block does not count: at least two blocks from GetNormalMatchBlock are needed to
        // spend a move.
        List<BlockHandler> matchBlocks = grid.GetNormalMatchBlock(touchBlock);

        if (matchBlocks.Count >= 2) 
        {
            touchLimit--;
            totalTouchCount++;
            vaildTouch = true;

            if (onRemainCount != null)
                onRemainCount(touchLimit);

            // Score is 60 for two blocks plus (i + 1) * 30 for each block from the third on, so 3
            // blocks give 150, 4 give 270 and 5 give 420. CoItemMatchCrash uses the same formula.
            int score = 60;
            for (int i = 2; i < matchBlocks.Count; i++)
            {
                score += ((i + 1) * 30);
            }

            // comboCount grows by the matched group only; side blocks that GetMatchSide adds later
            // do not count.
            comboCount += matchBlocks.Count;

            // The score popup goes under this controller's parent, 50 units toward the camera from
            // the touched block.
            BlockScoreHandler scoreWidget = Widget.Create<BlockScoreHandler>();
            scoreWidget.transform.parent = this.transform.parent;
            scoreWidget.transform.position = touchBlock.transform.position + Vector3.back * 50f;
            scoreWidget.name = "score";
            scoreWidget.SetData(score + string.Empty);

            scoreInfo.score += score;
            scoreProgress.SetProgress(scoreInfo);

            // Groups of five or more leave an item at the touched cell: nine or more a pop item,
            // seven or eight a bomb, five or six a random column or row rocket. Each kind also
            // raises and saves its record counter and reports its achievement.
            if (matchBlocks.Count >= 5) 
            {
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

                // Every member, the touched block included, is marked DESTROY, moved one unit
                // toward the camera and tweened onto the touched position over 0.4 s.
                Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate { }));

                // UFO 생성
                for (int i = 0; i < matchBlocks.Count; i++) 
                {
                    matchBlocks[i].status = BlockStatus.DESTROY;

                    matchBlocks[i].gameObject.transform.localPosition = matchBlocks[i].gameObject.transform.localPosition + Vector3.back * 1f;
                    seq.Insert(0, HOTween.To(matchBlocks[i].gameObject.transform, 0.4f, new TweenParms()
                        .Prop("localPosition", touchBlock.transform.localPosition)
                        .Ease(EaseType.EaseInBack, 2f)));
                }

                // Side blocks join after the tween list is built, so they take the hit in place
                // without flying.
                matchBlocks.AddRange(grid.GetMatchSide(matchBlocks));
                seq.Play();

                yield return new WaitForSeconds(0.4f);

                // The new item takes the first matched block's color. It is created at the touched
                // point after the group is destroyed, replacing the block there, and flagged
                // NONACTION.
                Point createPoint = touchBlock.point;
                Data.BlockInfo info = new Data.BlockInfo();
                info.blockType = (int)BlockType.ITEM;
                info.detailType = (int)matchItem;
                info.blockColor = matchBlocks[0].info.blockColor;

                for (int i = 0; i < matchBlocks.Count; i++) 
                {
                    // A brooch is crushed only when SetBroochColor returns true; otherwise it just
                    // takes the match color. A quartz takes the match color first, so its crash
                    // effect shows that color.
                    if (matchBlocks[i].info.blockType == (int)BlockType.OBJECT && matchBlocks[i].info.detailType == (int)BlockBlocker.BROOCH) 
                    {
                        if (matchBlocks[i].SetBroochColor((BlockColor)matchBlocks[0].info.blockColor) == true) 
                        {
                            CrushAnimation(matchBlocks[i]);
                            DestoryBlock(matchBlocks[i]);
                        }
                    }
                    else if (matchBlocks[i].info.blockType == (int)BlockType.OBJECT && matchBlocks[i].info.detailType == (int)BlockBlocker.QUARTZ)
                    {
                        matchBlocks[i].info.blockColor = matchBlocks[0].info.blockColor;
                        CrushAnimation(matchBlocks[i]);
                        DestoryBlock(matchBlocks[i]);
                    }
                    else 
                    {
                        CrushAnimation(matchBlocks[i]);
                        DestoryBlock(matchBlocks[i]);
                    }
                }

                BMSoundHelper.Play("rainbowshow");
                grid.CreateBlock(this.gameObject, createPoint, info, currentRate);
                grid.Blocks[createPoint.x, createPoint.y].action = BlockAction.NONACTION;

                // Gravity and refill run only after the new item is in place.
                yield return StartCoroutine(CoMoveBlock());
            }
            else
            {
                // Smaller groups follow the same destroy rules, without the fly-in or a new item.
                matchBlocks.AddRange(grid.GetMatchSide(matchBlocks));

                for (int i = 0; i < matchBlocks.Count; i++)
                {
                    if (matchBlocks[i].info.blockType == (int)BlockType.OBJECT && matchBlocks[i].info.detailType == (int)BlockBlocker.BROOCH)
                    {
                        if (matchBlocks[i].SetBroochColor((BlockColor)matchBlocks[0].info.blockColor) == true)
                        {
                            CrushAnimation(matchBlocks[i]);
                            DestoryBlock(matchBlocks[i]);
                        }
                    }
                    else if (matchBlocks[i].info.blockType == (int)BlockType.OBJECT && matchBlocks[i].info.detailType == (int)BlockBlocker.QUARTZ)
                    {
                        matchBlocks[i].info.blockColor = matchBlocks[0].info.blockColor;
                        CrushAnimation(matchBlocks[i]);
                        DestoryBlock(matchBlocks[i]);
                    }
                    else
                    {
                        CrushAnimation(matchBlocks[i]);
                        DestoryBlock(matchBlocks[i]);
                    }
                }

                yield return StartCoroutine(CoMoveBlock());
            }
        }
    }

    // 보석 가루 매치
    IEnumerator CoComposesItemMatch(BlockHandler touchBlock) 
    {
        // Touching an item always spends a move, even when nothing merges.
        touchLimit--;
        totalTouchCount++;
        vaildTouch = true;

        if (onRemainCount != null)
            onRemainCount(touchLimit);

        // 아이템 합치기
        yield return StartCoroutine(SetItemComposes(touchBlock));

        // An extended item that results from the merge fires by turning every block of its color
        // into a rocket or bomb, then firing each converted block in turn.
        if (touchBlock.info.detailType == (int)BlockItem.EXTENDCOLROW || touchBlock.info.detailType == (int)BlockItem.EXTENDBOMB)
        {
            // 스킬 선점 진동 폭탄 
            Data.BlockInfo _info = new Data.BlockInfo();
            _info.blockColor = touchBlock.info.blockColor;
            // The lookup info carries only the touched block's color, so every block of that color
            // becomes a target.
            List<BlockHandler> blockTypeLists = grid.GetPopTargetBlockLists(_info);

            for (int i = 0; i < blockTypeLists.Count; i++)
            {
                // Beams start 0.1 s apart, and each target converts 0.3 s after its beam starts.
                // The value (Count - i) * 0.1 s is passed to the beam effect.
                BlockAnimation.CubeCrash(touchBlock.transform.position, blockTypeLists[i].transform.position, (blockTypeLists.Count - i) * 0.1f);
                StartCoroutine(CoDelayExtendBlock(blockTypeLists[i], (BlockItem)touchBlock.info.detailType));
                yield return new WaitForSeconds(0.1f);
            }

            if (blockTypeLists.Count > 0)
            {
                // 0.84 s after the last beam starts, the chain below begins, well after that block
                // converted at 0.3 s.
                yield return new WaitForSeconds(0.84f);
            }

            // 미션 체크
            for (int i = 0; i < currentLevel.missionInfo.Length; i++)
            {
                // The extended item counts for BLOCK missions before it is crashed.
                if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && touchBlock != null)
                {
                    missions[i].UpdateMission(touchBlock.info, touchBlock.gameObject, Vector3.zero);
                }
            }

            // 보석 폭파
            List<BlockHandler> itemRoot = new List<BlockHandler>();
            itemRoot.Add(touchBlock);
            // The source item crashes in parallel, while the converted blocks fire one after
            // another, each chain awaited together with its drop.
            StartCoroutine(CoItemMatchCrash(itemRoot));

            for (int i = 0; i < blockTypeLists.Count; i++) 
            {
                yield return StartCoroutine(CoNormalItemMatch(blockTypeLists[i]));
            }
        }
        else
        {
            // Any other item fires its own pattern through the chain resolver.
            yield return StartCoroutine(CoNormalItemMatch(touchBlock));
        }

        
    }

    IEnumerator CoDelayExtendBlock(BlockHandler extendBlock, BlockItem item)
    {
        // Each conversion lands 0.3 s after its beam starts.
        yield return new WaitForSeconds(0.3f);

        // 미션 체크
        for (int i = 0; i < currentLevel.missionInfo.Length; i++)
        {
            // The block counts for BLOCK missions as the type it was before conversion.
            if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && extendBlock != null)
            {
                missions[i].UpdateMission(extendBlock.info, extendBlock.gameObject, Vector3.zero);
            }
        }

        // 특정블록 color변환 체크
        if (extendBlock.info.blockType == 5)
        {
            // Block types 5 and 7 flip the direction rows up or down and move the water, just as
            // DestoryBlock does when it removes them, because conversion takes them off the board.
            SetDirection(DirectionType.UP);
            SetWater(false);
        }
        else if (extendBlock.info.blockType == 7)
        {
            SetDirection(DirectionType.DOWN);
            SetWater(false);
        }

        BMSoundHelper.Play("specialshow");
        // Life is set to zero so the new item goes on its first hit.
        extendBlock.info.blockType = (int)BlockType.ITEM;
        extendBlock.info.blockLife = 0;

        if (item == BlockItem.EXTENDCOLROW)
        {
            extendBlock.info.detailType = UnityEngine.Random.Range(0, 2) == 0 ? (int)BlockItem.COL : (int)BlockItem.ROW;
        }
        else if (item == BlockItem.EXTENDBOMB)
        {
            extendBlock.info.detailType = (int)BlockItem.BOMB;
        }

        // The block is rebuilt with its own parent and rate. A block on a cage layer also breaks
        // the cage, using a copy of the new item's info.
        grid.CreateBlock(extendBlock.parent, extendBlock.point, extendBlock.info, extendBlock.rate);
        if (grid.Layers[extendBlock.point.x, extendBlock.point.y].info.layerType == (int)LayerType.CAGE)
        {
            Data.BlockInfo _exInfo = new Data.BlockInfo();
            _exInfo.blockType = extendBlock.info.blockType;
            _exInfo.blockColor = extendBlock.info.blockColor;
            _exInfo.detailType = extendBlock.info.detailType;
            _exInfo.blockLife = extendBlock.info.blockLife;
            DestoryLayer(extendBlock.point, _exInfo);
        }

    }

    // 보석 가루 합치기 
    IEnumerator SetItemComposes(BlockHandler touchBlock) 
    {
        // Element 0 stays, and every other element flies into the touched block over 0.4 s and is
        // destroyed when the sequence completes.
        List<BlockHandler> itemComposes = grid.GetItemCompose(touchBlock, true);

        if (itemComposes.Count >= 2)
        {
            Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate {
                for (int i = 1; i < itemComposes.Count; i++)
                {
                    DestoryBlock(itemComposes[i]);
                }

                // When element 0 ends up as an extended item it is rebuilt after the merge, so the
                // block shows that type.
                if (itemComposes[0].info.detailType == (int)BlockItem.EXTENDCOLROW || itemComposes[0].info.detailType == (int)BlockItem.EXTENDBOMB)
                {
                    grid.CreateBlock(itemComposes[0].parent, itemComposes[0].point, itemComposes[0].info, itemComposes[0].rate);
                }
            }));

            for (int i = 1; i < itemComposes.Count; i++)
            {
                itemComposes[i].status = BlockStatus.DESTROY;

                itemComposes[i].gameObject.transform.localPosition = itemComposes[i].gameObject.transform.localPosition + Vector3.back * 1f;
                seq.Insert(0, HOTween.To(itemComposes[i].gameObject.transform, 0.4f, new TweenParms()
                    .Prop("localPosition", touchBlock.transform.localPosition)
                    .Ease(EaseType.EaseInBack, 2f)));
            }

            seq.Play();

            yield return new WaitForSeconds(0.4f);
        }
        else
        {
            // With fewer than two items nothing merges and the caller goes on at once.
            yield break;
        }
    }

    // 보석 아이템 매치
    IEnumerator CoNormalItemMatch(BlockHandler touchBlock) 
    {
        if (touchBlock == null)
            yield break;

        // Item chains resolve in waves. Each wave fires the items queued at its start, and items
        // hit along the way are queued for the next wave, 0.3 s later.
        List<BlockHandler> itemBlocks = new List<BlockHandler>();
        itemBlocks.Add(touchBlock);
        // itemBlocks already holds touchBlock here, so matchTime is 0.7 s on this path.
        float matchTime = (itemBlocks.Count > 0) ? 0.7f : 0f;
        
        while (itemBlocks.Count > 0)
        {
            // loop fixes the wave size, so items added while firing wait for the next wave.
            int loop = itemBlocks.Count;

            for (int i = 0; i < loop; i++)    // Item 연계 폭발
            {
                List<BlockHandler> matchBlocks = new List<BlockHandler>();
                List<BlockHandler> getItemMatchBlock = new List<BlockHandler>();

                if (useItem == UseItem.NONE)
                {
                    // With no bought item the item's own pattern is used. The first returned block
                    // is kept as matchBlocks[0], which CoItemMatchCrash reads to choose the
                    // effect.
                    getItemMatchBlock = grid.GetItemMatchBlock(itemBlocks[i]);
                }
                else if(useItem != UseItem.NONE)    // Item 연계 사용시
                {
                    // A bought item uses its own pattern from the touched block. If the first hit
                    // is a board item outside a cage it joins the queue, and the bought item's
                    // effect plays at the touched block.
                    getItemMatchBlock = grid.GetUseItemMatchBlock(itemBlocks[i], useItem);
                    if (getItemMatchBlock[0].info.blockType == (int)BlockType.ITEM && grid.Layers[getItemMatchBlock[0].point.x, getItemMatchBlock[0].point.y].info.layerType != (int)LayerType.CAGE)
                    {
                        itemBlocks.Add(getItemMatchBlock[0]);
                    }

                    CrushItemAnimation(useItem, touchBlock.transform.position);
                }

                // Caged blocks always go to the crash list so the cage takes the hit. Other items
                // are queued once each instead of being crashed directly, and plain blocks are
                // kept once each.
                for (int j = 0; j < getItemMatchBlock.Count; j++)
                {
                    if (j == 0 && useItem == UseItem.NONE)
                    {
                        matchBlocks.Add(getItemMatchBlock[j]);
                    }
                    else if (grid.Layers[getItemMatchBlock[j].point.x, getItemMatchBlock[j].point.y].info.layerType == (int)LayerType.CAGE) 
                    {
                        matchBlocks.Add(getItemMatchBlock[j]);
                    }
                    else if (getItemMatchBlock[j].info.blockType == (int)BlockType.ITEM && itemBlocks.FindIndex(item => item == getItemMatchBlock[j]) < 0) 
                    {
                        itemBlocks.Add(getItemMatchBlock[j]);
                    }
                    else if (getItemMatchBlock[j].info.blockType != (int)BlockType.ITEM && matchBlocks.FindIndex(item => item == getItemMatchBlock[j]) < 0)
                    {
                        matchBlocks.Add(getItemMatchBlock[j]);
                    }
                }

                // Pop and big-pop items, and a bought pop or drill, are awaited because their
                // effects play over time; other patterns start and the loop goes on. && binds
                // tighter than ||, so a bought pop or drill takes this path whatever item is
                // queued.
                if (grid.IsExtantBlock(itemBlocks[i]) && itemBlocks[i].info.blockType == (int)BlockType.ITEM && itemBlocks[i].info.detailType == (int)BlockItem.POP || useItem == UseItem.POP || useItem == UseItem.DRILL) 
                {
                    yield return StartCoroutine(CoItemMatchCrash(matchBlocks));
                }
                else if (grid.IsExtantBlock(itemBlocks[i]) && itemBlocks[i].info.blockType == (int)BlockType.ITEM && itemBlocks[i].info.detailType == (int)BlockItem.BIGPOP) 
                {
                    yield return StartCoroutine(CoItemMatchCrash(matchBlocks));
                }
                else
                {
                    StartCoroutine(CoItemMatchCrash(matchBlocks));
                }

            }

            // Processed items leave the queue, and useItem is reset so later waves fire board
            // items with their own patterns.
            itemBlocks.RemoveRange(0, loop);
            useItem = UseItem.NONE;

            if (itemBlocks.Count > 0)
                yield return new WaitForSeconds(0.3f);
        }

        // Drops and refill start only after the whole chain and a final 0.7 s.
        yield return new WaitForSeconds(matchTime);
        yield return StartCoroutine(CoMoveBlock());
    }


    // 보석 아이템 매치 폭발
    IEnumerator CoItemMatchCrash(List<BlockHandler> matchBlocks) 
    {
        if (matchBlocks.Count <= 0)
            yield break;

        // The popup appears at the first block, normally the firing item.
        Vector3 scorePosition = matchBlocks[0].transform.position;

        List<BlockHandler> matchNonItemBlockItems = new List<BlockHandler>();
        Vector3 position = matchBlocks[0].transform.position;
        // Blocks are sorted here. Caged blocks always go to the crash list and are marked DESTROY
        // only at life 0 or below. Items are marked DESTROY and, except pop kinds, crash right
        // away. Any other block goes to the crash list, marked DESTROY only at life 0 or below.
        for (int i = 0; i < matchBlocks.Count; i++) 
        {
            if (grid.Layers[matchBlocks[i].point.x, matchBlocks[i].point.y].info.layerType == (int)LayerType.CAGE)
            {
                // 얼음일 경우 체크
                if (matchBlocks[i].info.blockLife <= 0)
                {
                    matchBlocks[i].status = BlockStatus.DESTROY;
                }

                matchNonItemBlockItems.Add(matchBlocks[i]);
            }
            else if (grid.IsExtantBlock(matchBlocks[i]) && matchBlocks[i].info.blockType == (int)BlockType.ITEM) 
            {
                matchBlocks[i].status = BlockStatus.DESTROY;

                if (matchBlocks[i].info.detailType != (int)BlockItem.POP && matchBlocks[i].info.detailType != (int)BlockItem.BIGPOP) 
                {
                    CrushAnimation(matchBlocks[i]);
                    DestoryBlock(matchBlocks[i], true);
                }
            }
            else if (grid.IsExtantBlock(matchBlocks[i])) 
            {
                // 양파 체크
                if (matchBlocks[i].info.blockLife <= 0)
                {
                    matchBlocks[i].status = BlockStatus.DESTROY;
                }

                matchNonItemBlockItems.Add(matchBlocks[i]);
            }
        }

        // A drill crashes only the first block on the crash list, 0.667 s in, and then waits 0.7
        // s.
        if (useItem == UseItem.DRILL)
        {
            StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[0], 0.667f));
            yield return new WaitForSeconds(0.7f);
        }
        else
        {
            // Timing follows matchBlocks[0] or the bought item. Bombs wait 0.6 s and then crash
            // everything, while rockets ripple along their line at 0.05 s per cell of the
            // coordinate they run along.
            if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && (matchBlocks[0].info.detailType == (int)BlockItem.BOMB || matchBlocks[0].info.detailType == (int)BlockItem.BIGBOMB))
            {
                yield return new WaitForSeconds(0.6f);

                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        if (grid.Layers[matchNonItemBlockItems[i].point.x, matchNonItemBlockItems[i].point.y].info.layerType == (int)LayerType.CAGE)
                        {
                            CrushAnimation(grid.Layers[matchNonItemBlockItems[i].point.x, matchNonItemBlockItems[i].point.y]);
                        }
                        else
                        {
                            CrushAnimation(matchNonItemBlockItems[i]);
                        }

                        DestoryBlock(matchNonItemBlockItems[i], true);
                    }

                }
            }
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.COL || useItem == UseItem.COL)
            {
                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        // A column ripples by row: the block at y = 4 crashes 0.2 s after the one
                        // at y = 0.
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
                    }
                }
            }
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.ROW || useItem == UseItem.ROW)
            {
                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        // A row ripples by column in the same way, using x.
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
                    }
                }
            }
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.COLROW)
            {
                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    // A cross uses the x delay for blocks on its row and the y delay for blocks on
                    // its column.
                    if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.y == matchBlocks[0].point.y)
                    {
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
                    }
                    else if (matchNonItemBlockItems[i] != null && matchNonItemBlockItems[i].point.x == matchBlocks[0].point.x)
                    {
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
                    }
                }
            }
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.BIGCOLROW)
            {
                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    // A big cross covers the three rows and three columns around the item. Blocks
                    // in the row band ripple by x and the rest by y.
                    if (matchNonItemBlockItems[i] != null
                        && matchNonItemBlockItems[i].point.y >= matchBlocks[0].point.y - 1
                        && matchNonItemBlockItems[i].point.y <= matchBlocks[0].point.y + 1)
                    {
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.x * 0.05f));
                    }
                    else if (matchNonItemBlockItems[i] != null
                        && matchNonItemBlockItems[i].point.x >= matchBlocks[0].point.x - 1
                        && matchNonItemBlockItems[i].point.x <= matchBlocks[0].point.x + 1)
                    {
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], matchNonItemBlockItems[i].point.y * 0.05f));
                    }
                }
            }
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.POP || useItem == UseItem.POP)
            {
                // Pop effects beam from a center to every target 0.1 s apart, wait 0.84 s after
                // the last, then crash them all. A bought pop first builds a temporary pop item at
                // the world origin with point (100, 100) and the first target's color, grows it
                // for 1 s and destroys it at the end. A board pop crashes itself at the end.
                BlockHandler createWidgets = null;

                if (useItem == UseItem.POP)
                {
                    createWidgets = Widget.Create<BlockHandler>();
                    createWidgets.transform.parent = this.transform;
                    createWidgets.transform.position = Vector3.zero + Vector3.back * 10f;
                    createWidgets.name = "cubeItem";
                    createWidgets.transform.localScale = Vector3.zero;

                    Data.BlockInfo info = new Data.BlockInfo();
                    info.blockType = (int)BlockType.ITEM;
                    info.blockColor = matchNonItemBlockItems[0].info.blockColor;
                    info.detailType = (int)BlockItem.POP;
                    info.blockLife = 0;
                    createWidgets.SetData(this.gameObject, new Point(100, 100), info, currentRate);
                    createWidgets.sprite.spriteName = "compas";
                    position = Vector3.zero;

                    HOTween.To(createWidgets.gameObject.transform, 1f, new TweenParms()
                            .Prop("localScale", Vector3.one * Coordinate.sizeX * 2f)
                            .Ease(EaseType.EaseOutBounce));
                    yield return new WaitForSeconds(1f);
                    createWidgets.gameObject.Bounce(0.2f, -1, 0.4f);
                }

                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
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

                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        CrushAnimation(matchNonItemBlockItems[i]);
                        DestoryBlock(matchNonItemBlockItems[i], true);
                    }
                }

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
            else if (matchBlocks[0].info.blockType == (int)BlockType.ITEM && matchBlocks[0].info.detailType == (int)BlockItem.BIGPOP)
            {
                // A big pop spreads by Manhattan distance at 0.1 s per step. A target 3 columns
                // and 2 rows away crashes after 0.5 s, and the big pop itself crashes with the
                // farthest target.
                matchBlocks[0].gameObject.ShakeRot(1f, 30);
                float maxTime = 0f;

                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        int _dist = Mathf.Abs(matchBlocks[0].point.x - matchNonItemBlockItems[i].point.x) + Mathf.Abs(matchBlocks[0].point.y - matchNonItemBlockItems[i].point.y);
                        StartCoroutine(CoDelayItemMatchCrash(matchNonItemBlockItems[i], _dist * 0.1f));

                        if (maxTime < _dist * 0.1f)
                            maxTime = _dist * 0.1f;
                    }
                }

                StartCoroutine(CoDelayItemMatchCrash(matchBlocks[0], maxTime));
                // Waits just past the last delayed crash.
                yield return new WaitForSeconds(maxTime + 0.01f);
            }
            else
            {
                // Any other item crashes its targets at once.
                for (int i = 0; i < matchNonItemBlockItems.Count; i++)
                {
                    if (matchNonItemBlockItems[i] != null)
                    {
                        CrushAnimation(matchNonItemBlockItems[i]);
                        DestoryBlock(matchNonItemBlockItems[i], true);
                    }
                }
            }
        }

        // Scored like a color match, counting every block in matchBlocks, the item included.
        int score = 60;
        for (int i = 2; i < matchBlocks.Count; i++)
        {
            score += ((i + 1) * 30);
        }

        comboCount += matchBlocks.Count;

        BlockScoreHandler scoreWidget = Widget.Create<BlockScoreHandler>();
        scoreWidget.transform.parent = this.transform.parent;
        scoreWidget.transform.position = scorePosition + Vector3.back * 50f;
        scoreWidget.name = "score";
        scoreWidget.SetData(score + string.Empty);

        scoreInfo.score += score;
        scoreProgress.SetProgress(scoreInfo);
    }

    // 보석 아이템 매치  딜레이 폭발 
    IEnumerator CoDelayItemMatchCrash(BlockHandler matchBlock, float delay) 
    {
        // After the delay the cage layer plays the effect instead of the block when the cell is
        // caged, and DestoryBlock is then called as an item crash.
        yield return new WaitForSeconds(delay);

        if (grid.Layers[matchBlock.point.x, matchBlock.point.y].info.layerType == (int)LayerType.CAGE)
        {
            CrushAnimation(grid.Layers[matchBlock.point.x, matchBlock.point.y]);
        }
        else
        {
            CrushAnimation(matchBlock);
        }


        DestoryBlock(matchBlock, true);
    }

    IEnumerator CoComposesCombination(BlockHandler touchBlock) 
    {
        // At least two blocks from GetCombinationMatchBlock are needed to spend a move.
        List<BlockHandler> matchBlocks = grid.GetCombinationMatchBlock(touchBlock);

        if (matchBlocks.Count >= 2) 
        {
            touchLimit--;
            totalTouchCount++;
            vaildTouch = true;

            if (onRemainCount != null)
                onRemainCount(touchLimit);

            Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate { }));

            // UFO 생성
            for (int i = 0; i < matchBlocks.Count; i++) 
            {
                // The touched block is not marked DESTROY, because it stays on the board and takes
                // its damage through DestoryBlock.
                if (touchBlock != matchBlocks[i])
                {
                    matchBlocks[i].status = BlockStatus.DESTROY;
                }
                // Blocks move two units toward the camera here, against one for a color match.
                matchBlocks[i].gameObject.transform.localPosition = matchBlocks[i].gameObject.transform.localPosition + Vector3.back * 2f;
                seq.Insert(0, HOTween.To(matchBlocks[i].gameObject.transform, 0.4f, new TweenParms()
                    .Prop("localPosition", touchBlock.transform.localPosition)
                    .Ease(EaseType.EaseInBack, 2f)));
            }

            matchBlocks.AddRange(grid.GetMatchSide(matchBlocks));
            seq.Play();

            yield return new WaitForSeconds(0.4f);

            // Non-combination members go through DestoryBlock. Other combination blocks break
            // their layer with a copy of their info and are removed directly, skipping their life
            // count. The touched block loses one life through DestoryBlock.
            for (int i = 0; i < matchBlocks.Count; i++) 
            {
                if (matchBlocks[i].info.blockType != (int)BlockType.COMBINATION)
                {
                    DestoryBlock(matchBlocks[i]);
                }
                else if (touchBlock != matchBlocks[i])
                {
                    Data.BlockInfo _info = new Data.BlockInfo();
                    _info.blockType = matchBlocks[i].info.blockType;
                    _info.blockColor = matchBlocks[i].info.blockColor;
                    _info.detailType = matchBlocks[i].info.detailType;
                    _info.blockLife = matchBlocks[i].info.blockLife;
                    DestoryLayer(matchBlocks[i].point, _info);

                    grid.BlockDestroy(matchBlocks[i].point);
                }
                else
                {
                    DestoryBlock(matchBlocks[i]);
                }
            }


            yield return StartCoroutine(CoMoveBlock());
        }

    }

    IEnumerator CoMoveBlock() 
    {
        // Gravity and refill repeat until grid.GetFinalSinker finds no sinker to collect.
        while (true)
        {
            // The grid computes each block's target cell. Blocks whose target differs start
            // moving, UP when the target row is higher, and are registered at their new cell.
            grid.SetMoveBlockPoint();

            int moveCount = 0;
            int completeCount = 0;
            for (int x = 0; x < Coordinate.width; x++)
            {
                for (int y = 0; y < Coordinate.height; y++)
                {
                    if (grid.Blocks[x, y] != null)
                    {
                        if (grid.Blocks[x, y].point != grid.Blocks[x, y].movePoint)
                        {
                            moveCount++;
                            MoveDirectionType directionType =(grid.Blocks[x, y].movePoint.y > grid.Blocks[x, y].point.y) ? MoveDirectionType.UP : MoveDirectionType.DOWN;
                            StartCoroutine(grid.Blocks[x, y].CoStartMove(directionType, delegate { completeCount++; }));
                            grid.SetBlock(grid.Blocks[x, y]);
                        }
                    }
                }
            }

            // Refill spawns blocks into the holes left after falling and waits for those spawned
            // blocks to land.
            yield return StartCoroutine(CoMoveRemainBlock());

            // 미키는 석세서 다 떨어진 후 타이밍에 처리  --2016_0218
            if (BreakSinker() == true)
            {
                // Only when sinkers are found does the loop wait for this pass's moves, counted by
                // the completion callbacks.
                while (moveCount != completeCount)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Each collected sinker is crushed and destroyed and raises the treasure record,
                // which is saved once per batch. The loop then runs again, because the removed
                // sinkers leave holes.
                List<BlockHandler> finalSinkers = grid.GetFinalSinker();
                for (int i = 0; i < finalSinkers.Count; i++)
                {
                    BMSoundHelper.Play("sinker");
                    CrushAnimation(finalSinkers[i]);
                    DestoryBlock(finalSinkers[i], false);

                    DataContainer<Data.Root>.Data.gamedata.record.treasureCount++;

                }
                if (finalSinkers.Count > 0)
                {
                    DataContainer<Data.Root>.Data.gamedata.SaveContext();

                    JewelPopAchievement.TreasureCount();
                }
            }
            else
            {
                break;
            }
        }

    }

    void CrushAnimation(BlockHandler crushBlock) 
    {
        // Picks the effect and sound for a hit block by type and detail, spawned 5 units toward
        // the camera. The only lasting change is the potion record for block type 5.
        if (crushBlock.info.blockType == (int)BlockType.NORMAL) 
        {
            BMSoundHelper.Play("jewel");
            BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockMission.CHAMELEON) 
        {
            BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && (crushBlock.info.detailType == (int)BlockBlocker.SILVERCUP)) 
        {
            BlockAnimation.TreasureChestCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, "treasurechest");
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.TIMEBOMB) 
        {
            BlockAnimation.TimeBombCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.BROOCH) 
        {
            BlockAnimation.BroochCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, true);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.COLORSTONESLAB)
        {
            BlockAnimation.ColorStoneSlabCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.STONESLAB) 
        {
            BlockAnimation.StoneSlabCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, crushBlock.info.blockLife);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.MAGICBALL) 
        {
            BlockAnimation.MagicBallCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.BOMB) 
        {
            BlockAnimation.BombCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.BIGBOMB) 
        {
            BlockAnimation.BombCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.COL)
        {
            BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.ROW) 
        {
            BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.COLROW)
        {
            BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.BIGCOLROW)
        {
            BlockAnimation.RocketCrash(crushBlock.point, crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockItem)crushBlock.info.detailType);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.SHELL) 
        {
            BlockAnimation.ShellCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, "shell");
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.MAGICPOT) 
        {
            BlockAnimation.TreasureChestCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, "magicball");
        }
        else if (crushBlock.info.blockType == (int)BlockType.COMBINATION && crushBlock.info.detailType == 0) 
        {
            BlockAnimation.TreasureChestCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, "treasurechest");
        }
        else if (crushBlock.info.blockType == 5) 
        {
            BlockAnimation.WaterCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f);
            // Crushing block type 5 raises and saves the potion record and reports the
            // achievement.
            DataContainer<Data.Root>.Data.gamedata.record.potionCount++;
            DataContainer<Data.Root>.Data.gamedata.SaveContext();

            JewelPopAchievement.PotionCount();
        }
        else if (crushBlock.info.blockType == 7) 
        {
            BMSoundHelper.Play("emptypotion");
            BlockAnimation.WaterCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.ICE) 
        {
            BlockAnimation.IceCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.POP) 
        {
            BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.ITEM && crushBlock.info.detailType == (int)BlockItem.BIGPOP) 
        {
            BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.POUCH) 
        {
            for (int i = 0; i < currentLevel.missionInfo.Length; i++)
            {
                // A pouch plays its effect only while an unfinished BLOCK mission targets pouches,
                // once for each such mission.
                if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && crushBlock != null && !missions[i].IsSuccess() && missions[i].missionInfo.detailType == (int)BlockBlocker.POUCH)
                {
                    BlockAnimation.PouchCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, crushBlock.gameObject);
                }
            }
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.QUARTZ)
        {
            // A quartz with life left only plays its sound; it shatters at life 0 or below.
            if (crushBlock.info.blockLife <= 0)
            {
                BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
            }
            else
            {
                BMSoundHelper.Play("quartz");
            }

        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == (int)BlockBlocker.HARP)
        {
            // A harp plays its sound only on the final hit, but the slab effect with its life
            // plays on every hit.
            if (crushBlock.info.blockLife <= 0)
            {
                BMSoundHelper.Play("harp");
            }

            BlockAnimation.StoneSlabCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, crushBlock.info.blockLife);
        }
        else if (crushBlock.info.blockType == (int)BlockType.OBJECT && crushBlock.info.detailType == 15)
        {
            // Detail type 15 plays its collect sound only at life 0 or below, with the normal
            // crash effect on every hit.
            if (crushBlock.info.blockLife <= 0)
            {
                BMSoundHelper.Play("amber_collect");
            }

            BlockAnimation.NormalCrash(crushBlock.gameObject.transform.position + Vector3.back * 5f, (BlockColor)crushBlock.info.blockColor);
        }
    }

    void CrushItemAnimation(UseItem item, Vector3 position)
    {
        // Plays the bought item's effect, chosen from the useItem field. Rockets convert the world
        // position into a puzzle cell, so the beam starts on the touched line.
        if (useItem == UseItem.DRILL)
        {
            BlockAnimation.DrillCrash(position + Vector3.back * 10f);
        }
        else if (useItem == UseItem.COL)
        {
            Point _point = Coordinate.WorldToPuzzle(transform.InverseTransformPoint(position));
            BlockAnimation.RocketCrash(_point, position + Vector3.back * 10f, BlockItem.COL, true);
        }
        else if (useItem == UseItem.ROW)
        {
            Point _point = Coordinate.WorldToPuzzle(transform.InverseTransformPoint(position));
            BlockAnimation.RocketCrash(_point, position + Vector3.back * 10f, BlockItem.ROW, true);
        }
        else if (useItem == UseItem.POP)
        {

        }
        else if (useItem == UseItem.SHUFFLE)
        {

        }
    }

    void CrushAnimation(LayerHandler crushLayer)
    {
        // Only cages and layer type 1 have a break effect.
        if (crushLayer.info.layerType == (int)LayerType.CAGE)
        {
            BlockAnimation.CageCrash(crushLayer.gameObject.transform.position + Vector3.back * 5f);
        }
        else if (crushLayer.info.layerType == 1)
        {
            BlockAnimation.ShellCrash(crushLayer.gameObject.transform.position + Vector3.back * 5f, "bubble_sfx2");
        }
    }

    void DestoryBlock(BlockHandler destroyBlock, bool isItemCrash = false) 
    {
        // A copy of the block's info from before this hit, used to decide on the layer break.
        Data.BlockInfo info = new Data.BlockInfo();
        info.blockType = destroyBlock.info.blockType;
        info.blockColor = destroyBlock.info.blockColor;
        info.detailType = destroyBlock.info.detailType;
        info.blockLife = destroyBlock.info.blockLife;

        // A caged block takes no damage: its status goes back to NONE and only the cage breaks.
        if ((grid.Layers[destroyBlock.point.x, destroyBlock.point.y] != null) &&
            (grid.Layers[destroyBlock.point.x, destroyBlock.point.y].info.layerType == (int)LayerType.CAGE))
        {
            destroyBlock.status = BlockStatus.NONE;
            DestoryLayer(destroyBlock.point, info);
            return;
        }
        else
        {
            // A brooch is counted and removed only when IsDestroyBrooch allows it. Either way the
            // method returns here, before the layer check.
            if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.BROOCH) 
            {
                if (destroyBlock.IsDestroyBrooch() == true) 
                {
                    for (int i = 0; i < currentLevel.missionInfo.Length; i++) 
                    {
                        if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null) 
                        {
                            missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                        }
                    }

                    grid.BlockDestroy(destroyBlock.point);
                }
                else 
                {
                    // 브로치 색상 변환만..
                }

                return;
            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == blockDetailType.ElementSpell_2x2)
            {
                // 큐브체크
                for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                {
                    // The 2x2 spell counts for missions while its life is 0 or more. A hit above 0
                    // lowers life and redraws it, and the hit at 0 removes its cell plus (x+1, y),
                    // (x+1, y+1) and (x, y+1). A spell with life 1 goes on the second hit.
                    if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null && destroyBlock.info.blockLife >= 0)
                    {
                        missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                    }
                }

                if (destroyBlock.info.blockLife > 0)
                {
                    destroyBlock.info.blockLife -= 1;
                    grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                }
                else {
                    destroyBlock.info.blockLife -= 1;
                    grid.BlockDestroy(destroyBlock.point);
                    Point point = destroyBlock.point;
                    grid.BlockDestroy(new Point(point.x + 1, point.y));
                    grid.BlockDestroy(new Point(point.x + 1, point.y + 1));
                    grid.BlockDestroy(new Point(point.x, point.y + 1));
                }
            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == blockDetailType.ElementSpell_2x2_Break)
            {
                // A hit on a break cell is passed to a spell block at (x-1, y), (x-1, y-1) or (x,
                // y-1), the first one found in that order.
                Point point = destroyBlock.point;
                if (point.x - 1 >= 0
                   && grid.Blocks[point.x - 1, point.y] != null
                   && grid.Blocks[point.x - 1, point.y].info.blockType == (int)BlockType.OBJECT
                   && grid.Blocks[point.x - 1, point.y].info.detailType == blockDetailType.ElementSpell_2x2)
                {
                    DestoryBlock(grid.Blocks[point.x - 1, point.y]);
                }
                else if (point.x - 1 >= 0
                         && point.y - 1 >= 0
                         && grid.Blocks[point.x - 1, point.y - 1] != null
                         && grid.Blocks[point.x - 1, point.y - 1].info.blockType == (int)BlockType.OBJECT
                         && grid.Blocks[point.x - 1, point.y - 1].info.detailType == blockDetailType.ElementSpell_2x2)
                {
                    DestoryBlock(grid.Blocks[point.x - 1, point.y - 1]);
                }
                else if (point.y - 1 >= 0
                         && grid.Blocks[point.x, point.y - 1] != null
                         && grid.Blocks[point.x, point.y - 1].info.blockType == (int)BlockType.OBJECT
                         && grid.Blocks[point.x, point.y - 1].info.detailType == blockDetailType.ElementSpell_2x2)
                {
                    DestoryBlock(grid.Blocks[point.x, point.y - 1]);
                }
            }
            else if (destroyBlock.info.blockType == (int)BlockType.COMBINATION && destroyBlock.info.detailType == 0)
            {
                // A combination block loses one life per hit and counts for missions only when
                // destroyed at life 0. With life 2 it survives two hits and goes on the third.
                if (destroyBlock.info.blockLife > 0)
                {
                    CrushAnimation(destroyBlock);
                    destroyBlock.info.blockLife -= 1;
                    grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                }
                else
                {
                    CrushAnimation(destroyBlock);
                    for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                    {
                        if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null)
                        {
                            missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                        }
                    }

                    grid.BlockDestroy(destroyBlock.point);
                }

            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.MAGICPOT)
            {
                // A magic pot counts for missions on every hit and turns into the block
                // MagicpotLogic gives for the level's magicpotType, flagged NONACTION.
                for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                {
                    if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null)
                    {
                        missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                    }
                }

                Data.BlockInfo _info = MagicpotLogic.GetMagicpotBlockInfo((MagicpotType)currentLevel.magicpotType);
                destroyBlock.info.blockType = _info.blockType;
                destroyBlock.info.detailType = _info.detailType;
                destroyBlock.info.blockLife = _info.blockLife;
                destroyBlock.info.blockColor = _info.blockColor;
                grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                grid.Blocks[destroyBlock.point.x, destroyBlock.point.y].action = BlockAction.NONACTION;
            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.SHELL)
            {
                for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                {
                    // A shell counts for missions only on the hit that finds its life at exactly
                    // 0. That hit also removes it, leaving its life at -1.
                    if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null && destroyBlock.info.blockLife == 0)
                    {
                        missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                    }
                }

                if (destroyBlock.info.blockLife > 0)
                {
                    destroyBlock.info.blockLife -= 1;
                    grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                }
                else
                {
                    destroyBlock.info.blockLife -= 1;
                    grid.BlockDestroy(destroyBlock.point);
                }

            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.POUCH)
            {
                // A pouch reports to missions with an offset of half a block upward and is not
                // removed here.
                for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                {
                    if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null)
                    {
                        missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.up * (Coordinate.sizeY / 2f));
                    }
                }
            }

            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.QUARTZ)
            {
                // Quartz loses one life per hit and counts for missions only when it is removed at
                // life 0 or below.
                if (destroyBlock.info.blockLife > 0)
                {
                    destroyBlock.info.blockLife -= 1;
                    grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                }
                else
                {
                    for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                    {
                        if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null)
                        {
                            missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                        }
                    }

                    grid.BlockDestroy(destroyBlock.point);
                }
            }
            else if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.COBRA) 
            {
                // A hit cobra resets to life 2, restarting its countdown in CoChangeCobra, and is
                // never removed here.
                destroyBlock.info.blockLife = 2;
                grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                destroyBlock.action = BlockAction.NONACTION;
            }
            else 
            {
                // A block with life above 0 loses one and is redrawn, but a time bomb skips this
                // and goes on its first hit. Otherwise the block counts for missions, may flip
                // direction rows, counts as destroyed ice and is removed.
                if (destroyBlock.info.blockLife > 0 && (destroyBlock.info.blockType != (int)BlockType.OBJECT || destroyBlock.info.detailType != (int)BlockBlocker.TIMEBOMB))
                {
                    destroyBlock.info.blockLife -= 1;
                    grid.CreateBlock(this.gameObject, destroyBlock.point, destroyBlock.info, currentRate);
                }
                else
                {
                    if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.SILVERCUP)
                    {
                        BMSoundHelper.Play("silvercups");
                    }

                    for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                    {
                        if (missions[i].missionInfo.missionType == (int)BaseMissionType.BLOCK && destroyBlock != null)
                        {
                            missions[i].UpdateMission(destroyBlock.info, destroyBlock.gameObject, Vector3.zero);
                        }
                    }

                    if (destroyBlock.info.blockType == 5)
                    {
                        SetDirection(DirectionType.UP);
                        SetWater(false);
                    }
                    else if (destroyBlock.info.blockType == 7)
                    {
                        SetDirection(DirectionType.DOWN);
                        SetWater(false);
                    }

                    // 얼음 체크
                    if (destroyBlock.info.blockType == (int)BlockType.OBJECT && destroyBlock.info.detailType == (int)BlockBlocker.ICE)
                    {
                        // A destroyed ice block keeps SetIce from spreading ice during this move.
                        iceCount++;
                    }

                    grid.BlockDestroy(destroyBlock.point);
                }
            }
        }
        

        // Every path that reaches here leaves the block's status at NONE.
        if (destroyBlock != null)
        {
            destroyBlock.status = BlockStatus.NONE;
        }

        // The layer breaks unless an item crash hit a combination block whose life is 0 or more.
        if (destroyBlock.info.blockType == (int)BlockType.COMBINATION && destroyBlock.info.blockLife >= 0 && isItemCrash == true)
        {

        }
        else
        {
            DestoryLayer(destroyBlock.point, info);
        }
    }

    void DestoryLayer(Point point, Data.BlockInfo info) 
    {
        // The layer breaks when it is a cage, or a type 1 layer whose block IsBubbleDestroy
        // allows. LAYER missions update, the effect plays, and the layer is rebuilt as type 0 with
        // its sinker direction kept.
        if ((grid.Layers[point.x, point.y].info.layerType == 1 && IsBubbleDestroy(info)) || grid.Layers[point.x, point.y].info.layerType == (int)LayerType.CAGE) 
        {
            for (int i = 0; i < currentLevel.missionInfo.Length; i++)
            {
                if (missions[i].missionInfo.missionType == (int)BaseMissionType.LAYER)
                {
                    missions[i].UpdateMission(grid.Layers[point.x, point.y].info, grid.Layers[point.x, point.y].gameObject, Vector3.zero);
                }
            }

            CrushAnimation(grid.Layers[point.x, point.y]);
            grid.Layers[point.x, point.y].info.layerType = 0;
            grid.CreateLayer(point, grid.Layers[point.x, point.y].info, grid.Layers[point.x, point.y].sinkerDirection);
        }
    }

    void SetInitAction() 
    {
        grid.SetInitAction();
    }

    bool IsBubbleDestroy(Data.BlockInfo info)
    {
        // Returns false for the blocker kinds listed here and for block type 7, so hitting them
        // leaves a type 1 layer whole; any other block pops it.
        if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MAGICBALL)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.STONESLAB)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.COLORSTONESLAB)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.SILVERCUP)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.ICE)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.SHELL)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MAGICPOT)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.QUARTZ)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.HARP)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == 15)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRROROFF)
        {
            return false;
        }
        else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRRORON)
        {
            return false;
        }
        else if (info.blockType == 7)
        {
            return false;
        }

        return true;
    }

    bool IsVaildItem(BlockHandler touchBlock) 
    {
       
        Data.BlockInfo info = touchBlock.info;
        // Drill, column and row share their rules: a caged target is always valid, while sinkers,
        // brooches, quartz with life left, mirrors in the off state and cobras are refused.
        if (useItem == UseItem.DRILL) 
        {
            if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.CAGE)
                return true;

            if (info.blockType == (int)BlockType.SINKER) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.BROOCH) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.QUARTZ && info.blockLife > 0)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.COBRA)
            {
                return false;
            }
        }
        else if (useItem == UseItem.COL || useItem == UseItem.ROW) 
        {
            if (grid.Layers[touchBlock.point.x, touchBlock.point.y].info.layerType == (int)LayerType.CAGE)
                return true;

            if (info.blockType == (int)BlockType.SINKER) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.BROOCH) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.QUARTZ && info.blockLife > 0)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.COBRA)
            {
                return false;
            }
        }
        else if (useItem == UseItem.POP) 
        {
            // A bought pop refuses items, sinkers, every blocker listed below and block type 7;
            // other blocks, plain gems included, are valid.
            if (info.blockType == (int)BlockType.ITEM) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.SINKER) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MAGICBALL) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.STONESLAB) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.ICE) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.COLORSTONESLAB) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.POUCH) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.SILVERCUP) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.BROOCH) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.SHELL) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == blockDetailType.ElementSpell_2x2) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == blockDetailType.ElementSpell_2x2_Break) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.QUARTZ)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.HARP)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.COMBINATION && info.detailType == 0) 
            {
                return false;
            }
            else if (info.blockType == 7) 
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.COBRA)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRROROFF)
            {
                return false;
            }
            else if (info.blockType == (int)BlockType.OBJECT && info.detailType == (int)BlockBlocker.MIRRORON)
            {
                return false;
            }
        }
        else if (useItem == UseItem.SHUFFLE) 
        {

        }

        // A shuffle, and any target not refused above, is valid.
        return true;
    }

    bool BreakSinker() 
    {
        // True when the grid reports at least one sinker to collect.
        bool isBreak = false;

        List<BlockHandler> finalSinkers = grid.GetFinalSinker();
        for (int i = 0; i < finalSinkers.Count; i++) 
        {
            isBreak = true;
        }

        return isBreak;
    }

    IEnumerator CoMoveRemainBlock() 
    {
        // Each drop pass counts every spawn entry down once, so a chain with several passes
        // advances spawns several times.
        for (int i = 0; i < spawnIntervals.Count; i++)
        {
            spawnIntervals[i]--;
        }

        List<BlockHandler> moveList = new List<BlockHandler>();
        List<BlockHandler> downMoveList = new List<BlockHandler>();
        List<BlockHandler> upMoveList = new List<BlockHandler>();

        int moveCount = 0;
        int completeCount = 0;
        for (int x = 0; x < Coordinate.width; x++) 
        {
            // Downward refill places new blocks stacked above the column, at puzzle rows 10, 11
            // and up, and drops them into empty DOWN cells.
            int startYPosition = 10;
            int checkStartY = 0;

            // Scanning from the highest row, the first fixed object or caged cell closes off the
            // column. Only cells above it are refilled, so the refill starts at checkStartY.
            for (int y = Coordinate.height - 1; y >= 0; y--)
            {
                if (grid.Blocks[x, y] == null || grid.Blocks[x, y].status == BlockStatus.DESTROY)
                    continue;

                if ((grid.Blocks[x, y].info.blockType == (int)BlockType.OBJECT && grid.IsFixedBlock(grid.Blocks[x, y])) || (grid.Layers[x, y].info.layerType == (int)LayerType.CAGE))
                {
                    checkStartY = y + 1;
                    break;
                }
            }

            for (int y = checkStartY; y < Coordinate.height; y++) 
            {
                // An empty, playable, uncaged cell with a DOWN direction gets a NORMAL color-0
                // block. The block is flagged NONACTION, placed half a unit toward the camera and
                // set falling.
                if (grid.IsExtantBlock(grid.Blocks[x, y]) == false && grid.Layers[x, y] != null && grid.Layers[x, y].info.layerType != (int)LayerType.CAGE && grid.Directions[x, y] == DirectionType.DOWN) 
                {
                    moveCount++;
                    Data.BlockInfo info = new Data.BlockInfo();
                    info.blockType = (int)BlockType.NORMAL;
                    info.detailType = 0;
                    info.blockColor = 0;
                    grid.CreateBlock(this.gameObject, new Point(x, y), info, currentRate);
                    grid.Blocks[x, y].action = BlockAction.NONACTION;

                    grid.Blocks[x, y].transform.localPosition = Coordinate.PuzzleToWorld(x, startYPosition) + Vector3.back * 0.5f;
                    StartCoroutine(grid.Blocks[x, y].CoStartMove(MoveDirectionType.DOWN, delegate { completeCount++; }));
                    startYPosition++;
                    downMoveList.Add(grid.Blocks[x, y]);
                    moveList.Add(grid.Blocks[x, y]);
                }
            }


            // Upward refill mirrors this. Blocks start below the column at rows -2, -3 and down,
            // and rise into empty UP cells below the lowest fixed blocker.
            startYPosition = -2;
            checkStartY = Coordinate.height - 1;
            for (int y = 0; y < Coordinate.height; y++)
            {
                if (grid.Blocks[x, y] == null || grid.Blocks[x, y].status == BlockStatus.DESTROY)
                    continue;

                if ((grid.Blocks[x, y].info.blockType == (int)BlockType.OBJECT && grid.IsFixedBlock(grid.Blocks[x, y])) || (grid.Layers[x, y].info.layerType == (int)LayerType.CAGE))
                {
                    checkStartY = y - 1;
                    break;
                }
            }
            for (int y = checkStartY; y >= 0; y--)
            {
                if (grid.IsExtantBlock(grid.Blocks[x, y]) == false && grid.Layers[x, y] != null && grid.Layers[x, y].info.layerType != (int)LayerType.CAGE && grid.Directions[x, y] == DirectionType.UP)
                {
                    moveCount++;
                    Data.BlockInfo info = new Data.BlockInfo();
                    info.blockType = (int)BlockType.NORMAL;
                    info.detailType = 0;
                    info.blockColor = 0;
                    grid.CreateBlock(this.gameObject, new Point(x, y), info, currentRate);
                    grid.Blocks[x, y].action = BlockAction.NONACTION;

                    grid.Blocks[x, y].transform.localPosition = Coordinate.PuzzleToWorld(x, startYPosition) + Vector3.back * 0.5f;
                    StartCoroutine(grid.Blocks[x, y].CoStartMove(MoveDirectionType.UP, delegate { completeCount++; }));
                    startYPosition--;
                    upMoveList.Add(grid.Blocks[x, y]);
                    moveList.Add(grid.Blocks[x, y]);
                }

            }
        }

        // Spawning recasts some of the new falling blocks as the special blocks listed in
        // spawnInfo.
        for (int i = 0; i < spawnIntervals.Count; i++)
        {
            Data.BlockInfo _info = new Data.BlockInfo();
            _info.blockType = currentLevel.spawnInfo[i].blockType;
            _info.detailType = currentLevel.spawnInfo[i].detailType;

            int currentCount = grid.GetBlockTypeCount(_info);

            // At or above max, the countdown is set to interval + 1, so it reads interval after
            // the next decrement.
            if (currentCount >= currentLevel.spawnInfo[i].max)
            {
                spawnIntervals[i] = currentLevel.spawnInfo[i].interval + 1;
            }

            // An entry spawns when its countdown has run out or the board holds fewer than min,
            // with the count clipped to max. With max 3, two on the board and spawnCount 2, one
            // block spawns.
            if (spawnIntervals[i] <= 0 || currentCount < currentLevel.spawnInfo[i].min)
            {
                int spawnCount = ((currentCount + currentLevel.spawnInfo[i].spawnCount) > currentLevel.spawnInfo[i].max) ? currentLevel.spawnInfo[i].max - currentCount : currentLevel.spawnInfo[i].spawnCount;

                for (int j = 0; j < spawnCount; j++)
                {
                    // 게임오버 원숭이의 경우 미션에 영향을 주지 않도록 리메인카운트가 카운팅된 미션보다 작은 경우 제외
                    if (currentLevel.spawnInfo[i].blockType == (int)BlockType.SINKER)
                    {
                        // A sinker spawn stops once sinkers already on the board cover the
                        // matching mission's RemainCount.
                        int index = Array.FindIndex(missions, (mission) => currentLevel.spawnInfo[i].blockType == mission.missionInfo.type && currentLevel.spawnInfo[i].detailType == mission.missionInfo.detailType);
                        if (missions[index].RemainCount - currentCount <= 0)
                            break;
                    }

                    List<BlockHandler> copyMoveList = null;

                    // Sinkers are picked from the new blocks moving their way and other blocks
                    // from all new blocks; spawnInfo.cols narrows the choice to listed columns.
                    if (currentLevel.spawnInfo[i].blockType == (int)BlockType.SINKER && (currentLevel.spawnInfo[i].detailType == (int)BlockSinker.CROWN_DOWN || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.KEY_DOWN || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.PENDANT_DOWN || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.RING_DOWN))
                    {
                        copyMoveList = GetSpawnValidMoveList(downMoveList, currentLevel.spawnInfo[i]);
                    }
                    else if (currentLevel.spawnInfo[i].blockType == (int)BlockType.SINKER && (currentLevel.spawnInfo[i].detailType == (int)BlockSinker.CROWN_UP || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.KEY_UP || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.PENDANT_UP || currentLevel.spawnInfo[i].detailType == (int)BlockSinker.RING_UP))
                    {
                        copyMoveList = GetSpawnValidMoveList(upMoveList, currentLevel.spawnInfo[i]);
                    }
                    else 
                    {
                        copyMoveList = GetSpawnValidMoveList(moveList, currentLevel.spawnInfo[i]);    
                    }

                    if (copyMoveList.Count > 0)
                    {
                        int index = UnityEngine.Random.Range(0, copyMoveList.Count);
                        BlockHandler spawnBlock = copyMoveList[index];

                        int removeIndex;

                        // The chosen block leaves all three lists, so it is never picked twice.
                        removeIndex = moveList.FindIndex(item => item == copyMoveList[index]);
                        if (removeIndex >= 0)
                            moveList.RemoveAt(removeIndex);

                        removeIndex = downMoveList.FindIndex(item => item == copyMoveList[index]);
                        if (removeIndex >= 0)
                            downMoveList.RemoveAt(removeIndex);

                        removeIndex = upMoveList.FindIndex(item => item == copyMoveList[index]);
                        if (removeIndex >= 0)
                            upMoveList.RemoveAt(removeIndex);

                        copyMoveList.RemoveAt(index);
                        spawnBlock.info.blockType = currentLevel.spawnInfo[i].blockType;
                        spawnBlock.info.blockColor = currentLevel.spawnInfo[i].blockColor;
                        spawnBlock.info.detailType = currentLevel.spawnInfo[i].detailType;
                        spawnBlock.info.blockLife = currentLevel.spawnInfo[i].blockLife;
                        // The in-flight position is saved before CreateBlock and put back after
                        // it, so the block keeps its place in the fall.
                        Vector3 _position = spawnBlock.transform.localPosition;

                        grid.CreateBlock(this.gameObject, spawnBlock.point, spawnBlock.info, currentRate);
                        spawnBlock.transform.localPosition = _position;

                        // A successful spawn restarts the countdown. When no free block exists the
                        // countdown stays at zero or below, and the entry tries again on the next
                        // pass.
                        spawnIntervals[i] = currentLevel.spawnInfo[i].interval;

                        currentCount++;
                    }
                }
            }

        }


        // Waits until every block started in this pass has reported its move complete.
        while (moveCount != completeCount) 
        {
            yield return new WaitForEndOfFrame();
        }
    }

    List<BlockHandler> GetSpawnValidMoveList(List<BlockHandler> moveList, Data.SpawnInfo spawnInfo) 
    {
        List<BlockHandler> vaildBlocks = new List<BlockHandler>();

        // Without a column list every block qualifies. Otherwise blocks are gathered column by
        // column in list order, and a column listed twice adds its blocks twice.
        if (spawnInfo.cols == null || spawnInfo.cols.Length <= 0)
        {
            for (int i = 0; i < moveList.Count; i++)
            {
                vaildBlocks.Add(moveList[i]);
            }
        }
        else 
        {
            for (int i = 0; i < spawnInfo.cols.Length; i++)
            {
                for (int j = 0; j < moveList.Count; j++)
                {
                    if (spawnInfo.cols[i] == moveList[j].point.x)
                    {
                        vaildBlocks.Add(moveList[j]);
                    }
                }
            }
        }
       
        return vaildBlocks;
    }

    BlockSinkerDirection GetSinkerArrow() 
    {
        BlockSinkerDirection direction = BlockSinkerDirection.NONE;

        // The first BLOCK mission for sinkers decides: a DOWN variant gives DOWN, an UP variant
        // gives UP, and anything else NONE. Later missions are not read.
        if (currentLevel.missionInfo != null)
        {
            for (int i = 0; i < currentLevel.missionInfo.Length; i++)
            {
                if (currentLevel.missionInfo[i].missionType == (int)BaseMissionType.BLOCK && currentLevel.missionInfo[i].type == (int)BlockType.SINKER)
                {
                    if (currentLevel.missionInfo[i].detailType == (int)BlockSinker.CROWN_DOWN || currentLevel.missionInfo[i].detailType == (int)BlockSinker.KEY_DOWN || currentLevel.missionInfo[i].detailType == (int)BlockSinker.PENDANT_DOWN || currentLevel.missionInfo[i].detailType == (int)BlockSinker.RING_DOWN)
                    {
                        direction = BlockSinkerDirection.DOWN;
                    }
                    else if (currentLevel.missionInfo[i].detailType == (int)BlockSinker.CROWN_UP || currentLevel.missionInfo[i].detailType == (int)BlockSinker.KEY_UP || currentLevel.missionInfo[i].detailType == (int)BlockSinker.PENDANT_UP || currentLevel.missionInfo[i].detailType == (int)BlockSinker.RING_UP)
                    {
                        direction = BlockSinkerDirection.UP;
                    }

                    break;
                }
            }
        }

        return direction;
    }

    void SetWater(bool isStart) 
    {
        // During play only the water moves; at start the code first decides whether the level uses
        // water at all.
        if (!isStart)
        {
            StartCoroutine(CoSetWater(isStart));
        }
        else
        {
            // Water is shown when block type 5 appears in spawnInfo, in a BLOCK mission or in
            // blockInfo, or when any cell starts with an UP direction.
            bool isVaildWater = false;
            if (currentLevel.spawnInfo != null)
            {
                for (int i = 0; i < currentLevel.spawnInfo.Length; i++)
                {
                    if (currentLevel.spawnInfo[i].blockType == 5)
                    {
                        isVaildWater = true;
                        break;
                    }
                }
            }

            if (currentLevel.missionInfo != null)
            {
                for (int i = 0; i < currentLevel.missionInfo.Length; i++)
                {
                    if (currentLevel.missionInfo[i].missionType == (int)BaseMissionType.BLOCK && currentLevel.missionInfo[i].type == 5)
                    {
                        isVaildWater = true;
                        break;
                    }
                }
            }

            if (currentLevel.directionInfo != null)
            {
                for (int i = 0; i < currentLevel.directionInfo.Length; i++)
                {
                    if (currentLevel.directionInfo[i].directionType == (int)DirectionType.UP)
                    {
                        isVaildWater = true;
                        break;
                    }
                }
            }

            if (currentLevel.blockInfo != null)
            {
                for (int i = 0; i < currentLevel.blockInfo.Length; i++)
                {
                    if (currentLevel.blockInfo[i].blockType == 5)
                    {
                        isVaildWater = true;
                        break;
                    }
                }
            }


            if (!isVaildWater)
            {
                water.gameObject.SetActive(false);
            }
            else
            {
                water.gameObject.SetActive(true);
                // Placed under the middle column at row -1, 20 units toward the camera, before
                // CoSetWater moves it to its level.
                water.transform.localPosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, -1)) + Vector3.back * 20f + Vector3.up * 0.4f;
                StartCoroutine(CoSetWater(isStart));
            }
        }
    }

    IEnumerator CoSetWater(bool isStart) 
    {
        Vector3 movePosition = water.transform.localPosition;

        // Only column 0 is read, which holds because SetDirection flips whole rows. With row 0
        // DOWN the water sits below the board; otherwise the loop keeps the highest row whose
        // direction is UP.
        if (grid.Directions[0, 0] == DirectionType.DOWN)
        {
            movePosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, -1)) + Vector3.back * 20f + Vector3.up * 0.4f;
        }
        else
        {
            for (int i = 0; i < Coordinate.height; i++)
            {
                if (grid.Directions[0, i] == DirectionType.UP)
                {
                    movePosition = Coordinate.PuzzleToWorld(new Point(Coordinate.width / 2, i)) + Vector3.back * 20f + Vector3.up * 0.4f;
                }
            }
        }

        // Any running water tween is killed before the new 0.5 s move starts.
        HOTween.Kill(water.gameObject.transform);
        HOTween.To(water.gameObject.transform, 0.5f, new TweenParms()
                        .Prop("localPosition", movePosition));

        yield return new WaitForSeconds(0.3f);

        // The splash plays only for changes during play that flipped at least one row.
        if (!isStart && isChangeWater)
        {
            BMSoundHelper.Play("water2");
            waterParticle.Play();
        }
    }

    // 가로 세로 처리
    IEnumerator CoChangeColRow(System.Action<float> returnTime)
    {
        // grid.ChangeColRow switches rockets. Each one tweens from a quarter turn back to its
        // resting angle over 0.05 s, which is also the length reported.
        List<BlockHandler> changeColRows = grid.ChangeColRow();
        for (int i = 0; i < changeColRows.Count; i++)
        {
            if (changeColRows[i].info.detailType == (int)BlockItem.COL)
            {
                Holoville.HOTween.HOTween.From(changeColRows[i].transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0f, 0f, -90f), true));
            }
            else if (changeColRows[i].info.detailType == (int)BlockItem.ROW)
            {
                Holoville.HOTween.HOTween.From(changeColRows[i].transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0f, 0f, 90f), true));
            }
        }

        if (changeColRows.Count > 0)
        {
            returnTime(0.05f);
            yield return new WaitForSeconds(0.05f);
        }
        else
        {
            returnTime(0f);
            yield break;
        }

    }

    // 진흙 처리
    IEnumerator CoChangeTrapLayer(System.Action<float> returnTime)
    {
        // Reports 0.167 s when any trap layer changed. isOpen is true for layers now SLICETRAP,
        // the trap state CoTouch accepts for color matches.
        List<LayerHandler> changeTrapLayers = grid.ChangeTrapLayer();

        if (changeTrapLayers.Count > 0)
        {
            BMSoundHelper.Play("trap");
            returnTime(0.167f);
        }
        else
        {
            returnTime(0f);
        }
        for (int i = 0; i < changeTrapLayers.Count; i++)
        {
            bool isOpen = changeTrapLayers[i].info.layerType == (int)LayerType.SLICETRAP;
            BlockAnimation.TrapChange(changeTrapLayers[i].gameObject.transform.position + Vector3.back * 5f, changeTrapLayers[i].gameObject, isOpen);
        }

        yield break;
    }

    // 궁뎅이 체크
    IEnumerator CoChangeDustLayer(System.Action<float> returnTime)
    {
        List<LayerHandler> dustLayers = grid.GetDustLayers();
        bool isDustAction = false;
        // Each dust layer moves to a random cell from grid.GetVaildDustManPoints, asked again for
        // each layer. 0.84 s is reported when any of them moved.
        for (int i = 0; i < dustLayers.Count; i++)
        {
            List<Point> dustPoints = grid.GetVaildDustManPoints();
            if (dustPoints.Count > 0)
            {
                isDustAction = true;
                Point _randPoint = dustPoints[UnityEngine.Random.Range(0, dustPoints.Count)];
                LayerHandler _normalLayer = grid.Layers[_randPoint.x, _randPoint.y];

                StartCoroutine(CoChangeDustAnimation(dustLayers[i], _normalLayer));
            }
        }

        if (isDustAction == true)
        {
            returnTime(0.84f);
            yield return new WaitForSeconds(0.84f);
        }
        else
        {
            returnTime(0f);
        }

    }

    IEnumerator CoChangeDustAnimation(LayerHandler dust, LayerHandler normalLayer)
    {
        // The old cell becomes type 0 at once, and the new cell becomes TRAP_DUST in its data at
        // once, but the new cell's sprite is refreshed only after 0.833 s, when the effect lands.
        dust.info.layerType = 0;
        dust.SetData(dust.info, dust.sinkerDirection);
        normalLayer.info.layerType = (int)LayerType.TRAP_DUST;
        BlockAnimation.DustChange(dust.transform.position + Vector3.back * 5f, normalLayer.transform.position + Vector3.back * 5f);
        yield return new WaitForSeconds(0.833f);
        normalLayer.SetData(normalLayer.info, normalLayer.sinkerDirection);
    }

    // 거울 처리
    IEnumerator CoChangeMirror(System.Action<float> returnTime)
    {
        // grid.ChangeMirror toggles mirrors. 0.333 s is reported when any toggled, and each effect
        // shows the mirror's new state.
        List<BlockHandler> mirrors = grid.ChangeMirror();

        if (mirrors.Count > 0)
        {
            BMSoundHelper.Play("trap");
            returnTime(0.333f);
        }
        else
        {
            returnTime(0f);
        }

        for (int i = 0; i < mirrors.Count; i++)
        {
            bool ismirror = (mirrors[i].info.detailType == (int)BlockBlocker.MIRROROFF) ? false : true;
            BlockAnimation.MirrorChange(mirrors[i].gameObject.transform.position + Vector3.back * 5f, mirrors[i].gameObject, ismirror);
        }

        yield break;
    }

    // 코브라 체크
    IEnumerator CoChangeCobra(System.Action<float> returnTime)
    {
        List<BlockHandler> cobras = grid.GetCobra();
        bool isCobraAction = false;
        // Each turn lowers every cobra's life by one. Below 0 a random NORMAL block turns into the
        // level's cobra block and the life resets to 2, so a cobra at 2 strikes on the third turn.
        for (int i = 0; i < cobras.Count; i++)
        {
            cobras[i].info.blockLife -= 1;

            if (cobras[i].info.blockLife < 0)
            {
                List<BlockHandler> normalBlocks = grid.GetNormalBlock();
                if (normalBlocks.Count > 0)
                {
                    isCobraAction = true;
                    int _index = UnityEngine.Random.Range(0, normalBlocks.Count);
                    StartCoroutine(CoChangeCobraAnimation(cobras[i], normalBlocks[_index]));
                }
                cobras[i].info.blockLife = 2;
                BlockAnimation.BroochCrash(cobras[i].gameObject.transform.position + Vector3.back * 5f, false);
            }
            // Redrawn every turn to show the countdown.
            grid.CreateBlock(cobras[i].parent, cobras[i].point, cobras[i].info, cobras[i].rate);
        }

        if (isCobraAction == true)
        {
            // 1.6 s is also the delay in CoChangeCobraAnimation before the target is rebuilt.
            returnTime(1.6f);
            BMSoundHelper.Play("cobra");
            yield return new WaitForSeconds(1.6f);
            
            BMSoundHelper.Play("cobra_2");
        }
        else
        {
            returnTime(0f);
        }
    }

    IEnumerator CoChangeCobraAnimation(BlockHandler cobra, BlockHandler normalBlock)
    {
        // The target's info changes at once; the block is rebuilt after the 1.6 s effect and
        // flagged NONACTION.
        Data.BlockInfo cobraInfo = CobraLogic.GetCobraBlockInfo((CobraType)currentLevel.cobraType);

        normalBlock.info.blockType = cobraInfo.blockType;
        normalBlock.info.detailType = cobraInfo.detailType;
        normalBlock.info.blockLife = cobraInfo.blockLife;
        normalBlock.info.blockColor = cobraInfo.blockColor;

        BlockAnimation.BonusTime(cobra.transform.position, normalBlock.transform.position);
        yield return new WaitForSeconds(1.6f);

        grid.CreateBlock(this.gameObject, normalBlock.point, normalBlock.info, currentRate);
        grid.Blocks[normalBlock.point.x, normalBlock.point.y].action = BlockAction.NONACTION;
        BlockAnimation.BroochCrash(normalBlock.gameObject.transform.position + Vector3.back * 5f, false);
    }

    void SetDirection(DirectionType direction, int count = 1) 
    {
        // Rows flip whole, judged from column 0. UP does nothing if the highest row is already UP;
        // otherwise count rows from the lowest DOWN row become UP. With rows 0-2 UP and row 3
        // DOWN, one call flips row 3.
        if (direction == DirectionType.UP) 
        {
            if (grid.Directions[0, Coordinate.height - 1] == DirectionType.UP) 
                return;

            int _index = 0;
            for (int y = 0; y < Coordinate.height; y++) 
            {
                if (grid.Directions[0, y] == DirectionType.DOWN)
                {
                    _index = y;
                    break;
                }
            }

            for (int y = _index; y < _index + count; y++) 
            {
                if (y > (Coordinate.height - 1))
                    break;

                // Any flipped row marks the change for CoSetWater's splash.
                isChangeWater = true;
                for (int x = 0; x < Coordinate.width; x++) 
                {
                    grid.Directions[x, y] = DirectionType.UP;
                }
            }            
        }
        else if (direction == DirectionType.DOWN)
        {
            // DOWN does nothing if row 0 is already DOWN; otherwise count rows from the highest UP
            // row downward become DOWN. _index keeps 8 when no UP row is found.
            if (grid.Directions[0, 0] == DirectionType.DOWN)
                return;

            int _index = 8;
            for (int y = Coordinate.height - 1; y >= 0; y--)
            {
                if (grid.Directions[0, y] == DirectionType.UP)
                {
                    _index = y;
                    break;
                }
            }

            for (int y = _index; y > _index - count; y--)
            {
                if (y < 0)
                    break;

                isChangeWater = true;
                for (int x = 0; x < Coordinate.width; x++)
                {
                    grid.Directions[x, y] = DirectionType.DOWN;
                }
            }
        }
    }

    void SetIce() 
    {
        // Ice spreads only in a move that destroyed no ice. One random block from
        // grid.GetIceNeighbor becomes ICE with color 0 and life 0.
        if (iceCount > 0)
            return;

        List<BlockHandler> iceNeighbor = grid.GetIceNeighbor();
        if (iceNeighbor.Count > 0)
        {
            int _index = UnityEngine.Random.Range(0, iceNeighbor.Count);

            iceNeighbor[_index].info.blockType = (int)BlockType.OBJECT;
            iceNeighbor[_index].info.blockColor = 0;
            iceNeighbor[_index].info.detailType = (int)BlockBlocker.ICE;
            iceNeighbor[_index].info.blockLife = 0;
            BMSoundHelper.Play("ice");
            grid.CreateBlock(this.gameObject, iceNeighbor[_index].point, iceNeighbor[_index].info, currentRate);
        }
    }

    void SetTimebomb() 
    {
        // Each bomb loses one life per turn, with a tick sound and a redraw. At 0 or below it
        // shows the over effect, and CoTouch then reports TIMEBOMB unless an earlier fail check
        // applied.
        List<BlockHandler> timebombs = grid.GetTimebomb();
        for (int i = 0; i < timebombs.Count; i++) 
        {
            timebombs[i].info.blockLife -= 1;

            BMSoundHelper.Play("timebomb_ticking");
            grid.CreateBlock(this.gameObject, timebombs[i].point, timebombs[i].info, currentRate);

            if (timebombs[i].info.blockLife <= 0) 
            {
                BlockAnimation.TimeBombOver(timebombs[i].gameObject.transform.position + Vector3.back * 5f);
            }
        }
    }

    IEnumerator CoChameleon(System.Action<float> returnTime)
    {
        // With no chameleons it ends without reporting a time. Otherwise it takes 0.4 s: the
        // blocks dim over 0.2 s, are rebuilt from their info, then fade back over 0.2 s.
        List<BlockHandler> chameleons = grid.GetChameleon();

        if (chameleons.Count <= 0)
            yield break;

        returnTime(0.4f);

        for (int i = 0; i < chameleons.Count; i++)
        {
            BlockAnimation.BroochCrash(chameleons[i].gameObject.transform.position + Vector3.back * 5f, false);
            HOTween.To(chameleons[i].sprite, 0.2f, new TweenParms().Prop("color", new Color(0.5f, 0.5f, 0.5f, 1f)));
        }

        yield return new WaitForSeconds(0.2f);

        BMSoundHelper.Play("chameleon");
        for (int i = 0; i < chameleons.Count; i++)
        {
            grid.CreateBlock(this.gameObject, chameleons[i].point, chameleons[i].info, currentRate);
        }

        for (int i = 0; i < chameleons.Count; i++)
        {
            HOTween.To(chameleons[i].sprite, 0.2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 1f)));
        }

        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator CoChangeBlock(bool isStart = false) 
    {
        bool isFirst = true;
        // Reshuffles until grid.CheckVaild passes. During play the first round shows the shuffle
        // banner and 15 visible resets 0.1 s apart, 1.5 s in all. Later rounds, and every start-up
        // round, reset instantly.
        while (grid.CheckVaild() == false) 
        {
            if (isFirst && !isStart) 
            {
                StartCoroutine(CoShufflingMessage());

                for (int i = 0; i < 15; i++) 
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
    }

    // 연출 함수
    IEnumerator CoJewelBlast() 
    {
        // Waits for any combo banner to close. The bonus banner then grows elastically over 1 s,
        // holds until 1.2 s, squashes for 0.1 s and collapses over 0.2 s.
        while (comboMessage.gameObject.activeSelf) 
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);

        BMSoundHelper.Play("bonustime");

        jewelBlast.SetActive(true);
        jewelBlast.transform.localScale = new Vector3(0, 1, 1);
        HOTween.To(jewelBlast.transform, 1f, new TweenParms().Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutElastic, 1f));

        blastParticle.Play();

        yield return new WaitForSeconds(1.2f);

        HOTween.To(jewelBlast.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.4f, 1.3f, 1f)));

        yield return new WaitForSeconds(0.1f);

        HOTween.To(jewelBlast.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)));
        
        yield return new WaitForSeconds(0.2f);

        jewelBlast.SetActive(false);
    }

    IEnumerator CoCombeMessage(int combo) 
    {
        // Fewer than 10 cleared blocks show nothing. From 10 the banner is nice, from 20 great,
        // from 30 awesome and from 50 brilliant, so 23 blocks show great. The voice plays only
        // when SET_LANGUAGE is EN.
        if (combo < 10)
            yield break;

        if (combo >= 50)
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

        // Same banner motion as CoJewelBlast, about 1.5 s in all.
        comboMessage.gameObject.SetActive(true);
        comboMessage.gameObject.transform.localScale = new Vector3(0, 1, 1);
        HOTween.To(comboMessage.gameObject.transform, 1f, new TweenParms().Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutElastic, 1f));

        yield return new WaitForSeconds(1.2f);

        HOTween.To(comboMessage.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.4f, 1.3f, 1f)));
        
        yield return new WaitForSeconds(0.1f);

        HOTween.To(comboMessage.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)));
        
        yield return new WaitForSeconds(0.2f);

        comboMessage.gameObject.SetActive(false);
    }

    IEnumerator CoShufflingMessage() 
    {
        // Shuffle banner with the same motion as the other banners.
        BMSoundHelper.Play("shuffler");

        shuffling.gameObject.SetActive(true);
        shuffling.gameObject.transform.localScale = new Vector3(0, 1, 1);

        HOTween.To(shuffling.gameObject.transform, 1f, new TweenParms().Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutElastic, 1f));

        yield return new WaitForSeconds(1.2f);

        HOTween.To(shuffling.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.4f, 1.3f, 1f)));

        yield return new WaitForSeconds(0.1f);

        HOTween.To(shuffling.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f)));

        yield return new WaitForSeconds(0.2f);

        shuffling.gameObject.SetActive(false);
    }

    /// <summary>
    /// The clear bonus round. Each remaining move turns a random plain gem into an item worth 500.
    /// All items on the board are then fired, first from the top row down and then from the bottom
    /// up. It repeats while moves are left and the board holds a plain gem or an item to spend them on.
    /// </summary>
    IEnumerator CoClearAnimation(BlockItem item) 
    {
        // The body runs at least once, so leftover items fire even when no moves remain.
        do
        {
            // changeItemCount counts this round's conversions, and isRemainItem notes items
            // already on the board.
            int changeItemCount = 0;

            bool isRemainItem = false;
            List<BlockHandler> checkVaildBlocks = new List<BlockHandler>();
            // Scans the playable cells and collects NORMAL blocks as conversion candidates.
            for (int x = 0; x < Coordinate.width; x++)
            {
                for (int y = 0; y < Coordinate.height; y++)
                {
                    if (grid.Layers[x, y] == null)
                        continue;

                    if (grid.Layers[x, y].info.layerType == (int)LayerType.NONE)
                        continue;
                    

                    if (grid.Blocks[x, y] != null && grid.Blocks[x, y].info.blockType == (int)BlockType.NORMAL)
                    {
                        checkVaildBlocks.Add(grid.Blocks[x, y]);
                    }
                    else if (grid.Blocks[x, y] != null && grid.Blocks[x, y].info.blockType == (int)BlockType.ITEM)
                    {
                        isRemainItem = true;
                    }


                }
            }

            // With no plain gem and no item left, the moves cannot be spent.
            if (!isRemainItem && checkVaildBlocks.Count == 0)
                break;

            // Each conversion spends a move, turns a random candidate's info into an item at once
            // and starts a beam. The visible item and its 500 points appear 1.5 s later in
            // CoDelayClearChangeBlock.
            while (touchLimit > 0 && checkVaildBlocks.Count > 0)
            {
                changeItemCount++;
                touchLimit--;

                if (onRemainCount != null)
                    onRemainCount(touchLimit);

                Debugger.Assert(checkVaildBlocks.Count > 0, "checkVaildBlocks.Count <= 0 : Level - " + (currentLevel.stage + 1));

                int _index = UnityEngine.Random.Range(0, checkVaildBlocks.Count);

                checkVaildBlocks[_index].info.blockType = (int)BlockType.ITEM;

                // The caller passes COL, so each conversion is a random column or row rocket.
                if (item == BlockItem.COL)
                {
                    checkVaildBlocks[_index].info.detailType = UnityEngine.Random.Range(0, 2) == 0 ? (int)BlockItem.COL : (int)BlockItem.ROW;
                }
                else if (item == BlockItem.BOMB)
                {
                    checkVaildBlocks[_index].info.detailType = (int)BlockItem.BOMB;
                }

                BlockAnimation.BonusTime(remainCountObj.transform.position, checkVaildBlocks[_index].transform.position);
                StartCoroutine(CoDelayClearChangeBlock(checkVaildBlocks[_index]));

                checkVaildBlocks.RemoveAt(_index);

                yield return new WaitForSeconds(0.2f);
            }

            if (changeItemCount != 0)
            {
                // The last conversion was followed by a 0.2 s wait. Adding 1.31 s gives 1.51 s,
                // just after that block's 1.5 s rebuild.
                yield return new WaitForSeconds(1.31f);
            }

            if (isRemainItem || changeItemCount > 0)
            {
                // Items fire one at a time, each with its drop awaited: first from the highest row
                // down, then a second sweep from row 0 up for items left over or created by the
                // first.
                for (int y = Coordinate.height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < Coordinate.width; x++)
                    {
                        if (grid.Layers[x, y] == null)
                            continue;

                        if (grid.Layers[x, y].info.layerType == (int)LayerType.NONE)
                            continue;
                        
                        if (grid.Blocks[x, y] != null && grid.Blocks[x, y].info.blockType == (int)BlockType.ITEM)
                        {
                            yield return StartCoroutine(CoNormalItemMatch(grid.Blocks[x, y]));
                        }
                    }
                }

                for (int y = 0; y < Coordinate.height; y++)
                {
                    for (int x = 0; x < Coordinate.width; x++)
                    {
                        if (grid.Layers[x, y] == null)
                            continue;

                        if (grid.Layers[x, y].info.layerType == (int)LayerType.NONE)
                            continue;

                        if (grid.Blocks[x, y] != null && grid.Blocks[x, y].info.blockType == (int)BlockType.ITEM)
                        {
                            yield return StartCoroutine(CoNormalItemMatch(grid.Blocks[x, y]));
                        }
                    }
                }
            }
        }
        while (touchLimit > 0);
    }

    IEnumerator CoDelayClearChangeBlock(BlockHandler changeBlock) 
    {
        // Rebuilds the converted block 1.5 s after its beam starts and adds 500 to the score, with
        // the popup half a unit above the block.
        yield return new WaitForSeconds(1.5f);
        BMSoundHelper.Play("createbonus");
        grid.CreateBlock(this.gameObject, changeBlock.point, changeBlock.info, currentRate);

        int score = 500;
        BlockScoreHandler scoreWidget = Widget.Create<BlockScoreHandler>();
        scoreWidget.transform.parent = this.transform.parent;
        scoreWidget.transform.position = changeBlock.transform.position + Vector3.back * 50f + Vector3.up * 0.5f;
        scoreWidget.name = "score";
        scoreWidget.SetData(score + string.Empty);

        scoreInfo.score += score;
        scoreProgress.SetProgress(scoreInfo);
    }

    IEnumerator CoItemChangeBlock() 
    {
        // A bought shuffle always runs one animated round, even on a playable board. It then
        // resets until the board is valid, rebuilds state and hints, and unlocks touches.
        touchBlocker = true;
        bool isFirst = true;
        do
        {
            if (isFirst)
            {
                StartCoroutine(CoShufflingMessage());

                for (int i = 0; i < 15; i++)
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
        while (grid.CheckVaild() == false);

        grid.SetBlockState();

        // 힌트 재 갱신 
        hintBlocksList.Clear();
        hintBlocksList = grid.GetHintLists();

        touchBlocker = false;
    }

    public void AddMove() 
    {
        // Adds five moves and reports the new total to the listener.
        touchLimit += 5;
        if (onRemainCount != null)
            onRemainCount(touchLimit);
    }

    public void AddTimebomb() 
    {
        // Gives every time bomb five more lives and redraws it.
        List<BlockHandler> timebombs = grid.GetTimebomb();
        for (int i = 0; i < timebombs.Count; i++) 
        {
            timebombs[i].info.blockLife = timebombs[i].info.blockLife + 5;
            grid.CreateBlock(this.gameObject, timebombs[i].point, timebombs[i].info, currentRate);
        }
    }


    public bool UseItemDrill() 
    {
        // Works as a toggle: with nothing armed it arms the drill and returns true, and with any
        // item armed, even a different one, it disarms and returns false. UseItemCol, UseItemRow
        // and UseItemPop follow the same rule.
        if (useItem == UseItem.NONE) 
        {
            useItem = UseItem.DRILL;
            return true;
        }

        useItem = UseItem.NONE;
        return false;

    }

    public bool UseItemCol()
    {
        // Same toggle as UseItemDrill, for the column item.
        if (useItem == UseItem.NONE)
        {
            useItem = UseItem.COL;
            return true;
        }

        useItem = UseItem.NONE;
        return false;

    }

    public bool UseItemRow()
    {
        if (useItem == UseItem.NONE)
        {
            useItem = UseItem.ROW;
            return true;
        }

        useItem = UseItem.NONE;
        return false;

    }

    public bool UseItemPop()
    {
        if (useItem == UseItem.NONE)
        {
            useItem = UseItem.POP;
            return true;
        }

        useItem = UseItem.NONE;
        return false;

    }

    public bool UseItemShuffle()
    {
        // Starts the shuffle at once without checking touchBlocker, records and saves the use, and
        // always returns true.
        StartCoroutine(CoItemChangeBlock());

        DataContainer<Data.Root>.Data.gamedata.record.shufflerCount++;
        DataContainer<Data.Root>.Data.gamedata.SaveContext();

        JewelPopAchievement.ShufflerCount();
        if (onUseItem != null)
            onUseItem(UseItem.SHUFFLE, true);
        return true;
    }

    private void OnCompleteJoyAnimator(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // When the state's text equals the clear animation name and loopCount reaches 2, the
        // character returns to the default loop.
        if (state.ToString().Equals("ani_joy_clear"))
        {
            if (loopCount == 2)
            {
                joyAnimator.loop = true;
                joyAnimator.AnimationName = "ani_joy_default";
            }
        }
    }
}
#endregion
