/*
 * Runs an action on a new thread and lets a coroutine yield on this object until the action
 * finishes. A thrown exception is logged and still ends the wait, so the coroutine does not hang
 * on a failed task.
 */
using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// 在线程中执行任务，协程等待任务完成
/// </summary>
public class WaitForThreadedTask : CustomYieldInstruction
{
    private bool isRunning;

    public WaitForThreadedTask(Action task, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal)
    {
        isRunning = true;
        Thread thread = new Thread(() =>
        {
            try
            {
                task();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            isRunning = false;
        });
        thread.Priority = priority;
        thread.Start();
    }

    public override bool keepWaiting
    {
        get { return isRunning; }
    }
}
