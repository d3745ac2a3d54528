using System;
using System.Threading.Tasks;
using BuildingBlocks.Commands;

namespace Infrastructure.Commands.Common
{
    /// <summary>
    /// Last step of a view's chain: runs the view's own work (e.g. the export and the save dialog)
    /// once every earlier rule has passed, then hands the request on.
    /// </summary>
    public class PrepareView : AbstractStage
    {
        #region Private fields...
        private readonly Func<object, Task> prepareAction;
        #endregion // Private fields.

        #region Construction...
        public PrepareView(Func<object, Task> prepareAction)
        {
            this.prepareAction = prepareAction;
        }
        #endregion // Construction.

        #region Ovverride methods...
        public override async Task<object> Invoke(object request)
        {
            if (prepareAction is not null)
                await prepareAction(request);

            return await base.Invoke(request);
        }
        #endregion // Ovverride methods.
    }
}
