using System;
using AxisInfrastructure.Enums;

namespace AxisInfrastructure.Services.GlobalEvents.EventsArgs
{
    /// <summary>
    /// Raised when a settings parameter was changed (or a section is asked to be shown).
    /// </summary>
    public class SettingsParameterChangedEventArgs : EventArgs
    {
        public SettingsParameterChangedEventArgs(ESettingsParameters parameter)
        {
            Parameter = parameter;
        }

        /// <summary>Gets the changed parameter.</summary>
        public ESettingsParameters Parameter { get; }
    }
}
