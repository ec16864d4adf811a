/*
 * Stores boxed objects first-in first-out behind IPool, with a capacity counter exposed as
 * MaxSize. The queue itself grows freely and capacity only tracks it, rising by one when a push
 * arrives with count equal to capacity (a 21st item at capacity 20 makes it 21). Get dequeues, and
 * on an empty queue it first calls GrowPool, which must push at least one object before the
 * dequeue.
 */
using System;
using System.Collections.Generic;

namespace ELLATRA.Utils
{
    public class PoolQueue : IPool
    {
        Queue<object> myObjects;

        protected int capacity;
        protected int count;

        public int MaxSize => capacity;


        public Action GrowPool { get; set; }

        public PoolQueue(int _capacity, Action _DoWhenResize)
        {
            capacity = _capacity;
            myObjects = new Queue<object>(_capacity);
            GrowPool = _DoWhenResize;
            count = 0;
        }

        public void Push<T>(ref T obj)
        {
            if (count >= capacity)
            {
                capacity = count - capacity == 0 ? capacity + 1 : capacity + (capacity - count);
            }

            myObjects.Enqueue(obj);
            count = count + 1;
        }

        public void Get<T>(out T obj)
        {
            obj = default(T); //serve perché ref dovrà essere assegnato


            if (myObjects.Count > 0)
            {
                // The cast to T throws if the item was pushed as another type.
                obj = (T)myObjects.Dequeue();
            }
            else
            {
                GrowPool(); //in modo personalizzato

                obj = (T)myObjects.Dequeue();
            }

            count = count - 1 > 0 ? count - 1 : 0;
        }

        public bool Find<T>(T obj)
        {
            return myObjects.Contains(obj);
        }
    }
}
