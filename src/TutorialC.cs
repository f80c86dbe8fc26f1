// Tutorial steps for data variant C: the same steps as variant A.
public class TutorialC
{
    public static TutorialInfo.Tutorial[] tutorials = TutorialA.tutorials;
}
