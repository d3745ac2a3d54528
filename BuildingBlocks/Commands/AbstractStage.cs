using System.Threading.Tasks;

namespace BuildingBlocks.Commands
{
    /// <summary>
    /// Base of every rule and command. A stage either returns its own result, which stops the
    /// chain, or returns <c>await base.Invoke(request)</c> to pass the request on.
    /// </summary>
    public abstract class AbstractStage : IStage
    {
        private IStage? next;

        /// <summary>
        /// Replaces any earlier successor, so the same stages can be chained again for every run.
        /// </summary>
        /// <returns>The stage given, to chain the next one on it.</returns>
        public IStage SetNext(IStage next)
        {
            this.next = next;
            return next;
        }

        /// <summary>
        /// Passes the request to the next stage; at the end of the chain the result is null.
        /// </summary>
        public virtual async Task<object?> Invoke(object? request)
        {
            if (next == null)
            {
                return null;
            }
            return await next.Invoke(request);
        }
    }
}
