/*
 * Generic queue contract that offers only an Enqueue operation.
 */
namespace MIVEFEN.Networking
{
    public interface IBlockingQueue<T>
    {
        void Enqueue(T item);
    }
}
