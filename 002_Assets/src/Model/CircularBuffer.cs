/*
 * Keeps bytes in a linear array that only grows: writes append at _WriteHead, reads advance
 * _ReadHead, and space is reclaimed only when Flush resets both heads and the array. The unread
 * region is always from _ReadHead up to _WriteHead.
 */
using System;

public class CircularBuffer
{

    private byte[]  _buffer;
    private long    _bufferSize;

    public CircularBuffer()
    {
        Flush();
    }

    public long _WriteHead
    {
        get; private set;
    }

    public long _ReadHead
    {
       get; private set;
    }

    /// <summary>
    /// Builds a new array of the same element type and copies the first min(old, new) elements, so
    /// shrinking truncates: 5 elements resized to 3 keep the first 3.
    /// </summary>
    public static Array ResizeArray(Array oldArray, long newSize)
    {
        long oldSize;
        long preserveLength;

        Type elementType;

        Array newArray;

        oldSize = oldArray.Length;

        elementType = oldArray.GetType().GetElementType();

        newArray = Array.CreateInstance(elementType, newSize);
        preserveLength = System.Math.Min(oldSize, newSize);

        if (preserveLength > 0)
        {
            Array.Copy(oldArray, newArray, preserveLength);
        }

        return newArray;
    }


    public void PreAllocate(long nLength)
    {
        _WriteHead = 0;
        _ReadHead = 0;
        // Capacity ends up one less than requested, e.g. 1024 gives 1023 bytes.
        _bufferSize = nLength - 1;
        _buffer = new byte[_bufferSize];
    }

    /// <summary>
    /// Grows capacity by nLength rather than to a target size, and each growth copies the whole
    /// existing array.
    /// </summary>
    public void Allocate(long nLength)
    {
        _bufferSize += nLength;

        // attention performance. have to append many headers.
        _buffer = (byte[])ResizeArray(_buffer, _bufferSize);
    }

    public void Flush()
    {
        _WriteHead  = 0;
        _ReadHead   = 0;
        _bufferSize = 0;
        _buffer     = new byte[0];
    }

    /// <summary>
    /// A length larger than the source array is ignored silently. Example: capacity 10 and write
    /// head 8, writing 5 bytes grows capacity to 15 and puts the bytes at 8 to 12.
    /// </summary>
    public void WriteBytes(byte[] nBytes, Int32 nLength)
    {
        if (nLength > nBytes.GetLongLength(0))
        {
            return;
        }

        if (_WriteHead + nLength > _bufferSize)
        {
            Allocate(nLength);
        }

        Array.Copy(nBytes, 0, _buffer, _WriteHead, nLength);

        _WriteHead += nLength;
    }

    /// <summary>
    /// True when at least nLength unread bytes exist; zero is accepted, negative lengths are not.
    /// </summary>
    public bool PeekBytes(long nLength)
    {
        if (nLength < 0 || _ReadHead + nLength > _WriteHead)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// With peek true the read head stays put, so the same bytes can be read again. On an
    /// out-of-range copy the error is logged and an all-zero array is returned without moving the
    /// head.
    /// </summary>
    public byte[] ReadBytes(long nLength, bool peek)
    {
        byte[] returnBytes = null;

        try
        {
            returnBytes = new byte[nLength];

            Array.Copy(_buffer, _ReadHead, returnBytes, 0, nLength);

            if (peek == false)
            {
                _ReadHead += nLength;
            }
        }
        catch (System.Exception ex)
        {
            GodLib.MLog.LogCritical(String.Format("ReadBytes Failed:ex:{0}:{1}:{2}:{3}", ex.ToString(), nLength, _WriteHead, _ReadHead));
        }

        return returnBytes;
    }

    /// <summary>
    /// Count reports capacity, while Length reports only the unread bytes.
    /// </summary>
    public long Count()
    {
        return _buffer.LongLength;
    }

    public long Length()
    {
        return _WriteHead - _ReadHead;
    }

    public byte[] ToArray()
    {
        return _buffer;
    }
}
