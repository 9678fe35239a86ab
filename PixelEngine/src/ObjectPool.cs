namespace PixelEngine
{
    /// <summary>
    /// The basic object pool, that can store any initializable object
    /// </summary>
    /// <typeparam name="T"></typeparam>
	public class ObjectPool<T> where T : class, IInitializable, new ()
	{
        ThreadSafeList<T> pool = new ThreadSafeList<T>();

        public ObjectPool()
        {
        }

        /// <summary>
        /// Filling the pool at the start moves the allocation cost to load time instead of
        /// gameplay.
        /// </summary>
        public ObjectPool(int size)
        {
            for (int i = 0; i < size; ++i)
            {
                pool.AddLast(new T());
            }
        }

        public T ObtainObject()
        {
            T obj = null;

            // The check, read and removal run as one step, so two threads never take the same
            // item.
            lock (pool)
            {
                if (pool.CurrentCount > 0)
                {
                    obj = pool.First.Value;
                    pool.Remove(obj);
                }
                else
                {
                    obj = new T();
                }
            }

            // Initialize runs on both reused and new objects, so every object handed out starts
            // from a reset state.
            obj.Initialize();

            return obj;
        }

        /// <summary>
        /// Objects are not checked for duplicates, so releasing one twice lets it be handed out
        /// twice.
        /// </summary>
        public void ReleaseObject(T obj)
        {
            pool.AddLast(obj);
        }
	}

    /// <summary>
    /// A derived implementation of ObjectPool meant for storing
    /// any sort of PixObject
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PixObjectPool<T> : ObjectPool<T>, IPixObjectPool
        where T : PixObject, new()
    {
        public PixObjectPool(int size)
            : base(size)
        {
        }

        public PixObject ObtainPixObject()
        {
            return this.ObtainObject();
        }

        public void ReleasePixObject(PixObject obj)
        {
            // A PixObject of another type becomes null through the as cast, and that null is
            // stored in the pool.
            this.ReleaseObject(obj as T);
        }
    }
}
