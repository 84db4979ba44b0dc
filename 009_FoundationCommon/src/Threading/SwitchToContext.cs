using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Foundation.Common.Threading
{
    /// <summary>
    /// 上下文后的切换awaiter。<br />
    /// 在一个异步await语句中完全由新的上下文下调用语句。<br />
    /// 当awaiting是发布信息到上下文，已在该上下文中时将被直接调用。
    /// </summary>
    public readonly struct SwitchToContext : INotifyCompletion
    {
        /// <summary>
        /// One cached delegate serves every Post, so switching allocates no callback; the
        /// continuation travels as the state object and is cast back to Action here.
        /// </summary>
        private static readonly SendOrPostCallback s_postCallback = state => ((Action)state)();

        private readonly SynchronizationContext _context;

        /// <summary>
        /// 创建切换到指定上下文的awaiter。
        /// </summary>
        /// <param name="context">The context to switch to.</param>
        internal SwitchToContext(SynchronizationContext context)
        {
            _context = context;
        }

        /// <summary>
        /// 状态是什么上下文中。
        /// </summary>
        public bool IsCompleted { get { return this._context == SynchronizationContext.Current; } }

        /// <summary>
        /// 当操作完成后调用来结束。
        /// </summary>
        /// <param name="continuation">The actions to run.</param>
        public void OnCompleted(Action continuation)
        {
            // Runs only when IsCompleted was false. Post queues rather than runs inline, so the
            // remaining method body always resumes later on _context, never on the awaiting
            // thread.
            this._context.Post(s_postCallback, continuation);
        }

        /// <summary>
        /// 获得Awaiter对象。
        /// </summary>
        /// <returns>The awaiter.</returns>
        public SwitchToContext GetAwaiter()
        {
            // The struct is both awaitable and awaiter, so awaiting it directly works.
            return this;
        }

        /// <summary>
        /// 结果，无。
        /// </summary>
        public void GetResult()
        {
        }
    }
}
