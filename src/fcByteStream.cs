/*
 * A growable byte buffer with a read cursor. Write appends bytes at the end, and Read copies from
 * _read_pos onward and advances the cursor unless read_only is set. RemoveRead drops the bytes
 * already read and rewinds the cursor to zero. WriteHead and ReadHead work at absolute positions
 * and never move the cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcByteStream
{
	protected List<byte> _data = new List<byte>();
	/// <summary>
	/// Index of the next unread byte. Everything before it has been consumed but stays in _data
	/// until RemoveRead runs.
	/// </summary>
	protected int _read_pos = 0;

	public fcByteStream()
	{
		Reset();
	}

	public fcByteStream(byte[] bytes)
	{
		Write(bytes, bytes.Length);
	}

	public fcByteStream(byte[] bytes, int length)
	{
		Write(bytes, length);
	}

	public byte[] p_data
	{
		get {return _data.ToArray();}
	}

	public int p_size
	{
		get { return _data.Count; }
	}

	public int p_readable_size
	{
		get { return _data.Count - _read_pos; }
	}

	public void Reset()
	{
		_read_pos = 0;
		_data.Clear();
	}

	/// <summary>
	/// Overwrites bytes already in the buffer, starting at index. Any byte that would land past the
	/// current end is skipped, so this never grows the buffer.
	/// </summary>
	public void WriteHead(int index, byte[] byte_stream, int length)
	{
		for (int ii = 0; ii < length && ii < byte_stream.Length; ++ii)
		{
			if (index + ii < _data.Count)
			{
				_data[index + ii] = byte_stream[ii];
			}
		}
	}

	public void Write(byte[] byte_stream)
	{
		if (byte_stream.Length <= 0)
		{
			return;
		}
		_data.AddRange(byte_stream);
	}

	public void Write(byte[] byte_stream, int length)
	{
		if (length <= 0)
		{
			return;
		}

		if (byte_stream.Length <= 0)
		{
			return;
		}

		for (int ii = 0; ii < length && ii < byte_stream.Length; ++ii)
		{
			_data.Add(byte_stream[ii]);
		}
	}

	public bool Read(byte[] byte_stream, int length, bool read_only=false)
	{
		if (length <= 0)
		{
			return false;
		}

		// Copies at most the unread count. For example, with 10 bytes stored, the cursor at 6 and
		// length 8, read_length becomes 4.
		int data_size = _data.Count - _read_pos;
		if (data_size <= 0)
		{
			return false;
		}

		int read_length = length;
		if (length > data_size)
		{
			read_length = data_size;
		}

		System.Array.Copy(_data.ToArray(), _read_pos, byte_stream, 0, read_length);

		if (read_only == false)
		{
			_read_pos += read_length;
		}

		// Returns true even on a short read; false comes back only for a non-positive length or
		// when nothing is left to read.
		return true;
	}

	public bool ReadHead(int index, byte[] byte_stream, int length)
	{
		if (length <= 0)
		{
			return false;
		}

		int data_size = _data.Count - index;
		if (data_size <= 0)
		{
			return false;
		}

		int read_length = length;
		if (length > data_size)
		{
			read_length = data_size;
		}

		System.Array.Copy(_data.ToArray(), index, byte_stream, 0, read_length);

		return true;
	}

	/// <summary>
	/// After this call, absolute indices given to ReadHead or WriteHead refer to the shifted data.
	/// </summary>
	public void RemoveRead()
	{
		_data.RemoveRange(0, _read_pos);

		_read_pos = 0;
	}

	public byte[] Read(int length, bool read_only=false)
	{
		// On a short read, the tail of this array keeps its zero bytes. Null is returned only when
		// Read reports failure.
		byte[] byte_stream = new byte[length];
		if (Read(byte_stream, length, read_only) == false)
		{
			return null;
		}
		return byte_stream;
	}
}
