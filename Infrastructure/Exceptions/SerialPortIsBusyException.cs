using System;
namespace Infrastructure.Exceptions
{
	/// <summary>
	/// Exception to be thrown if the requested serial prot is busy
	/// </summary>
	public class SerialPortIsBusyException : Exception
	{
		/// <summary>
		/// Exception to be thrown if the requested serial prot is busy
		/// </summary>
		public SerialPortIsBusyException(string portName)
			: base($"Serial port \"{portName}\" is installed for multiple devices!")
		{
		}
	}
}
