/*
 * Delegate type for callbacks that write their data through a BinaryWriter.
 */
using System.IO;

namespace Utils
{
	public delegate void MemoryWriter(BinaryWriter memoryStream);
}
