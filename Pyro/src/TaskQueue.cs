/*
 * Runs enqueued functions one after another by chaining each onto the last enqueued task while
 * that task is still reachable, otherwise starting it on the thread pool; also declares a
 * baud-rate enum whose alias names share two values.
 */
using System;
using System.Threading.Tasks;

namespace Pyro
{
    public enum BaudRate
    {
        _115200 = 115200,
        _921600 = 921600,
        Baud115200 = _115200,
        Baud921600 = _921600,
        BAUD_115200 = _115200
    }

    internal class TaskQueue
    {
        private readonly object locker = new object();
        private WeakReference<Task> lastTaskRef;

        public Task<TResult> Enqueue<TResult>(Func<TResult> function)
        {
            lock (locker)
            {
                Task<TResult> newTask;
                if (lastTaskRef != null && lastTaskRef.TryGetTarget(out Task lastTask))
                {
                    // The continuation runs whether the previous task succeeded or faulted, and
                    // ExecuteSynchronously runs it on the completing thread.
                    newTask = lastTask.ContinueWith(_ => function(), TaskContinuationOptions.ExecuteSynchronously);
                }
                else
                {
                    newTask = Task.Run(function);
                }
                lastTaskRef = new WeakReference<Task>(newTask);

                return newTask;
            }
        }
    }
}
