using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using TMPro;

using PriveLio;
using PriveLio.Store;


#pragma warning disable 618

public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private GameObject curtain;

    public PuzzleCtrl puzzleCtrl;
    
    public TextMeshPro remainCount;

    public GameObject top;
    public GameObject bottom;

    public GameObject itemDrill;
    public GameObject itemCol;
    public GameObject itemRow;
    public GameObject itemPop;
    public GameObject itemShuffle;

    public GameObject itemDrillLock;
    public GameObject itemColLock;
    public GameObject itemRowLock;
    public GameObject itemPopLock;
    public GameObject itemShuffleLock;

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
    
    private static bool isProgressLevel = false;

    public AnimateColorChange remainColor;

    public BannerAnchor bannerAnchor;
    /////

    public GameObject btnSkip;

    // Non-Inspector Variables
    private Data.LevelData currentLevel;

    bool[] useBoosters = new bool[3];
    int retryCount;
    bool isShowTutorial;
    bool isSkip;

    #region Test
    float time;
    bool isClearTime;
    
    void Update()
    {
        time += Time.deltaTime;

        if (Input.GetKey(KeyCode.E) && time > 0.1f)
        {
            DwattEnd(false);
            Scene.ChangeTo("EditScene");
            time = -100f;
        }

        if (Input.GetKey(KeyCode.L) && time > 0.1f)
        {
#if !UNITY_EDITOR
            StartCoroutine(CoStartScreenShot());
            time = -10000f;
#endif
        }

        if (Input.GetKey(KeyCode.C) && time > 0.1f)
        {
            OnEditClear();
            time = 0f;
        }

        if (Input.GetKey(KeyCode.N) && time > 0.1f)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer = true;
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol = true;
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow = true;
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube = true;
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle = true;

            SetItemActive();
            time = 0f;
        }
    }
    #endregion

    #region Scene Life Cycle
    public void DoDataExchange()
    {

    }

    public void OnEnterScene(object param)
    {
        Director.Instance.bgmName = "playscene";
        Director.Instance.BGMSetting();

        time = 0f;

        // add evnet
        puzzleCtrl.onPuzzlePrevClear += OnPrevClear;
        puzzleCtrl.onPuzzleClear += OnClear;
        puzzleCtrl.onPuzzleFail += OnFail;
        puzzleCtrl.onRemainCount += OnRemainCount;
        puzzleCtrl.onUseItem += OnUseItem;
        puzzleCtrl.onTouchCount += OnTouchCount;

        // param setting
        useBoosters = (bool[])param;

        // init
        Init(false);
    }

    public void OnDidEnterScene()
    {
        if (UncleBill.IsRich || Wallet.GetItemCount("adfree") > 0)
        {
			JewelBannerAnchor.SetBottomPosition (bannerAnchor.gameObject);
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

        // remove evnet
        puzzleCtrl.onPuzzlePrevClear -= OnPrevClear;
        puzzleCtrl.onPuzzleClear -= OnClear;
        puzzleCtrl.onPuzzleFail -= OnFail;
        puzzleCtrl.onRemainCount -= OnRemainCount;
        puzzleCtrl.onUseItem -= OnUseItem;
        puzzleCtrl.onTouchCount -= OnTouchCount;
    }
    #endregion

    #region Method
    private void Init(bool isScreenShot = false)
    {
        Time.timeScale = 1f;
        btnSkip.SetActive(false);

        isClearTime = false;
        remainColor.Stop();

        // remove Black bg update
        itemBlackBg.gameObject.SetActive(false);

        // item z reset
        top.transform.SetLocalPositionZ(-20f);
        bottom.transform.SetLocalPositionZ(-20f);

        // retry reset
        retryCount = 0;

        // item add..
        SetItemActive();
        SetItemCount();

        SetItemCheck(UseItem.NONE);

		// aos only..
		JewelBannerAnchor.SetBottomPosition (bottom);

		Vector2 screenSize = JewelBannerAnchor.GetScreenSize();

		float sizeValue = ((screenSize.x - .6f) / Coordinate.width);

		if(sizeValue * 1.04f * Coordinate.height > topPoint.transform.position.y - bottomPoint.transform.position.y) 
		{
			sizeValue = (topPoint.transform.position.y - bottomPoint.transform.position.y) / (Coordinate.width * 1.04f);
		}


        Coordinate.sizeX = 1f * sizeValue;
        Coordinate.sizeY = 1.04f * sizeValue;


        // Read Current Level
        currentLevel = DataContainer<Data.Root>.Data.currentLevel;

        if (!isScreenShot)
        {
            // Tutorial init..
            isSkip = false;
            TutorialInfo.TutorialInit(currentLevel.stage);

            // Tutorial table가 있을 경우는, 바로 넣어주고..
            var s = TutorialInfo.GetTutorials(currentLevel.stage, 0);
            // ITEM 에 대한것은, 스테이지 클리어 전에는 계속 보여주도록 수정..
            if (s.Count > 0 && s[0].tutorialType == TutorialType.ITEM && !currentLevel.record.isShowTutorial) isShowTutorial = false;
            else isShowTutorial = !currentLevel.record.isClear;

            // Tutorial Init..
            TutorialInfo.TutorialInit(currentLevel.stage);
            
            // Show Tutorial One Time Used LevelData..
            if (currentLevel.record.isShowTutorial)
            {
                currentLevel.record.isShowTutorial = false;
                currentLevel.SaveContext();
            }
        }

        // 레벨 중앙정렬..
        SetCtrlPosition();

        // remain count text
        remainCount.text = currentLevel.touchLimit + "";

        // load & show Level
        LoadLevel();

        if (!isScreenShot)
        {
            Scene.ShowPopup("ReadyRibbonPopup", currentLevel, (isClose) =>
            {

            });
        }
    }

    IEnumerator CoStartScreenShot()
    {
        for (int i = 0; i < DataContainer<Data.Root>.Data.levelData.Length; ++i)
        {
            DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.levelData[i];

            // Init
            Init(true);

            // Level 폴더 없다면 생성..
            if (!System.IO.Directory.Exists(Application.dataPath + "/../ScreenShot/Level")) System.IO.Directory.CreateDirectory(Application.dataPath + "/../ScreenShot/Level");

            var fileName = Application.dataPath + "/../ScreenShot/Level/Level_" + (i + 1) + ".png";
            int fileIndex = 1;
            while (System.IO.File.Exists(fileName)) fileName = Application.dataPath + "/../ScreenShot/Level/Level_" + (i + 1) + "_" + (fileIndex++) + ".png";

            Application.CaptureScreenshot(fileName);

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);
        time = 0f;
    }

    void SetCtrlPosition()
    {
        int OUTERVALUE = 99;
        int maxX = -OUTERVALUE;
        int minX = OUTERVALUE;
        int maxY = -OUTERVALUE;
        int minY = OUTERVALUE;

        for(int x = 0 ; x < Coordinate.width; ++x)
        {
            for(int y = 0 ; y < Coordinate.height; ++y)
            {
                if(currentLevel.layerInfo[(x * Coordinate.width) + y].layerType != (int)LayerType.SPACE)
                {
                    if(x < minX) minX = x;
                    if(x > maxX) maxX = x;
                    if(y < minY) minY = y;
                    if(y > maxY) maxY = y;
                }
            }
        }

        int nX = maxX - minX + 1;
        int nY = maxY - minY + 1;

        float coordX = -(minX * Coordinate.sizeX) + (((Coordinate.width - nX) / 2f) * Coordinate.sizeX);
        float coordY = -(minY * Coordinate.sizeY) + (((Coordinate.height - nY) / 2f) * Coordinate.sizeY);

		float positionY = (topPoint.transform.position.y + bottomPoint.transform.position.y) / 2f;

		puzzleCtrl.transform.localPosition = new Vector3(coordX, coordY, 0) + Vector3.up * positionY;
    }

    void LoadLevel()
    {
        DwattStart();

        // item 체크
        puzzleCtrl.LoadLevel(currentLevel, useBoosters);
    }
    #endregion

    #region Room Control

    void OnRemainCount(int count)
    {
        if(count == 5 && !isClearTime)
        {
            BMSoundHelper.Play("moveleft", false);
            remainColor.Play();
        }
        else if(count > 5)
        {
            remainColor.Stop();
        }

        remainCount.text = count + "";
    }
    #endregion

    #region Items

    void SetItemActive()
    {
        itemDrill.SetActive(DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer);
        itemDrillLock.SetActive(!DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer);

        itemCol.SetActive(DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol);
        itemColLock.SetActive(!DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol);

        itemRow.SetActive(DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow);
        itemRowLock.SetActive(!DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow);

        itemPop.SetActive(DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube);
        itemPopLock.SetActive(!DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube);

        itemShuffle.SetActive(DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle);
        itemShuffleLock.SetActive(!DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle);
    }

    void SetItemCount()
    {
        int c = Wallet.GetItemCount("item_drill");
        itemDrillPlus.SetActive(c <= 0);
        itemDrillCount.gameObject.SetActive(c > 0);
        itemDrillCount.text = c + "";
        itemDrillCountBg.spriteName = c > 0 ? "btn_blue_xs" : "btn_green_xs";

        c = Wallet.GetItemCount("item_col");
        itemColPlus.SetActive(c <= 0);
        itemColCount.gameObject.SetActive(c > 0);
        itemColCount.text = c + "";
        itemColCountBg.spriteName = c > 0 ? "btn_blue_xs" : "btn_green_xs";

        c = Wallet.GetItemCount("item_row");
        itemRowPlus.SetActive(c <= 0);
        itemRowCount.gameObject.SetActive(c > 0);
        itemRowCount.text = c + "";
        itemRowCountBg.spriteName = c > 0 ? "btn_blue_xs" : "btn_green_xs";

        c = Wallet.GetItemCount("item_pop");
        itemPopPlus.SetActive(c <= 0);
        itemPopCount.gameObject.SetActive(c > 0);
        itemPopCount.text = c + "";
        itemPopCountBg.spriteName = c > 0 ? "btn_blue_xs" : "btn_green_xs";

        c = Wallet.GetItemCount("item_shuffle");
        itemShufflePlus.SetActive(c <= 0);
        itemShuffleCount.gameObject.SetActive(c > 0);
        itemShuffleCount.text = c + "";
        itemShuffleCountBg.spriteName = c > 0 ? "btn_blue_xs" : "btn_green_xs";
    }

    void SetItemCheck(UseItem item)
    {
        itemBlackBg.gameObject.SetActive(false);

        // drill
        itemDrillCheck.SetActive(false);
        Vector3 drillPos = itemDrill.gameObject.transform.localPosition;
        drillPos.z = 0f;
        itemDrill.gameObject.transform.localPosition = drillPos;
        // col
        itemColCheck.SetActive(false);
        Vector3 colPos = itemCol.gameObject.transform.localPosition;
        colPos.z = 0f;
        itemCol.gameObject.transform.localPosition = colPos;
        // row
        itemRowCheck.SetActive(false);
        Vector3 rowPos = itemRow.gameObject.transform.localPosition;
        rowPos.z = 0f;
        itemRow.gameObject.transform.localPosition = rowPos;
        // pop
        itemPopCheck.SetActive(false);
        Vector3 popPos = itemPop.gameObject.transform.localPosition;
        popPos.z = 0f;
        itemPop.gameObject.transform.localPosition = popPos;
        // shuffle
        itemShuffleCheck.SetActive(false);
        Vector3 shufflePos = itemShuffle.gameObject.transform.localPosition;
        shufflePos.z = 0f;
        itemShuffle.gameObject.transform.localPosition = shufflePos;

        top.transform.SetLocalPositionZ(-20f);
        bottom.transform.SetLocalPositionZ(-20f);

        if (item == UseItem.DRILL)
        {
            itemDrillCheck.SetActive(true);
            drillPos.z = -10f;
            itemDrill.gameObject.transform.localPosition = drillPos;

            itemBlackBg.gameObject.SetActive(true);
            top.transform.SetLocalPositionZ(5f);
            bottom.transform.SetLocalPositionZ(5f);
        }
        else if (item == UseItem.COL)
        {
            itemColCheck.SetActive(true);
            colPos.z = -10f;
            itemCol.gameObject.transform.localPosition = colPos;

            itemBlackBg.gameObject.SetActive(true);
            top.transform.SetLocalPositionZ(5f);
            bottom.transform.SetLocalPositionZ(5f);
        }
        else if (item == UseItem.ROW)
        {
            itemRowCheck.SetActive(true);
            rowPos.z = -10f;
            itemRow.gameObject.transform.localPosition = rowPos;

            itemBlackBg.gameObject.SetActive(true);
            top.transform.SetLocalPositionZ(5f);
            bottom.transform.SetLocalPositionZ(5f);
        }
        else if (item == UseItem.POP)
        {
            itemPopCheck.SetActive(true);
            popPos.z = -10f;
            itemPop.gameObject.transform.localPosition = popPos;

            itemBlackBg.gameObject.SetActive(true);
            top.transform.SetLocalPositionZ(5f);
            bottom.transform.SetLocalPositionZ(5f);
        }
        else if (item == UseItem.SHUFFLE)
        {
            itemShuffleCheck.SetActive(true);
            shufflePos.z = -10f;
            itemShuffle.gameObject.transform.localPosition = shufflePos;

            itemBlackBg.gameObject.SetActive(true);
            top.transform.SetLocalPositionZ(5f);
            bottom.transform.SetLocalPositionZ(5f);
        }
    }
    #endregion

    #region Tutorial Control
    void OnTouchCount(int count)
    {
        if (Director.Instance.isEdit) return;
        if (!isShowTutorial) return;
        

        List<TutorialInfo.Tutorial> tutorials = TutorialInfo.GetTutorials(currentLevel.stage, count);
        if(tutorials.Count > 0) StartCoroutine(CoTutorial(tutorials));
    }

    IEnumerator CoTutorial(List<TutorialInfo.Tutorial> tutorials)
    {
        yield return new WaitForEndOfFrame();

        int idx = 0;
        while (tutorials.Count > 0)
        {
            if (isSkip) yield break;

            bool popupExit = false;

            List<Point> blockPoints = new List<Point>();
            if(tutorials[0].tutorialType == TutorialType.BLOCKTYPE)
            {
                Data.BlockInfo[] blockInfos = (Data.BlockInfo[])tutorials[0].obj;
                for(int i = 0 ; i < blockInfos.Length ; ++i)
                {
                    blockPoints.AddRange(puzzleCtrl.grid.GetBlockTypePoints(blockInfos[i]));
                }
            }
            else if (tutorials[0].tutorialType == TutorialType.LAYERTYPE)
            {
                Data.LayerInfo[] layerInfos = (Data.LayerInfo[])tutorials[0].obj;
                for(int i = 0 ; i < layerInfos.Length ; ++i)
                {
                    blockPoints.AddRange(puzzleCtrl.grid.GetLayerTypePoints(layerInfos[i]));
                }
            }

            object[] objs = new object[4];
            objs[0] = tutorials[0];
            objs[1] = puzzleCtrl.transform.localPosition;
            objs[2] = blockPoints.ToArray();
			objs[3] = idx;

            if (tutorials[0].position >= 0) // Top
            {
                tutorialPopupAnimation.ShowDirection = DIRECTION.DOWN;
                tutorialPopupAnimation.CloseDirection = DIRECTION.UP;
            }
            else
            {
                tutorialPopupAnimation.ShowDirection = DIRECTION.UP;
                tutorialPopupAnimation.CloseDirection = DIRECTION.DOWN;
            }

            Scene.QueuePopup("TutorialPopup", objs, (_objs) =>
            {
                object[] result = _objs as object[];

                Point point = (Point)result[0];
                isSkip = (bool)result[1];
                
                if (!isSkip)
                {
                    // 명령 실행..
                    if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.BLOCK)
                    {
                        puzzleCtrl.TutorialTouch(point);
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.ITEM)
                    {
                        // 아이템 튜토리얼인 경우는 자동 사용
                        if ((int)tutorials[0].obj == 0) OnClickItemDrill();
                        else if ((int)tutorials[0].obj == 1) OnClickItemShuffle();
                        else if ((int)tutorials[0].obj == 2) OnClickItemRow();
                        else if ((int)tutorials[0].obj == 3) OnClickItemCol();
                        else if ((int)tutorials[0].obj == 4) OnClickItemPop();
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.BLOCKTYPE)
                    {
                        puzzleCtrl.TutorialTouch(point);
                    }
                    else if (tutorials[0].touchType == TouchType.TOUCH && tutorials[0].tutorialType == TutorialType.LAYERTYPE)
                    {
                        puzzleCtrl.TutorialTouch(point);
                    }
                }
                
                popupExit = true;
                tutorials.RemoveAt(0);
            });

            while (!popupExit || puzzleCtrl.touchBlocker) yield return new WaitForEndOfFrame();

            idx++;
        }
    }
    #endregion

    #region Game Control

    void OnPrevClear()
    {
        Director.Instance.BGMStop();
        isClearTime = true;
        remainColor.Stop();
    }

    void OnClear(ScoreInfo scoreInfo)
    {
        // 버튼 제거
        btnSkip.SetActive(false);

        Time.timeScale = 1f;

        DwattEnd(true, scoreInfo);

        // 보상..
        int[] rewards = new int[] { 0, 0, 0, 2 };
        currentLevel.record.isClear = true;
        currentLevel.record.failCount = 0;
        currentLevel.SaveContext();

        int prevStar = currentLevel.record.starCount;

        int reward = 0;
        if (currentLevel.record.starCount < scoreInfo.star)
        {
            if (Director.Instance.isClearReward)
            {
                reward = rewards[scoreInfo.star] - rewards[currentLevel.record.starCount];
                Wallet.Gain("jewelcoin", reward);
            }
            currentLevel.record.starCount = scoreInfo.star;
        }

        currentLevel.record.bestScore = currentLevel.record.bestScore < scoreInfo.score ? scoreInfo.score : currentLevel.record.bestScore;
        currentLevel.SaveContext();

        // Achievement
        JewelPopAchievement.StarCount();
        JewelPopAchievement.ThreeStarCount();

        // Update Next Level
        if (currentLevel.stage + 1 < PlannerBuild.Instance.lastLevelNumber)
        {
            DataContainer<Data.Root>.Data.levelData[currentLevel.stage + 1].record.locked = false;
            DataContainer<Data.Root>.Data.levelData[currentLevel.stage + 1].SaveContext();
        }

        object[] objs = new object[] { currentLevel, scoreInfo, prevStar, reward };

        Scene.QueuePopup("ClearRibbonPopup", objs, (_obj) =>
        {
            OnCloseClearRibbonPopup((object[])_obj);
        });
    }

    void OnCloseClearRibbonPopup(object[] objs)
    {
        Scene.QueuePopup("ClearPopup", objs, (type) =>
        {
            OnCloseClearPopup((ClearType)type);
        });
    }

    void OnCloseClearPopup(ClearType type)
    {
        if (currentLevel.stage + 1 == 7 && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockHammer = true;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            
            Scene.QueuePopup("ItemUnlockPopup", UseItem.DRILL, (close) =>
            {
                OnCloseClearNext(type);
            });
        }
        else if (currentLevel.stage + 1 == 11 && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockShuffle = true;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            
            Scene.QueuePopup("ItemUnlockPopup", UseItem.SHUFFLE, (close) =>
            {
                OnCloseClearNext(type);
            });
        }
        else if (currentLevel.stage + 1 == 24 && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketCol = true;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            
            Scene.QueuePopup("ItemUnlockPopup", UseItem.COL, (close) =>
            {
                OnCloseClearNext(type);
            });
        }
        else if (currentLevel.stage + 1 == 18 && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockFirerocketRow = true;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            
            Scene.QueuePopup("ItemUnlockPopup", UseItem.ROW, (close) =>
            {
                OnCloseClearNext(type);
            });
        }
        else if (currentLevel.stage + 1 == 32 && !DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.isUnlockCrystalCube = true;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();
            
            Scene.QueuePopup("ItemUnlockPopup", UseItem.POP, (close) =>
            {
                OnCloseClearNext(type);
            });
        }
        else if ((currentLevel.stage + 1) % 50 == 0 &&
            ((currentLevel.stage + 1) / 50) > DataContainer<Data.Root>.Data.tutorialdata.record.ratePopupCount &&
            DataContainer<Data.Root>.Data.tutorialdata.record.ratePopupCount < 3 &&
            !DataContainer<Data.Root>.Data.tutorialdata.record.isReviewed)
        {
            DataContainer<Data.Root>.Data.tutorialdata.record.ratePopupCount++;
            DataContainer<Data.Root>.Data.tutorialdata.SaveContext();

            Scene.QueuePopup("HavingFunPopup", null, (rateType) =>
            {
                if ((RateType)rateType == RateType.REALLY)
                {
                    Scene.QueuePopup("RatePopup", null, (close) =>
                    {
                        OnCloseClearNext(type);
                    });
                }
                else if ((RateType)rateType == RateType.NOTREALLY)
                {
                    Scene.QueuePopup("FeedbackPopup", null, (close) =>
                    {
                        OnCloseClearNext(type);
                    });
                }
                else OnCloseClearNext(type);
            });
        }
        else OnCloseClearNext(type);
    }

    void OnCloseClearNext(ClearType type)
    {
        if (type == ClearType.Next)
        {
            // 다음 레벨이 있다면..

            if (PlannerBuild.Instance.lastLevelNumber > DataContainer<Data.Root>.Data.currentLevel.stage + 1)
            {
                DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.levelData[DataContainer<Data.Root>.Data.currentLevel.stage + 1];

                Scene.QueuePopup("ReadyPopup", DataContainer<Data.Root>.Data.currentLevel, (_obj) =>
                {
                    object[] obj = _obj as object[];

                    bool isStart = (bool)obj[0];
                    useBoosters = (bool[])obj[1];

                    if (isStart) Init();
                    else Scene.ChangeTo("LevelScene", false);
                });
            }
            else
            {
                Scene.ChangeTo("LevelScene", false);
            }
        }
        else if (type == ClearType.Replay)
        {
            Scene.QueuePopup("ReadyPopup", DataContainer<Data.Root>.Data.currentLevel, (_obj) =>
            {
                object[] obj = _obj as object[];

                bool isStart = (bool)obj[0];
                useBoosters = (bool[])obj[1];

                if (isStart) Init();
                else Scene.ChangeTo("LevelScene", false);
            });
        }
        else if (type == ClearType.Close) // ClearType.Close
        {
            Scene.ChangeTo("LevelScene", false);
        }
    }
    
    void OnFail(GameOver type, bool[] isMissionClears)
    {
        object[] objs = new object[2] { retryCount, type };
        Director.Instance.BGMStop();

        // 터치할 블록이 없어 게임오버된 경우는 continue 불가...
        if (type == GameOver.NOTOUCHBLOCK)
        {
            NoContinue(isMissionClears);
            return;
        }
        
        Scene.QueuePopup("ContinuePopup", objs, (isContinue) =>
        {
            if (isContinue != null && (bool)isContinue)
            {
                retryCount++;
                Continue(type);
            }
            else NoContinue(isMissionClears);
        });
    }

    void Continue(GameOver type)
    {
		DWATTHelper.logEvent("Use_Item", "Continue", string.Format("Level_{0}", currentLevel.stage + 1));
        Director.Instance.BGMSetting();
		
		if(type == GameOver.OutOfMoves)
        {
            puzzleCtrl.AddMove();
        }
        else if(type == GameOver.TIMEBOMB)
        {
            puzzleCtrl.AddTimebomb();
        }
    }

    void NoContinue(bool[] isMissionClears)
    {
        DwattEnd(false);

        currentLevel.record.failCount++;
        currentLevel.SaveContext();
        JewelPopAchievement.FailCount();

        object[] objs = new object[] { currentLevel, isMissionClears };

        Scene.QueuePopup("FailPopup", objs, (isRePlay) =>
        {
            if (isRePlay != null && (bool)isRePlay)
            {
                Scene.QueuePopup("ReadyPopup", DataContainer<Data.Root>.Data.currentLevel, (_obj) =>
                {
                    object[] obj = _obj as object[];

                    bool isStart = (bool)obj[0];
                    useBoosters = (bool[])obj[1];

                    if (isStart) Init();
                    else Scene.ChangeTo("LevelScene", false);
                });
                
                Director.Instance.BGMSetting();
            }
            else
            {
                Scene.ChangeTo("LevelScene", false);
            }
        });
    }
    #endregion

    #region Button Events Handler
    private void OnClickItemDrill()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        if (Wallet.GetItemCount("item_drill") > 0)
        {
            if (puzzleCtrl.UseItemDrill()) SetItemCheck(UseItem.DRILL);
            else SetItemCheck(UseItem.NONE);
        }
        else
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.DRILL, (isOk) =>
            {
                SetItemCount();
            });
        }
    }

    private void OnClickItemCol()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        if (Wallet.GetItemCount("item_col") > 0)
        {
            if (puzzleCtrl.UseItemCol()) SetItemCheck(UseItem.COL);
            else SetItemCheck(UseItem.NONE);
        }
        else
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.COL, (isOk) =>
            {
                SetItemCount();
            });
        }
    }

    private void OnClickItemRow()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        if (Wallet.GetItemCount("item_row") > 0)
        {
            if (puzzleCtrl.UseItemRow()) SetItemCheck(UseItem.ROW);
            else SetItemCheck(UseItem.NONE);
        }
        else
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.ROW, (isOk) =>
            {
                SetItemCount();
            });
        }
    }

    private void OnClickItemPop()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        if (Wallet.GetItemCount("item_pop") > 0)
        {
            if (puzzleCtrl.UseItemPop()) SetItemCheck(UseItem.POP);
            else SetItemCheck(UseItem.NONE);
        }
        else
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.POP, (isOk) =>
            {
                SetItemCount();
            });
        }
    }

    private void OnClickItemShuffle()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        if (Wallet.GetItemCount("item_shuffle") > 0)
        {
            puzzleCtrl.UseItemShuffle();
        }
        else
        {
            Scene.QueuePopup("ItemStorePopup", UseItem.SHUFFLE, (isOk) =>
            {
                SetItemCount();
            });
        }
    }

    private void OnClickPause()
    {
        if (puzzleCtrl.touchBlocker) return;
        BMSoundHelper.Play("button_click", false);

        Scene.QueuePopup("PausePopup", null, (isOk) =>
        {
            if ((bool)isOk)
            {
            }
            else
            {
                currentLevel.record.failCount++;
                currentLevel.SaveContext();

                // Edit 상태..
                if (Director.Instance.isEdit) Scene.ChangeTo("EditScene");
                else Scene.ChangeTo("LevelScene", false);

                DwattEnd(false);
            }
        });
    }
    #endregion

    #region Dwatt & QA Control
    void OnUseItem(UseItem item, bool isUsed)
    {
        if (item == UseItem.DRILL) Wallet.Use("item_drill", 1);
        else if (item == UseItem.COL) Wallet.Use("item_col", 1);
        else if (item == UseItem.ROW) Wallet.Use("item_row", 1);
        else if (item == UseItem.POP) Wallet.Use("item_pop", 1);
        else if (item == UseItem.SHUFFLE) Wallet.Use("item_shuffle", 1);

        SetItemCount();
        SetItemCheck(UseItem.NONE);

		DWATTHelper.logEvent("Use_Item", item.ToString(), string.Format("Level_{0}", currentLevel.stage + 1));
    }

    void DwattStart()
    {
        DWATTHelper.startStageEvent(string.Format("Level_{0}", currentLevel.stage + 1));

        isProgressLevel = true;
    }

    void DwattEnd(bool isSuccess, ScoreInfo scoreInfo = null)
    {
        if (isProgressLevel)
        {
            if (isSuccess)
            {
                DWATTHelper.endStageEvent(true, scoreInfo.star);

                if (scoreInfo != null)
                {
                    DWATTHelper.logEvent("TouchCount", string.Format("Level_{0}", currentLevel.stage + 1), scoreInfo.touchCount);
                    DWATTHelper.logEvent("ClearScore", string.Format("Level_{0}", currentLevel.stage + 1), scoreInfo.score);
                }

                DWATTHelper.logEvent("CurrentCoin", string.Format("Level_{0}", currentLevel.stage + 1), Wallet.GetItemCount("jewelcoin"));
            }
            else
            {
                DWATTHelper.endStageEvent(false , -1);
            }

            isProgressLevel = false;
        }
    }
    #endregion

    #region Edit Control

    void OnEditClear()
    {
        // nothing..
    }

    #endregion
    
    private void OnEscape()
    {
        OnClickPause();
    }

    #region Mobile Any.. Event Handling
    void OnApplicationPause(bool paused)
    {
        if (paused && !Scene.IsPopupOpen()) // Pause!!
        {
            OnClickPause();
        }
    }
    #endregion
}
