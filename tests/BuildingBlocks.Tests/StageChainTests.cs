using System.Collections.Generic;
using System.Threading.Tasks;
using BuildingBlocks.Commands;
using Xunit;

namespace BuildingBlocks.Tests
{
    /// <summary>
    /// The chain of responsibility the rules and commands run on: order, stop, pass-on, re-chaining.
    /// </summary>
    public class StageChainTests
    {
        /// <summary>
        /// Writes its name and the request it got to the log; stops the chain with -1 when the request equals its stop
        /// word, otherwise passes the request on with its name appended.
        /// </summary>
        private sealed class LoggingStage : AbstractStage
        {
            private readonly string name;
            private readonly List<string> log;
            private readonly string? stopWord;

            public LoggingStage(string name, List<string> log, string? stopWord = null)
            {
                this.name = name;
                this.log = log;
                this.stopWord = stopWord;
            }

            public override async Task<object?> Invoke(object? request)
            {
                log.Add($"{name}:{request}");
                if (stopWord != null && Equals(request, stopWord))
                {
                    return -1;
                }
                return await base.Invoke($"{request}>{name}");
            }
        }

        private readonly List<string> log = new();

        [Fact]
        public async Task ChainRunsInSetNextOrderPassingTheRequestOnAndEndsWithNull()
        {
            LoggingStage a = new("a", log), b = new("b", log), c = new("c", log);
            IStage last = a.SetNext(b).SetNext(c);

            object? result = await a.Invoke("r");

            Assert.Same(c, last);
            Assert.Equal(new[] { "a:r", "b:r>a", "c:r>a>b" }, log);
            Assert.Null(result);
        }

        [Fact]
        public async Task StageResultStopsTheChainAndIsReturnedToTheCaller()
        {
            LoggingStage a = new("a", log), b = new("b", log, stopWord: "r>a"), c = new("c", log);
            a.SetNext(b).SetNext(c);

            object? result = await a.Invoke("r");

            Assert.Equal(-1, result);
            Assert.Equal(new[] { "a:r", "b:r>a" }, log);
        }

        [Fact]
        public async Task ReChainingTheSameStagesReplacesTheirSuccessors()
        {
            LoggingStage a = new("a", log), b = new("b", log), c = new("c", log);
            a.SetNext(b).SetNext(c);
            await a.Invoke("r");

            // Each run chains the same stage objects again, as the view models do.
            log.Clear();
            a.SetNext(b).SetNext(c);
            await a.Invoke("r");
            Assert.Equal(new[] { "a:r", "b:r>a", "c:r>a>b" }, log);

            log.Clear();
            a.SetNext(c);
            await a.Invoke("r");
            Assert.Equal(new[] { "a:r", "c:r>a" }, log);
        }
    }
}
