namespace MIVEFEN.Networking
{
    /// <summary>
    /// A queue that other threads (an ad SDK's callbacks) put work into, for the main thread to take out and run.
    /// </summary>
    public interface IBlockingQueue<T>
    {
        void Enqueue(T item);
    }
}
