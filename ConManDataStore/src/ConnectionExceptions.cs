using System;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// An IConnection read or write that did not complete within its wait.
	/// </summary>
	public class ReadWriteTimedOutException : Exception
	{
		public ReadWriteTimedOutException(string msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// An IConnection whose transport failed; the transport's own error is the inner exception.
	/// </summary>
	public class ConnectionInterruptedException : Exception
	{
		public ConnectionInterruptedException(string msg, Exception inner) : base(msg, inner)
		{
		}
	}

	/// <summary>
	/// An IConnection that moved fewer bytes than were asked for.
	/// </summary>
	public class DataTruncatedException : Exception
	{
		public DataTruncatedException(string msg) : base(msg)
		{
		}
	}
}
