namespace Telbebex.DeviceService.Helpers.Communicators
{
  /// <summary>
  /// State object for connecting.
  /// </summary>
  internal class ConnectionState<T>
  {
    /// <summary>
    /// Client socket.
    /// </summary>
    internal T Client { get; set; }
    /// <summary>
    /// Connection flag.
    /// </summary>
    internal bool Success { get; set; }
  }
}
