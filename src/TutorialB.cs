// Tutorial steps for data variant B: the same steps as variant A.
public class TutorialB
{
    public static TutorialInfo.Tutorial[] tutorials = TutorialA.tutorials;
}
