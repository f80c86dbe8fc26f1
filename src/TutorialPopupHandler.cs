/*
 * Runs one tutorial step shown over the puzzle board. It reads the step from a parameter array,
 * places touch masks over board cells, an item or the mission object, and draws a dashed bound
 * around them. It can also add direction arrows and a pulsing finger, and it picks which buttons
 * and localized texts to show. Masks report taps through OnClickTouch and buttons go through
 * OnClickNext; each closes the popup with a result array of a board point and a flag. Masks and
 * arrows are kept in lists that are destroyed and cleared both on enter and on leave, so reopening
 * does not stack them.
 */
using System.Collections.Generic;
using PriveLio;
using Data;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

public class TutorialPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    [SerializeField]
	private tk2dCamera cam;
    
    [SerializeField]
    private GameObject curtain;
    
    public Camera sceneCamera;

    public DashBound bound;

    public TextMeshPro message;

    public TextMeshPro btnText;

	public GameObject maskRoot;

    public GameObject finger;

    public GameObject fingerImg;

    public GameObject bgRoot;

    public GameObject btnRoot;

    public GameObject nextBtn;

    public GameObject skipBtn;

    private TutorialInfo.Tutorial tutorial;

    private int index;

    public GameObject[] itemList;

    public GameObject mission;

    private List<TutorialMaskHandler> tutorialMasks = new List<TutorialMaskHandler>();

    private List<TutorialMaskHandler> itemMasks = new List<TutorialMaskHandler>();

    private List<TutorialArrowHandler> tutorialArrows = new List<TutorialArrowHandler>();

    /// <summary>
    /// Rebuilds both texts from the current step and index. It runs once inside OnEnterPopup and
    /// again on every locale switch while subscribed. A step with num 3, turn 2 and index 1 reads
    /// the key "m_tutorial_3_2_1"; num -1 marks a daily tutorial keyed only by index.
    /// </summary>
    private void OnLocaleChange()
	{
        LocaleManager.SetFont(message);
        if (tutorial.num == -1) {
            message.text = LocaleManager.GetString(string.Format("m_dailytutorial{0}", index));
        } else {
            message.text = LocaleManager.GetString(string.Format("m_tutorial_{0}_{1}_{2}", tutorial.num, tutorial.turn, index));
        }

        LocaleManager.SetFont(btnText);
        // The && chain checks the type before casting obj to BlockInfo[], so other step types
        // never reach the cast. Only sinker step 6 and the first daily page get the "next" label;
        // every other step shows "done".
        if (tutorial.num == 6 && tutorial.tutorialType == TutorialType.BLOCKTYPE && ((BlockInfo[])tutorial.obj)[0].blockType == (int)BlockType.SINKER) {
            btnText.text = string.Format("{0}", LocaleManager.GetString("m_next"));
        } else if (tutorial.num == -1 && index == 0) {
            btnText.text = string.Format("{0}", LocaleManager.GetString("m_next"));
        } else {
            btnText.text = string.Format("{0}", LocaleManager.GetString("m_done"));
        }
	}

	public void DoDataExchange()
	{
	}

	/// <summary>
	/// param must be an object[] of at least four entries: [0] the step, [1] a Vector3 for the mask
	/// root, [2] a Point[] read by BLOCKTYPE and LAYERTYPE steps, and [3] the int page index. The
	/// index is stored before OnLocaleChange runs because the text keys depend on it.
	/// </summary>
	public void OnEnterPopup(object param)
	{
        curtain.SetActive(true);
        object[] parameters = (object[])param;
        tutorial = (TutorialInfo.Tutorial)parameters[0];
        maskRoot.transform.localPosition = (Vector3)parameters[1];
        index = (int)parameters[3];

        LocaleManager.OnLocaleChange += this.OnLocaleChange;
		BMSoundHelper.Play("popup", false);

        // Drops the previous step's outline and leftover masks and arrows before new ones are
        // built.
        bound.RemoveMeshMasks();

        ClearMask();
        ClearArrow();
        OnLocaleChange();

        finger.gameObject.SetActive(false);

        // Vector3.back * -1 is (0, 0, 1), so the background sits one unit forward and
        // tutorial.position units up. The sign of that position puts the buttons on the opposite
        // side: a negative value places them at y 2.4, otherwise at y -2.6.
        bgRoot.transform.localPosition = (Vector3.back * -1f + Vector3.up * tutorial.position);
        if (tutorial.position < 0f) {
            btnRoot.transform.localPosition = Vector3.up * 2.4f;
        } else {
            btnRoot.transform.localPosition = Vector3.down * 2.6f;
        }

        // The first daily page offers both next and skip, BUTTON steps offer only next, and all
        // remaining steps offer only skip.
        if (tutorial.num == -1 && index == 0) {
            nextBtn.SetActive(true);
            skipBtn.SetActive(true);
        } else if (tutorial.touchType == TouchType.BUTTON) {
            nextBtn.SetActive(true);
            skipBtn.SetActive(false);
        } else {
            nextBtn.SetActive(false);
            skipBtn.SetActive(true);
        }

        // 마스크 셋팅
        if (tutorial.tutorialType == TutorialType.BLOCK) {
            Point[] points = (Point[])tutorial.obj;
            SetMask(points);
        } else if (tutorial.tutorialType == TutorialType.ITEM) {
            SetItemMask((int)tutorial.obj);
        } else if (tutorial.tutorialType == TutorialType.BLOCKTYPE) {
            Point[] points = (Point[])parameters[2];
            SetMask(points);
        } else if (tutorial.tutorialType == TutorialType.MISSION) {
            SetGameObjectMask(mission);
        } else if (tutorial.tutorialType == TutorialType.LAYERTYPE) {
            Point[] points = (Point[])parameters[2];
            SetMask(points);
        }

        // 핑거 & 보드칸 셋팅
        Vector3 tutorialPosition = Vector3.zero;
        // This branch must run after the mask setup above, because the finger position reads the
        // first mask created there. An empty point array leaves that list empty and indexing [0]
        // throws; an ITEM step with a negative index has no mask and keeps the finger at zero.
        if (tutorial.tutorialType == TutorialType.BLOCK) {
            tutorialPosition = cam.ScreenCamera.transform.InverseTransformPoint(tutorialMasks[0].transform.position);
            SetBoundBlocks((Point[])tutorial.obj);
		} else if (tutorial.tutorialType == TutorialType.ITEM && itemMasks.Count > 0) {
            tutorialPosition = cam.ScreenCamera.transform.InverseTransformPoint(itemMasks[0].transform.position);
            SetBoundGameObject(itemMasks[0].gameObject);
        } else if (tutorial.tutorialType == TutorialType.BLOCKTYPE) {
            tutorialPosition = cam.ScreenCamera.transform.InverseTransformPoint(tutorialMasks[0].transform.position);
            SetBoundBlocks((Point[])parameters[2]);

            // 블럭인 경우에만 화살표 설정
            BlockInfo blockInfo = ((BlockInfo[])tutorial.obj)[0];
            if (blockInfo.blockType == (int)BlockType.SINKER) {
                DirectionType direction = DirectionType.DOWN;
                // The four _UP sinker details point arrows up; any other sinker detail keeps them
                // pointing down.
                if (blockInfo.detailType == (int)BlockSinker.CROWN_UP || blockInfo.detailType == (int)BlockSinker.KEY_UP || blockInfo.detailType == (int)BlockSinker.PENDANT_UP || blockInfo.detailType == (int)BlockSinker.RING_UP)
                {
                    direction = DirectionType.UP;
                }
                SetArrows((Point[])parameters[2], direction);
            }
        } else if (tutorial.tutorialType == TutorialType.MISSION) {
            // SetGameObjectMask stores its mask in itemMasks, so the MISSION branch reads from
            // that list rather than tutorialMasks.
            tutorialPosition = cam.ScreenCamera.transform.InverseTransformPoint(itemMasks[0].transform.position);
            SetBoundGameObject(itemMasks[0].gameObject);
        } else if (tutorial.tutorialType == TutorialType.LAYERTYPE) {
            tutorialPosition = cam.ScreenCamera.transform.InverseTransformPoint(tutorialMasks[0].transform.position);
            SetBoundBlocks((Point[])parameters[2]);
        }

        // StopFinger also plays the click sound, so a step without a finger plays it on entry.
        if (tutorial.isFinger) {
            StartFinger(tutorialPosition);
        } else {
            StopFinger();
        }
	}

    /// <summary>
    /// Adds one arrow per point, one cell beside it: below and turned 180 degrees for DOWN, above
    /// and unturned for UP. For example, point (2, 5) with DOWN puts an arrow at cell (2, 4).
    /// </summary>
    private void SetArrows(Point[] points, DirectionType directionType)
    {
        for (int i = 0; i < points.Length; i++) {
            TutorialArrowHandler arrow = Widget.Create<TutorialArrowHandler>();
            arrow.transform.parent = this.maskRoot.transform;

            Point p = points[i];
            if (directionType == DirectionType.DOWN) {
                p.y--;
                arrow.transform.eulerAngles = new Vector3(0f, 0f, 180f);
            } else {
                p.y++;
                arrow.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            }

            arrow.transform.localPosition = Coordinate.PuzzleToWorld(p);
            arrow.transform.SetLocalPositionZ(-2f);
            arrow.name = "itemArrow";

            arrow.SetData();

            tutorialArrows.Add(arrow);
        }
    }

    /// <summary>
    /// Anchors the bound at board cell (0, 0) and scales it to one cell, so the points passed to
    /// SetBlockPositions are laid out in puzzle coordinates.
    /// </summary>
    private void SetBoundBlocks(Point[] points)
    {
        bound.transform.localPosition = Coordinate.PuzzleToWorld(new Point(0, 0));
        bound.transform.SetLocalPositionZ(-2f);
        bound.blockScale = new Vector2(Coordinate.sizeX, Coordinate.sizeY);
        bound.SetBlockPositions(points, false);
        bound.AnimateTex();
    }

    /// <summary>
    /// Outlines a scene object in coordinates relative to its own position. Starting from a
    /// zero-size box at the pivot means the pivot is always inside the outline. Expand adds 0.25 on
    /// each side: renderers spanning x 1 to 3 around a pivot at x 2 give a relative box of -1 to 1,
    /// padded to -1.25 to 1.25, so the rect width is 2.5.
    /// </summary>
    private void SetBoundGameObject(GameObject obj)
    {
        bound.transform.localScale = Vector3.one;
        bound.transform.position = obj.transform.position;
        bound.transform.SetLocalPositionZ(-30f);

        Bounds bounds = new Bounds(obj.transform.position, Vector3.zero);
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>()) {
            bounds.Encapsulate(r.bounds);
        }
        foreach (Collider c in obj.GetComponentsInChildren<Collider>()) {
            bounds.Encapsulate(c.bounds);
        }
        bounds.center = bounds.center - obj.transform.position;
        bounds.Expand(new Vector3(0.5f, 0.5f, 0.5f));

        bound.SetRect(new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y));
        bound.AnimateTex();
    }

	/// <summary>
	/// Unsubscribing here stops the closed popup from rewriting its texts on later locale changes.
	/// </summary>
	public void OnLeavePopup()
	{
		LocaleManager.OnLocaleChange -= this.OnLocaleChange;
        StopFinger();

        ClearMask();
        ClearArrow();
    }

	public void OnWillLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

    /// <summary>
    /// Unity's Destroy is deferred, but clearing the lists right away means only masks created
    /// afterwards are tracked.
    /// </summary>
    private void ClearMask()
    {
        for (int i = 0; i < tutorialMasks.Count; i++) {
            Destroy(tutorialMasks[i].gameObject);
        }
        tutorialMasks.Clear();

        for (int i = 0; i < itemMasks.Count; i++) {
            Destroy(itemMasks[i].gameObject);
        }
        itemMasks.Clear();
    }

    private void ClearArrow()
    {
        for (int i = 0; i < tutorialArrows.Count; i++) {
            Destroy(tutorialArrows[i].gameObject);
        }
        tutorialArrows.Clear();
    }

	/// <summary>
	/// Creates one cell-sized mask per point under maskRoot, at depth 2, and hands this handler to
	/// it through SetData.
	/// </summary>
	private void SetMask(Point[] points)
	{
        for (int i = 0; i < points.Length; i++) {
            TutorialMaskHandler mask = Widget.Create<TutorialMaskHandler>();
            mask.transform.parent = this.maskRoot.transform;

            mask.transform.localPosition = Coordinate.PuzzleToWorld(points[i]);
            mask.name = "mask";
            mask.transform.localScale = new Vector3(Coordinate.sizeX, Coordinate.sizeY, 2f);
            mask.SetData(this);

            tutorialMasks.Add(mask);
        }
	}

    /// <summary>
    /// A negative index means there is no item to highlight and no mask is made. A non-negative
    /// index must be within itemList. The mask is parented to this popup rather than maskRoot,
    /// placed from sceneCamera's local space at z 0, and sized to the item's bounds.
    /// </summary>
    private void SetItemMask(int index)
    {
        if (index < 0) {
            return;
        }

        TutorialMaskHandler mask = Widget.Create<TutorialMaskHandler>();
        mask.transform.parent = this.transform;

        Vector3 pos = sceneCamera.transform.InverseTransformPoint(itemList[index].transform.position);
        mask.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        mask.name = "itemMask";

        Bounds bounds = Scene.GetBound(itemList[index].gameObject);
        mask.transform.localScale = new Vector3(bounds.size.x, bounds.size.y, 1f);
        mask.SetData(this);

        itemMasks.Add(mask);
    }
    
    private void SetGameObjectMask(GameObject obj)
    {
        TutorialMaskHandler mask = Widget.Create<TutorialMaskHandler>();
        mask.transform.parent = this.transform;

        Vector3 pos = sceneCamera.transform.InverseTransformPoint(obj.transform.position);
        mask.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        mask.name = "itemMask";
        // Mission masks use a fixed 3 by 2.2 size instead of measured bounds.
        if (tutorial.tutorialType == TutorialType.MISSION) {
            mask.transform.localScale = new Vector3(3f, 2.2f, 1f);
        } else {
            Bounds bounds = Scene.GetBound(obj);
            mask.transform.localScale = new Vector3(bounds.size.x, bounds.size.y, 1f);
        }
        mask.SetData(this);

        itemMasks.Add(mask);
    }

    /// <summary>
    /// Places the finger at the target with z -10 and resets its scale, then starts an endless yoyo
    /// that shrinks the image to 0.8 over 0.5 seconds and back. The Id lets StopFinger kill the
    /// sequence by name.
    /// </summary>
    private void StartFinger(Vector3 tutorialPosition)
    {
        finger.gameObject.SetActive(true);
        finger.transform.localPosition = new Vector3(tutorialPosition.x, tutorialPosition.y, -10f);
        fingerImg.transform.localScale = Vector3.one;

        Sequence animationSequence = new Sequence(new SequenceParms()
            .Loops(-1)
            .Id("StartFingerAnimation")
            .Loops(-1, LoopType.Yoyo));

        animationSequence.Insert(0f, HOTween.To(fingerImg.transform, 0.5f, new TweenParms()
            .Prop("localScale", Vector3.one * 0.8f)
            .Ease(EaseType.Linear)));

        animationSequence.Play();
    }

    private void StopFinger()
    {
        BMSoundHelper.Play("button_click", false);
        finger.gameObject.SetActive(false);
        HOTween.Kill("StartFingerAnimation");
    }

    /// <summary>
    /// Sends the same result as OnEscape: the point (-100, -100) instead of a tapped cell, with the
    /// flag true.
    /// </summary>
    private void Close()
    {
        Scene.ClosePopup("TutorialPopup", new object[] { new Point(-100, -100), true });
    }

    /// <summary>
    /// On steps other than TOUCH, a mask tap acts like the next button. On TOUCH steps the popup
    /// closes with the tapped cell, recovered from the mask's local position, and the flag false.
    /// </summary>
    public void OnClickTouch(TutorialMaskHandler touchMask)
    {
        if (tutorial.touchType != TouchType.TOUCH) {
            OnClickNext();
        } else if (tutorial.touchType == TouchType.TOUCH) {
            Scene.ClosePopup("TutorialPopup", new object[] { Coordinate.WorldToPuzzle(touchMask.transform.localPosition), false });
        }
    }

    /// <summary>
    /// Closes with the point (-100, -100) and flag false, while Close and OnEscape send true.
    /// </summary>
    public void OnClickNext()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("TutorialPopup", new object[] { new Point(-100, -100), false });
    }

    private void OnEscape()
    {
        Scene.ClosePopup("TutorialPopup", new object[] { new Point(-100, -100), true });
    }
}
