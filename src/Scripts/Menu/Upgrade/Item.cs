/*
 * Plain data pairing an item id with a quantity.
 */
namespace Game
{
    public class Item
    {
        public string id;
        public int quantity;
    }
}
