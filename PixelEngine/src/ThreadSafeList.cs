/*
 * A doubly linked list whose AddLast, AddFirst, Remove and Clear run under one private lock. Its
 * struct enumerator lets foreach run without allocating an enumerator object. Enumeration walks
 * Next links from First without taking the lock. Values are reference types and are matched by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PixelEngine
{
    public struct ThreadSafeListEnumerator<T> : IEnumerator<T>, IDisposable where T : class
    {
        private ThreadSafeList<T> list;
        private ThreadSafeListNode<T> current;
        private bool started;

        public ThreadSafeListEnumerator(ThreadSafeList<T> list)
        {
            this.list = list;
            this.current = null;
            this.started = false;
        }

        /// <summary>
        /// Valid only after MoveNext has returned true.
        /// </summary>
        public T Current
        {
            get { return current.Value; }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// The first call moves to First, and later calls follow Next. Once the end is reached,
        /// current stays null and every further call returns false until Reset.
        /// </summary>
        public bool MoveNext()
        {
            if (!this.started)
            {
                current = list.First;
                this.started = true;
            }
            else
            {
                if (current == null)
                    return false;

                current = current.Next;
            }
            return (current != null);
        }

        public void Reset()
        {
            current = null;
            started = false;
        }
    }

    public class ThreadSafeListNode<T>
    {
        public ThreadSafeListNode<T> Previous = null;
        public ThreadSafeListNode<T> Next = null;
        
        public T Value;
    }

    public class ThreadSafeList<T> where T : class
    {
        public ThreadSafeListNode<T> First
        {
            get { return first; }
        }

        private int currentCount = 0;
        public int CurrentCount
        {
            get { return currentCount; }
        }

        private ThreadSafeListNode<T> first = null;
        private ThreadSafeListNode<T> last = null;

        /// <summary>
        /// Held while first, last, currentCount and node links change.
        /// </summary>
        private object lockObject = new object();

        public void AddLast(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = new ThreadSafeListNode<T>();
                node.Value = value;
                node.Next = null;
                if (last != null)
                {
                    last.Next = node;
                    node.Previous = last;
                    last = node;
                }
                else
                {
                    // An empty list gets the new node as both first and last.
                    first = last = node;
                    node.Previous = null;
                }

                currentCount++;
            }
        }

        public void AddFirst(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = new ThreadSafeListNode<T>();
                node.Value = value;
                node.Next = null;
                if (first != null)
                {
                    node.Next = first;
                    first.Previous = node;
                    first = node;
                }
                else
                {
                    first = last = node;
                    node.Previous = null;
                }

                currentCount++;
            }
        }

        /// <summary>
        /// Removes only the first node holding the same reference; a value not in the list leaves
        /// it unchanged. Neighbors are relinked around the node, and first or last moves when the
        /// node sits at an end.
        /// </summary>
        public void Remove(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = FindByValue(value);
                if (node == null)
                    return;

                if (node == first)
                {
                    first = node.Next;
                }
                else
                {
                    node.Previous.Next = node.Next;
                }
                if (node == last)
                {
                    last = node.Previous;
                }
                else
                {
                    node.Next.Previous = node.Previous;
                }

                currentCount--;
            }
        }

        public void Clear()
        {
            lock (lockObject)
            {
                first = last = null;
                currentCount = 0;
            }
        }

        private ThreadSafeListNode<T> FindByValue(T value)
        {
            ThreadSafeListNode<T> node = first;
            while (node != null)
            {
                // With T constrained to class, == compares references rather than calling Equals.
                if (node.Value == value)
                    return node;

                node = node.Next;
            }
            return null;
        }

        /// <summary>
        /// foreach uses this method through the pattern, since the class does not implement
        /// IEnumerable.
        /// </summary>
        public ThreadSafeListEnumerator<T> GetEnumerator()
        {
            return new ThreadSafeListEnumerator<T>(this);
        }
    }
}
