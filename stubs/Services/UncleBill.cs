// Stand-in for the maker's billing wrapper PriveLio.Store.UncleBill: nothing is bought.
namespace PriveLio.Store
{
    public static class UncleBill
    {
        public static bool IsRich { get; set; }
    }
}
