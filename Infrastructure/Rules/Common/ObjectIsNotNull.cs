/*
 * Returns -1 when the object supplied at construction is null, without raising any error event.
 * The incoming request itself is never inspected, only passed to base.Invoke.
 */
using BuildingBlocks.Commands;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Rules.Common
{
    public class ObjectIsNotNull : AbstractStage
    {
        private readonly object nomanclature;

        public ObjectIsNotNull(object nomanclature)
        {
            this.nomanclature = nomanclature;
        }

        public override async Task<object> Invoke(object request)
        {
            if (nomanclature == null)
                return await Task.FromResult(-1);

            return await base.Invoke(request);
        }
    }
}
