/*
 * Copies one stream into another in 32 KB chunks until Read returns zero, then flushes the output
 * without closing either stream.
 */
using System.IO;

namespace Norvavo.Superbill.Windows.Tasks
{
	public static class StreamHelper
	{
		private const int BUFFER_SIZE = 32768;
		public static void CopyStream(Stream input, Stream output)
		{
			byte[]  buffer = new byte[BUFFER_SIZE];
			int readSize;
			while ((readSize = input.Read(buffer, 0, BUFFER_SIZE)) > 0)
			{  
				output.Write(buffer, 0, readSize);
			}

			output.Flush();
		}
	}
}
