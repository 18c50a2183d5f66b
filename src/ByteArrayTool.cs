/*
 * Collects bytes written one at a time into memory and returns them as an array.
 */
using System.IO;
using UnityEngine;

public class ByteArrayTool
{
	private MemoryStream stream = null;
	private BinaryWriter writer = null;
	
	public ByteArrayTool()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public void writeByte(byte value)
	{
		writer.Write(value);
	}


	public byte[] GetAllBytes()
	{
		var decompressed = new byte[stream.Length];
		// Rewinds to read everything; the read leaves the position at the end, so later writes
		// still append.
		stream.Position = 0;
		stream.Read(decompressed, 0, decompressed.Length); 
		return decompressed;
	}
}

internal class BitString
{
	public int len;
	public int val;
}
