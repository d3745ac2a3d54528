using System;
using System.Threading.Tasks;

namespace BuildingBlocks.Services.StartUp
{
    /// <summary>
    /// Work done when the program starts.
    /// </summary>
    public interface IStartUpService
    {
        /// <summary>
        /// Whether this is the program's first start (its database did not exist yet).
        /// </summary>
        bool IsFirstStart { get; }

        /// <summary>
        /// Runs the start-up steps in order; on the first start, <paramref name="chooseCountryAndLanguage"/>
        /// (the country and language choice) runs first.
        /// </summary>
        Task StartAsync(Func<Task> chooseCountryAndLanguage = null);
    }
}
