/*
 * Runs the daily match-puzzle scene. It picks a level, sizes and centres the board, loads it into
 * puzzleCtrl, and updates the remaining-move counter and the five item buttons. Control runs from
 * OnEnterScene to Init and LoadLevel. After that, puzzleCtrl drives the scene through the events
 * subscribed in OnEnterScene: clear, fail, remaining count and item use. Each of these either
 * opens a popup or changes scene. Item stock lives in Wallet. The tutorial flag, DAILY_TUTORIAL,
 * and the clear level, DAILYPUZZLE_CLEARLEVEL, persist in PlayerPrefs and are read from Init,
 * LoadLevel and OnClear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Store;
using TMPro;

public class MatchPlaySceneHandler : MonoBehaviour,IGameScene,IHandlerBase
{
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;

    public MatchPuzzleCtrl puzzleCtrl;

    public TextMeshPro  remainCount;
    
    public GameObject top;
    public GameObject bottom;
    
    public GameObject itemDrill;
    public GameObject itemCol;
    public GameObject itemRow;
    public GameObject itemPop;
    public GameObject itemShuffle;

    public TextMeshPro itemDrillCount;
    public TextMeshPro itemColCount;
    public TextMeshPro itemRowCount;
    public TextMeshPro itemPopCount;
    public TextMeshPro itemShuffleCount;

    public GameObject itemDrillPlus;
    public GameObject itemColPlus;
    public GameObject itemRowPlus;
    public GameObject itemPopPlus;
    public GameObject itemShufflePlus;

    public GameObject itemDrillCheck;
    public GameObject itemColCheck;
    public GameObject itemRowCheck;
    public GameObject itemPopCheck;
    public GameObject itemShuffleCheck;

    public tk2dSprite itemDrillCountBg;
    public tk2dSprite itemColCountBg;
    public tk2dSprite itemRowCountBg;
    public tk2dSprite itemPopCountBg;
    public tk2dSprite itemShuffleCountBg;

    public tk2dSlicedSprite itemBlackBg;

    public PopupAnimation tutorialPopupAnimation;

    public GameObject topPoint;
    public GameObject bottomPoint;

    public AnimateColorChange remainColor;

    public BannerAnchor bannerAnchor;
    
    
    
    /// <summary>
    /// The level picked in Init; SetCtrlPosition and LoadLevel both read it.
    /// </summary>
    Data.LevelData currentLevel;

    private int retryCount = 0;

    private float time = 0;

    /// <summary>
    /// Static, so it outlives any one scene instance. DwattStart sets it and DwattEnd clears it, so
    /// each started stage event is ended at most once. For example, if a fail is followed by a
    /// pause-and-quit, only the fail sends an end event.
    /// </summary>
    private static bool isProgressLevel = false;

    /// <summary>
    /// Set once the puzzle signals the pre-clear stage, so a late remaining count of 3 no longer
    /// starts the warning colour. Init resets it.
    /// </summary>
    private bool isClearTime = false;
    
    void Update()
    {
        
    }

    public void DoDataExchange()
    {
        
    }


    /// <summary>
    /// The handlers are subscribed before Init, because Init calls LoadLevel, and the controller
    /// may raise events as soon as the level loads.
    /// </summary>
    public void OnEnterScene(object param)
    {
        time = 0;
           
        Director.Instance.bgmName = "playscene";
        Director.Instance.BGMSetting();

        

        puzzleCtrl.onPuzzlePrevClear += OnPrevClear;
        puzzleCtrl.onPuzzleClear += OnClear;
        puzzleCtrl.onPuzzleFail += OnFail;
        puzzleCtrl.onRemainCount += OnRemainCount;
        puzzleCtrl.onUseItem += OnUseItem;
        
        Init();
    }

    public void OnDidEnterScene()
    {
        // With no banner shown, the banner anchor is pinned to the bottom position. Otherwise it
        // is placed by its own UpdatePosition.
        if (UncleBill.IsRich || Wallet.GetItemCount("adfree") > 0)
        {
            JewelBannerAnchor.SetBottomPosition(bannerAnchor.gameObject);
        }
        else
        {
            bannerAnchor.UpdatePosition();
        }
    }

    public void OnLeaveScene()
    {
        Director.Instance.bgmName = "mainscene";
        Director.Instance.BGMSetting();
        
        // Unsubscribing keeps the handlers from piling up. Without it, re-entering the scene would
        // add a second set, and every event would then be handled twice.
        puzzleCtrl.onPuzzlePrevClear -= OnPrevClear;
        puzzleCtrl.onPuzzleClear -= OnClear;
        puzzleCtrl.onPuzzleFail -= OnFail;
        puzzleCtrl.onRemainCount -= OnRemainCount;
        puzzleCtrl.onUseItem -= OnUseItem;
    }

    

    /// <summary>
    /// Resets the per-attempt state and lays out and loads a level. OnFail also calls it for a
    /// replay, which can draw a different random level.
    /// </summary>
    void Init()
    {
        isClearTime = false;

        remainColor.Stop();

        itemBlackBg.gameObject.SetActive(false);
        PriveLio.TransformExt.SetLocalPositionZ(top.transform, -20);
        PriveLio.TransformExt.SetLocalPositionZ(bottom.transform, -20);
        
        retryCount = 0;

        SetItemCount();
        SetItemCheck(UseItem.NONE);

        // The bottom panel is anchored before its size is measured below, because topPoint and
        // bottomPoint bound the space the board may use.
        JewelBannerAnchor.SetBottomPosition(bottom);

        var screen = JewelBannerAnchor.GetScreenSize();
        // Cell width is the screen width, less a 0.6 margin, split over the grid columns. Cells
        // are 1.04 times as tall as they are wide. For example, a screen 6.6 wide with
        // Coordinate.width 9 gives (6.6−0.6)/9 ≈ 0.667.
        float width = (screen.x - 0.6f) / Coordinate.width;

        // If the board would be taller than the gap between topPoint and bottomPoint, width is
        // refit to that height instead. For example, a 5.2 gap with width 9 gives 5.2/(9×1.04) ≈
        // 0.556, so sizeX ≈ 0.556 and sizeY ≈ 0.578.
        if (width * 1.04f * Coordinate.height > topPoint.transform.position.y - bottomPoint.transform.position.y)
        {
            width = (topPoint.transform.position.y - bottomPoint.transform.position.y) / (Coordinate.width * 1.04f);
        }

        Coordinate.sizeX = 1f * width;
        Coordinate.sizeY = 1.04f * width;

        // Random.Range with int arguments excludes the upper bound, so any level index from 0 to
        // Length−1 can be drawn.
        int levelIndex = UnityEngine.Random.Range(0, DataContainer<Data.Root>.Data.levelData.Length);
        // While the tutorial has never been shown, level 0 is forced, so the tutorial runs on a
        // known board.
        if (PlayerPrefs.GetString("DAILY_TUTORIAL", "NONE").Equals("NONE"))
        {
            levelIndex = 0;
        }
        
        currentLevel = DataContainer<Data.Root>.Data.levelData [levelIndex];

        SetCtrlPosition();

        remainCount.text = string.Empty;

        LoadLevel();

        // The tutorial starts only after the ribbon popup closes, so the two do not overlap. The
        // flag is saved as "SHOW" right after. A later Init then picks a random level, and
        // LoadLevel passes isTutorial false.
        Scene.ShowPopup("TurnRibbonPopup", true, (object isClose) =>
        {
            if (PlayerPrefs.GetString("DAILY_TUTORIAL", "NONE").Equals("NONE"))
            {
                var tutorials = TutorialInfo.GetTutorials(-2, 0);
                if (tutorials.Count > 0)
                {
                    StartCoroutine(CoTutorial(tutorials));
                }
                
                PlayerPrefs.SetString("DAILY_TUTORIAL", "SHOW");
                PlayerPrefs.Save();
            }
        });
    }

    /// <summary>
    /// Shifts puzzleCtrl so the bounding box of non-SPACE cells sits centred horizontally.
    /// Vertically, it is centred midway between topPoint and bottomPoint.
    /// </summary>
    void SetCtrlPosition()
    {
        
        
        // Sentinels that any real cell index replaces. If every cell is SPACE they stay, and nX
        // and nY come out as −197.
        int minX = 99;
        int maxX = -99;
        int minY = 99;
        int maxY = -99;

        for (int x = 0; x < Coordinate.width; ++x)
        {
            for (int y = 0; y < Coordinate.height; ++y)
            {
                if (currentLevel.layerInfo [x * Coordinate.width + y].layerType != (int)LayerType.SPACE)
                {
                    if (x < minX) minX = x;
                    if (x > maxX) maxX = x;
                    if (y < minY) minY = y;
                    if (y > maxY) maxY = y;
                }
            }
        }

        // The span of occupied cells in each axis, counted inclusively.
        int nX = maxX - minX + 1;
        int nY = maxY - minY + 1;

        // x,y -> X,Y
        float posX = -(minX * Coordinate.sizeX) + (Coordinate.width - nX) / 2f * Coordinate.sizeX;
        // The offset cancels the empty margin before the first occupied cell, then adds half of
        // the unused width. For example, with width 9 and occupied columns 0 to 4, nX is 5 and
        // posX = 0 + (9−5)/2·s = 2s. With columns 2 to 6 the two terms cancel and posX is 0.
        float posY = -(minY * Coordinate.sizeY) + (Coordinate.height - nY) / 2f * Coordinate.sizeY;

        
        float positionY = (topPoint.transform.position.y + bottomPoint.transform.position.y) / 2;
        
        puzzleCtrl.transform.localPosition = new Vector3(posX, posY, 0) + Vector3.up * positionY;
    }

    void LoadLevel()
    {
        // The stage event begins on every load, including replays from OnFail. Each one is matched
        // by a DwattEnd in OnClear, OnFail or the pause quit.
        DwattStart();

        var isTutorial = PlayerPrefs.GetString("DAILY_TUTORIAL", "NONE").Equals("NONE");

        // The stored clear count, cast to MatchLevelInfo, goes to the controller along with the
        // tutorial flag. The flag is still "NONE" here on a first play, because the popup that
        // sets it opens after LoadLevel.
        puzzleCtrl.LoadLevel(currentLevel, (MatchLevelInfo)PlayerPrefs.GetInt("DAILYPUZZLE_CLEARLEVEL", 0), isTutorial);
    }

    /// <summary>
    /// The warning colour starts at exactly 3 remaining and stops once the count rises above 3. At
    /// 2, 1 or 0 it keeps whatever state it was in, so once started it keeps playing down to the
    /// end.
    /// </summary>
    void OnRemainCount(int count)
    {
        if (count == 3 && !isClearTime)
        {
            remainColor.Play();
        }
        else if (count > 3)
        {
            remainColor.Stop();   
        }
        
        remainCount.text = count + string.Empty;
    }

    /// <summary>
    /// For each item, a count of 0 or less shows the plus badge on a green background. A positive
    /// count shows the number on a blue background instead.
    /// </summary>
    void SetItemCount()
    {
        int drill = Wallet.GetItemCount("item_drill");
        itemDrillPlus.SetActive(drill <= 0);
        itemDrillCount.gameObject.SetActive(drill > 0);
        itemDrillCount.text = drill + string.Empty;
        itemDrillCountBg.spriteName = drill > 0 ? "btn_blue_xs" : "btn_green_xs";

        int col = Wallet.GetItemCount("item_col");
        itemColPlus.SetActive(col <= 0);
        itemColCount.gameObject.SetActive(col > 0);
        itemColCount.text = col + string.Empty;
        itemColCountBg.spriteName = col > 0 ? "btn_blue_xs" : "btn_green_xs";

        int row = Wallet.GetItemCount("item_row");
        itemRowPlus.SetActive(row <= 0);
        itemRowCount.gameObject.SetActive(row > 0);
        itemRowCount.text = row + string.Empty;
        itemRowCountBg.spriteName = row > 0 ? "btn_blue_xs" : "btn_green_xs";

        int pop = Wallet.GetItemCount("item_pop");
        itemPopPlus.SetActive(pop <= 0);
        itemPopCount.gameObject.SetActive(pop > 0);
        itemPopCount.text = pop + string.Empty;
        itemPopCountBg.spriteName = pop > 0 ? "btn_blue_xs" : "btn_green_xs";

        int shuffle = Wallet.GetItemCount("item_shuffle");
        itemShufflePlus.SetActive(shuffle <= 0);
        itemShuffleCount.gameObject.SetActive(shuffle > 0);
        itemShuffleCount.text = shuffle + string.Empty;
        itemShuffleCountBg.spriteName = shuffle > 0 ? "btn_blue_xs" : "btn_green_xs";
    }

    /// <summary>
    /// First returns every button to unchecked at z 0, with the top and bottom panels at z −20.
    /// Then, for the chosen item only, it shows its check, moves that button to z −10, enables the
    /// black backdrop and moves both panels to z 5. NONE leaves everything in the reset state.
    /// </summary>
    void SetItemCheck(UseItem item)
    {
        itemBlackBg.gameObject.SetActive(false);
        
        itemDrillCheck.SetActive(false);
        {
            var pos = itemDrill.gameObject.transform.localPosition;
            pos.z = 0;
            itemDrill.gameObject.transform.localPosition = pos;
        }
        itemColCheck.SetActive(false);
        {
            var pos = itemCol.gameObject.transform.localPosition;
            pos.z = 0;
            itemCol.gameObject.transform.localPosition = pos;
        }
        itemRowCheck.SetActive(false);
        {
            var pos = itemRow.gameObject.transform.localPosition;
            pos.z = 0;
            itemRow.gameObject.transform.localPosition = pos;
        }
        itemPopCheck.SetActive(false);
        {
            var pos = itemPop.gameObject.transform.localPosition;
            pos.z = 0;
            itemPop.gameObject.transform.localPosition = pos;
        }
        itemShuffleCheck.SetActive(false);
        {
            var pos = itemShuffle.gameObject.transform.localPosition;
            pos.z = 0;
            itemShuffle.gameObject.transform.localPosition = pos;
        }
        
        TransformExt.SetLocalPositionZ(top.transform, -20);
        TransformExt.SetLocalPositionZ(bottom.transform, -20);

        if (item == UseItem.DRILL)
        {
            itemDrillCheck.SetActive(true);
            var pos = itemDrill.gameObject.transform.localPosition;
            pos.z = -10;
            itemDrill.gameObject.transform.localPosition = pos;
            itemBlackBg.gameObject.SetActive(true);
            
            TransformExt.SetLocalPositionZ(top.transform, 5);
            TransformExt.SetLocalPositionZ(bottom.transform, 5);
        }
        else if (item == UseItem.COL)
        {
            itemColCheck.SetActive(true);
            var pos = itemCol.gameObject.transform.localPosition;
            pos.z = -10;
            itemCol.gameObject.transform.localPosition = pos;
            itemBlackBg.gameObject.SetActive(true);
            
            TransformExt.SetLocalPositionZ(top.transform, 5);
            TransformExt.SetLocalPositionZ(bottom.transform, 5);
        }
        else if (item == UseItem.ROW)
        {
            itemRowCheck.SetActive(true);
            var pos = itemRow.gameObject.transform.localPosition;
            pos.z = -10;
            itemRow.gameObject.transform.localPosition = pos;
            itemBlackBg.gameObject.SetActive(true);
            
            TransformExt.SetLocalPositionZ(top.transform, 5);
            TransformExt.SetLocalPositionZ(bottom.transform, 5);
        }
        else if (item == UseItem.POP)
        {
            itemPopCheck.SetActive(true);
            var pos = itemPop.gameObject.transform.localPosition;
            pos.z = -10;
            itemPop.gameObject.transform.localPosition = pos;
            itemBlackBg.gameObject.SetActive(true);
            
            TransformExt.SetLocalPositionZ(top.transform, 5);
            TransformExt.SetLocalPositionZ(bottom.transform, 5);
        }
        else if (item == UseItem.SHUFFLE)
        {
            itemShuffleCheck.SetActive(true);
            var pos = itemShuffle.gameObject.transform.localPosition;
            pos.z = -10;
            itemShuffle.gameObject.transform.localPosition = pos;
            itemBlackBg.gameObject.SetActive(true);
            
            
            TransformExt.SetLocalPositionZ(top.transform, 5);
            TransformExt.SetLocalPositionZ(bottom.transform, 5);
        }
    }

    /// <summary>
    /// Shows the queued tutorials one at a time. Each popup's callback removes the head of the
    /// list, and the loop waits for that before showing the next, so the list is consumed in order.
    /// A skip ends the coroutine on the following pass.
    /// </summary>
    IEnumerator CoTutorial(List<TutorialInfo.Tutorial> tutorials)
    {
        // Waiting a frame lets the scene finish laying out before the first popup reads
        // puzzleCtrl's position.
        yield return new WaitForEndOfFrame();

        int index = 0;
        bool isSkip = false;
        
        while (tutorials.Count > 0)
        {
            if (isSkip)
            {
                yield break;
            }
            
            bool popupExit = false;
            
            List<Point> blockPoints = new List<Point>();
            
            // For block-type and layer-type steps, every grid point matching any listed type is
            // collected. These points go to the popup as objs[2].
            if (tutorials[0].tutorialType == TutorialType.BLOCKTYPE)
            {
                Data.BlockInfo[] arrInfo = (Data.BlockInfo[])tutorials[0].obj;
                    
                for (int i=0;i<arrInfo.Length;i++)
                {
                    blockPoints.AddRange(puzzleCtrl.grid.GetBlockTypePoints(arrInfo[i]));
                }
            }
            else if (tutorials[0].tutorialType == TutorialType.LAYERTYPE)
            {
                Data.LayerInfo[] arrInfo = (Data.LayerInfo[])tutorials[0].obj;
                
                for (int i=0;i<arrInfo.Length;i++)
                {
                    blockPoints.AddRange(puzzleCtrl.grid.GetLayerTypePoints(arrInfo[i]));
                }
            }
            
            object[] objs = new object[4];
            objs[0] = tutorials[0];
            objs[1] = puzzleCtrl.transform.localPosition;
            objs[2] = blockPoints.ToArray();
            objs[3] = index;

            // A non-negative position makes the popup slide in downward and out upward. A negative
            // one reverses both directions.
            if (tutorials[0].position >= 0)
            {
                tutorialPopupAnimation.ShowDirection = DIRECTION.DOWN;
                tutorialPopupAnimation.CloseDirection = DIRECTION.UP;
            }
            else
            {
                tutorialPopupAnimation.ShowDirection = DIRECTION.UP;
                tutorialPopupAnimation.CloseDirection = DIRECTION.DOWN;
            }
            
            Scene.QueuePopup("TutorialPopup", objs, (object _objs) =>
            {
                // The popup returns a touched point and a skip flag. The point is acted on only
                // when the step is a TOUCH step and the user did not skip.
                object[] result = (object[])_objs;
                Point p = (Point)result[0];
                isSkip = (bool)result[1];

                if (!isSkip)
                {
                    if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.BLOCK)
                    {
                        puzzleCtrl.TutorialTouch(p);
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.ITEM)
                    {
                        // For item steps, obj is an index: 0 drill, 1 shuffle, 2 row, 3 col, 4
                        // pop. Any other value triggers nothing.
                        if ((int)tutorials[0].obj == 0)
                        {
                            OnClickItemDrill();
                        }
                        else if ((int) tutorials[0].obj == 1)
                        {
                            OnClickItemShuffle();
                        }
                        else if ((int)tutorials[0].obj == 2)
                        {
                            OnClickItemRow();
                        }
                        else if ((int)tutorials[0].obj == 3)
                        {
                            OnClickItemCol();
                        }
                        else if ((int)tutorials[0].obj == 4)
                        {
                            OnClickItemPop();
                        }
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.BLOCKTYPE)
                    {
                        puzzleCtrl.TutorialTouch(p);
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.LAYERTYPE)
                    {
                        puzzleCtrl.TutorialTouch(p);
                    }
                }
                
                
                
                // The step is marked done and removed even when skipped, so the outer wait loop
                // always ends.
                popupExit = true;
                tutorials.RemoveAt(0);
            });

            // Also waits for puzzleCtrl.touchBlocker to clear, so the next step cannot open while
            // the board is still resolving the previous touch.
            while (!popupExit || puzzleCtrl.touchBlocker)
            {
                yield return new WaitForEndOfFrame();
            }

            // A zero-based step counter, passed to each popup as objs[3].
            index += 1;
        }
    }

    
    void OnPrevClear()
    {
        Director.Instance.BGMStop();

        isClearTime = true;
    }

    void OnClear()
    {
        DwattEnd(true);
        
        int clearLevel = PlayerPrefs.GetInt("DAILYPUZZLE_CLEARLEVEL", 0);
        // The stored level is incremented before use. For example, a stored 4 is saved as 5, and
        // the clear popup receives 5.
        PlayerPrefs.SetInt("DAILYPUZZLE_CLEARLEVEL", ++clearLevel);
        PlayerPrefs.Save();

        Scene.QueuePopup("MatchClearPopup", clearLevel, (object isOk) =>
        {
            OnCloseClearPopup();
        });
    }

    void OnCloseClearPopup()
    {
        Scene.ChangeTo("LevelScene", true);
    }

    void OnCloseClearNext(ClearType type)
    {
        Scene.ChangeTo("LevelScene", true);
    }

    void OnFail()
    {
        DwattEnd(false);

        Scene.QueuePopup("MatchFailPopup", null, (object isRePlay) =>
        {
            // A null result counts as not replaying. Only an explicit true re-runs Init on this
            // scene. Anything else returns to LevelScene.
            if (isRePlay != null && (bool)isRePlay)
            {
                Init();
            }
            else
            {
                Scene.ChangeTo("LevelScene", true);
            }
        });
    }
    
    /// <summary>
    /// Ignored while the board blocks touches. With no stock, it opens the store for this item and
    /// refreshes the counts when that popup closes. Otherwise it asks the controller to arm the
    /// drill. The highlight appears only if the controller accepts; a refusal clears it.
    /// </summary>
    void OnClickItemDrill()
    {
        if (puzzleCtrl.touchBlocker)
        {
            return;
        }
        
        BMSoundHelper.Play("button_click", false, 1);
        
        if (Wallet.GetItemCount("item_drill") <= 0)
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.DRILL, (object isOk) =>
            {
                SetItemCount();
            });
        }
        else
        {
            if (puzzleCtrl.UseItemDrill())
            {
                SetItemCheck(UseItem.DRILL);
            }
            else
            {
                SetItemCheck(UseItem.NONE);
            }
        }
    }
    
    void OnClickItemCol()
    {
        if (puzzleCtrl.touchBlocker)
            return;
        
        BMSoundHelper.Play("button_click", false, 1);   
        if (Wallet.GetItemCount("item_col") <= 0)
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.COL, (object isOk) =>
            {
                SetItemCount();
            });
        }
        else
        {
            if (puzzleCtrl.UseItemCol())
            {
                SetItemCheck(UseItem.COL);
            }
            else
            {
                SetItemCheck(UseItem.NONE);
            }
        }
    }
    
    void OnClickItemRow()
    {
        if (puzzleCtrl.touchBlocker)
            return;
        
        BMSoundHelper.Play("button_click", false, 1);
        if (Wallet.GetItemCount("item_row") <= 0)
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.ROW, (object isOk) =>
            {
                SetItemCount();
            });
        }
        else
        {
            if (puzzleCtrl.UseItemRow())
            {
                SetItemCheck(UseItem.ROW);
            }
            else
            {
                SetItemCheck(UseItem.NONE);
            }
        }
    }
    
    void OnClickItemPop()
    {
        if (puzzleCtrl.touchBlocker)
            return;
        
        BMSoundHelper.Play("button_click", false, 1);
        if (Wallet.GetItemCount("item_pop") <= 0)
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.POP, (object isOk) =>
            {
                SetItemCount();
            });
        }
        else
        {
            if (puzzleCtrl.UseItemPop())
            {
                SetItemCheck(UseItem.POP);
            }
            else
            {
                SetItemCheck(UseItem.NONE);
            }
        }
    }
    
    void OnClickItemShuffle()
    {
        if (puzzleCtrl.touchBlocker)
            return;
        
        BMSoundHelper.Play("button_click", false, 1);   
        if (Wallet.GetItemCount("item_shuffle") <= 0)
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.SHUFFLE, (object isOk) =>
            {
                SetItemCount();
            });
        }
        else
        {
            // Unlike the other items, no highlight is set here and the controller's reaction is
            // not checked.
            puzzleCtrl.UseItemShuffle();
        }
    }
    
    void OnClickPause()
    {
        if (puzzleCtrl.touchBlocker)
            return;
        
        BMSoundHelper.Play("button_click", false, 1);   
        // A true result just closes the popup and play resumes. A false result leaves the scene,
        // to EditScene in edit mode or to LevelScene otherwise, and ends the stage as a failure.
        Scene.QueuePopup("PausePopup", null, (object isOk) =>
        {
            if ((bool)isOk)
            {
                
            }
            else
            {
                if (Director.Instance.isEdit)
                    Scene.ChangeTo("EditScene",null);
                else
                    Scene.ChangeTo("LevelScene", true);
                
                DwattEnd(false);
            }
        });
    }

    /// <summary>
    /// The controller raises this when an item is applied. It removes one unit from the matching
    /// Wallet entry; NONE, or any other value, removes nothing. Afterwards it refreshes every count
    /// and clears the selection highlight, and the use is logged either way.
    /// </summary>
    void OnUseItem(UseItem item, bool isUsed)
    {
        if (item == UseItem.DRILL)
        {
            Wallet.Use("item_drill", 1);
        }
        else if (item == UseItem.COL)
        {
            Wallet.Use("item_col", 1);
        }
        else if (item == UseItem.ROW)
        {
            Wallet.Use("item_row", 1);
        }
        else if (item == UseItem.POP)
        {
            Wallet.Use("item_pop", 1);
        }
        else if (item == UseItem.SHUFFLE)
        {
            Wallet.Use("item_shuffle", 1);
        }
        
        SetItemCount();
        SetItemCheck(UseItem.NONE);
        
        DWATTHelper.logEvent("Use_Item", item.ToString(), "Level_Match");
    }
    
    void DwattStart()
    {
        // The stage name carries the stored clear count, for example DailyPuzzle_4 when
        // DAILYPUZZLE_CLEARLEVEL is 4.
        string stageName = string.Format("DailyPuzzle_{0}", PlayerPrefs.GetInt("DAILYPUZZLE_CLEARLEVEL", 0));
        DWATTHelper.startStageEvent(stageName);
        isProgressLevel = true;
    }

    void DwattEnd(bool isSuccess)
    {
        // Does nothing unless a stage is in progress. This prevents a second end event, for
        // example when OnFail has already ended the stage and the player then quits from pause.
        if (isProgressLevel)
        {
            if (isSuccess)
            {
                DWATTHelper.endStageEvent(true);
            }
            else
            {
                DWATTHelper.endStageEvent(false);
            }
            isProgressLevel = false;
        }
    }
    
    void OnEscape()
    {
        OnClickPause();
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background. The pause popup opens only
    /// if no popup is already showing, so one is never stacked on top of another.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (!Scene.IsPopupOpen())
            {
                OnClickPause();
            }
        }
    }
    
}
