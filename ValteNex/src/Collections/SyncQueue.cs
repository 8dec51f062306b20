using System;
using System.Collections;

namespace ValteNex.Collections {
    /// <summary>
    /// Wraps a synchronized Queue, so single Enqueue and Dequeue calls are thread-safe.
    /// </summary>
    public class SyncQueue {

        #region private property

        private Queue syncdQueue = Queue.Synchronized(new Queue());

        #endregion

        #region public property

        /// <summary>
        /// An object that can be used to synchronize access to the Queue.
        /// </summary>
        public object SyncRoot {
            // A check followed by an act, such as testing Count and then calling Dequeue, must
            // lock this object.
            get { return this.syncdQueue.SyncRoot; }
        }

        /// <summary>
        /// Gets the number of elements in the queue.
        /// </summary>
        public int Count {
            get { return this.syncdQueue.Count; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Adds an object to the end of the Queue.
        /// </summary>
        /// <param name="value">The Object to add to the Queue. The value can be null.</param>
        public void Enqueue(object value) {
            syncdQueue.Enqueue(value);
        }

        /// <summary>
        /// Removes and returns the object at the beginning of the Queue.
        /// </summary>
        /// <returns>The Object at the beginning of the Queue.</returns>
        public object Dequeue() {
            // Throws InvalidOperationException when the queue is empty.
            return syncdQueue.Dequeue();
        }

        #endregion

    }
}
