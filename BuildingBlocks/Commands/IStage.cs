using System.Threading.Tasks;

namespace BuildingBlocks.Commands
{
    /// <summary>
    /// One link of an asynchronous chain of responsibility: rules and commands are chained with
    /// <see cref="SetNext"/> and run with <see cref="Invoke"/>.
    /// </summary>
    public interface IStage
    {
        /// <summary>
        /// Sets the stage that runs after this one and returns that stage, so that
        /// <c>a.SetNext(b).SetNext(c)</c> runs a, b, c in that order.
        /// </summary>
        IStage SetNext(IStage next);

        /// <summary>
        /// Runs the stage for a request; the result of the stage that stopped the chain, or null
        /// when the request ran past the last stage.
        /// </summary>
        Task<object?> Invoke(object? request);
    }
}
