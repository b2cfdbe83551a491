// Stands in for Belikov.GenuineChannels.OperationException: a failed channel operation (the server cannot be reached).
using System;

namespace Belikov.GenuineChannels
{
	[Serializable]
	public class OperationException : Exception
	{
		public OperationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
