namespace Game
{
    // Something the player holds in the inventory (a sub-part, a blueprint), by its inventory id, and how many.
    public class Item
    {
        public string id;
        public int quantity;
    }
}
