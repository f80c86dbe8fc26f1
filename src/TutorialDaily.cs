/// <summary>
/// Holds the tutorial entries used when the stage number is -2. Both entries have num -1 and turn
/// 0, so GetTutorials(-2, 0) returns them together, each with a jam layer as its object.
/// </summary>
public class TutorialDaily{
    public static TutorialInfo.Tutorial[] tutorials = {
        new TutorialInfo.Tutorial(-1, 0, "Mevil is trying to steal the jewels!\nClear all Mevil's bubble and save the jewels!", false, TouchType.BUTTON, TutorialType.LAYERTYPE ,-5.0f, new Data.LayerInfo[]{new Data.LayerInfo((int)MatchMania.LAYER_TYPE.JAM)}),
        new TutorialInfo.Tutorial(-1, 0, "If all jewels captured in Mevil's bubble,\nMevil takes all jewels.", false, TouchType.BUTTON, TutorialType.LAYERTYPE ,-5.0f, new Data.LayerInfo[]{new Data.LayerInfo((int)MatchMania.LAYER_TYPE.JAM)}),
    };
}
