/*
 * Describes the shape that await uses. An awaitable exposes GetAwaiter, and the awaiter reports
 * IsCompleted, accepts a continuation through INotifyCompletion.OnCompleted, and returns nothing
 * or a TResult from GetResult. The out variance lets an awaitable of a derived awaiter stand in
 * for one of its base type.
 */
using System;
using System.Runtime.CompilerServices;

namespace CommonLib.Interface
{
    /// <summary>
    /// await 接口
    /// </summary>
    /// <typeparam name="TAwaiter"></typeparam>
    public interface IAwaitable<out TAwaiter> where TAwaiter : IAwaiter
    {
        TAwaiter GetAwaiter();
    }

    public interface IAwaitable<out TAwaiter, out TResult> where TAwaiter : IAwaiter<TResult>
    {
        TAwaiter GetAwaiter();
    }


    /// <summary>
    /// 等待对象的接口
    /// </summary>
    public interface IAwaiter : INotifyCompletion
    {
        bool IsCompleted { get; }
        void GetResult();
    }

    public interface IAwaiter<out TResult> : INotifyCompletion
    {
        bool IsCompleted { get; }
        TResult GetResult();
    }
}
