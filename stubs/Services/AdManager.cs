// Stand-in for the maker's ad wrapper AdManager: no banner is shown.
public static class AdManager
{
    public static int GetBannerHeightInPixel()
    {
        return 0;
    }
}
