/*
 * Limits how many tasks are in flight at once. Callers Add tasks until IsFull is true, and
 * AwaitOne then takes out whichever task finishes first and returns its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Drive2.Client
{
    internal class TasksQueue<T>
    {
        private readonly List<Task<T>> tasks;
        private readonly int queueSize;

        public TasksQueue(int queueSize)
        {
            tasks = new List<Task<T>>(queueSize);
            this.queueSize = queueSize;
        }

        public bool IsFull => queueSize == tasks.Count;

        public bool ContainsTask(Func<Task, bool> predicate)
        {
            return tasks.Any(predicate);
        }

        public bool ContainsAny()
        {
            return tasks.Any();
        }

        /// <summary>
        /// Task.WhenAny does not fault itself, so the second await is what returns the finished
        /// task's result or rethrows its exception. The task is removed before that, so a failed
        /// task does not stay in the list. With an empty list, WhenAny throws ArgumentException.
        /// </summary>
        public async Task<T> AwaitOne()
        {
            var result = await Task.WhenAny(tasks).ConfigureAwait(false);
            tasks.Remove(result);
            return await result.ConfigureAwait(false);
        }

        public void Add(Task<T> task)
        {
            // Adding beyond the capacity throws instead of growing the list. A queue of size 0 is
            // full from the start.
            if(IsFull) 
                throw new Exception("Queue is full");
            tasks.Add(task);
        }
    }
}
