/*
 * Names actions on a remote service; each member's Description attribute holds the path text tied
 * to that action, or an empty string where none is set.
 */
using System;
using System.ComponentModel;

namespace Telbebex.IntegrationService.Enums.Sendera
{
    /// <summary>
    /// Sendera actions enum.
    /// </summary>
    [Flags]
    public enum ESenderaActions
    {
        [Description("")]
        Unknown = 0,

        [Description("/api/users/")]
        Authorization = 1 << 0,

        [Description("")]
        GetDocumentsList = 1 << 1,

        [Description("/transfer/api/documents/DTObyProgramIdFilter")]
        GetSingleDocument = 3,

        [Description("")]
        SendSingleDocument = 4

    }
}
