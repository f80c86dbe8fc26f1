namespace PriveLio
{
    // One kind of item the player holds and how many.
    public class InventoryItem
    {
        public string id;
        public int count;
    }
}
