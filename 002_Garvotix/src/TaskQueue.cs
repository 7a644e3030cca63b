/*
 * Runs async work one piece at a time: a one-slot SemaphoreSlim is awaited before each generator
 * is called, so no task starts until the previous one finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Garvotix
{
    public class TaskQueue
    {
        private SemaphoreSlim semaphore;
       
        public TaskQueue()
        {
            semaphore = new SemaphoreSlim(1);
        }

        public async Task<T> Enqueue<T>(Func<Task<T>> taskGenerator)
        {
            await semaphore.WaitAsync();
            try
            {
                return await taskGenerator();
            }
            finally
            {
                // Released in finally, so a throwing or faulted task frees the slot and its
                // exception still reaches the awaiting caller.
                semaphore.Release();
            }
        }

        public async Task Enqueue(Func<Task> taskGenerator)
        {
            await semaphore.WaitAsync();
            try
            {
                await taskGenerator();
            }
            finally
            {
                semaphore.Release();
            }
        }
    }
}
