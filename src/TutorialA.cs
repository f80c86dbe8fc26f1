// Tutorial steps of the levels (num = level number, turn = moves made); the popup shows the text
// of key m_tutorial_<num>_<turn>_<step>.
public class TutorialA
{
    /// <summary>
    /// Seven steps for levels 1, 2, 3, 6 and 8, two each for levels 1 and 6, all at turn 0.
    /// TutorialB and TutorialC hold this same array object, so editing an element here changes
    /// every variant. Assigning a new array to this field after they are initialised leaves them on
    /// the old one.
    /// </summary>
    public static TutorialInfo.Tutorial[] tutorials = {
        new TutorialInfo.Tutorial(1, 0, "Collect the jewels shown in the goal before you run out of moves.", false, TouchType.BUTTON, TutorialType.MISSION, 3.0f, null),
        new TutorialInfo.Tutorial(1, 0, "Tap two or more touching jewels of one colour to pop them.", true, TouchType.TOUCH, TutorialType.BLOCK, -5.0f, new Point[] { new Point(3, 0), new Point(4, 0) }),
        new TutorialInfo.Tutorial(2, 0, "Ice breaks when you pop jewels next to it.", false, TouchType.BUTTON, TutorialType.BLOCKTYPE, -5.0f, new Data.BlockInfo[] { new Data.BlockInfo { blockType = (int)BaseBlockType.BLOCKER, detailType = (int)BlockBlocker.ICE } }),
        new TutorialInfo.Tutorial(3, 0, "Pop the jewels inside the bubbles to burst them.", false, TouchType.BUTTON, TutorialType.LAYERTYPE, -5.0f, new Data.LayerInfo[] { new Data.LayerInfo { layerType = (int)BaseLayerType.BUBBLE } }),
        new TutorialInfo.Tutorial(6, 0, "Bring the treasure down to the bottom of the board.", false, TouchType.BUTTON, TutorialType.BLOCKTYPE, -5.0f, new Data.BlockInfo[] { new Data.BlockInfo { blockType = (int)BaseBlockType.SINKER, detailType = (int)BlockSinker.CROWN_DOWN } }),
        new TutorialInfo.Tutorial(6, 0, "Clear the jewels below it to let it fall.", false, TouchType.BUTTON, TutorialType.MISSION, 3.0f, null),
        new TutorialInfo.Tutorial(8, 0, "The drill breaks any one block you tap.", false, TouchType.BUTTON, TutorialType.ITEM, -5.0f, 0),
    };
}
