// Stands in for the HTTP-method enum of the device-common library.
namespace Common.Enums
{
    /// <summary>
    /// HTTP methods a communicator sends.
    /// </summary>
    public enum RequestMethodEnum
    {
        POST,
        GET
    }
}
