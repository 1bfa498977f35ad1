// Replacement for the Basic4ppc BinaryFile library: byte reads and writes on a stream.
using System.IO;

namespace BinaryFile
{
	public class BinaryFile
	{
		Stream stream;

		// unicode chooses the text encoding of string reads and writes, which Chosa does not use.
		public BinaryFile(Stream stream, bool unicode) { this.stream = stream; }

		// Reads up to count bytes into buffer; returns how many were read, 0 at the end.
		public int ReadBytes(byte[] buffer, int count) { return stream.Read(buffer, 0, count); }

		public void WriteBytes(byte[] buffer, int offset, int count) { stream.Write(buffer, offset, count); }
	}
}
