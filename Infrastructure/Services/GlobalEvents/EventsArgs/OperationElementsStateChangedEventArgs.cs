using System;
using Infrastructure.Enums.AxisUno;

namespace Infrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Sent when the state of the operation screen changes, so the views can move focus or scroll.
    /// </summary>
    public class OperationElementsStateChangedEventArgs : EventArgs
    {
        public OperationElementsStateChangedEventArgs(EOperationElementStates elementState)
        {
            ElementState = elementState;
        }

        /// <summary>The new state.</summary>
        public EOperationElementStates ElementState { get; }
    }
}
