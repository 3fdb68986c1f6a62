/*
 * Wraps a StringBuilder whose initial and maximum capacity are the same value, so appending past
 * that length throws. Clear pads the buffer to full capacity with spaces and then empties it, and
 * Append(int) writes digits through a reusable char array. ToString trims the result and SetText
 * pushes it into a UI Text.
 */
using UnityEngine;
using System.Text;
using System.Reflection;
using UnityEngine.UI;

/// <summary>
/// 拼接字符串 复用同一底层字符串
/// </summary>
public class UStringBuilder
{
    public string baseString
    {
        get { return builder.ToString(); }
    }

    public StringBuilder builder;

    private int i;

    private int count;

    /// <summary>
    /// Eleven characters hold a minus sign plus the ten digits of the largest uint.
    /// </summary>
    private char[] parser = new char[11];

    public UStringBuilder(int len)
    {
        builder = new StringBuilder(len, len);
    }

    /// <summary>
    /// Appends spaces until Length equals Capacity, then sets Length back to 0, leaving the builder
    /// empty.
    /// </summary>
    public void Clear()
    {
        builder.Length = 0;
        for (i = 0; i < builder.Capacity; i++)
        {
            builder.Append(' ');
        }
        builder.Length = 0;
    }

    public void SetText(ref Text text)
    {
        text.text = string.Empty;
        text.text = baseString;
        text.cachedTextGenerator.Invalidate();
    }

    public void AppendToStart(string value)
    {
        builder.Insert(0, value);
    }

    public void Append(string value)
    {
        builder.Append(value);
    }

    public void AppendFormat(string value, params object[] args)
    {
        builder.AppendFormat(value, args);
    }

    public void AppendFormat(string value, object arg)
    {
        builder.AppendFormat(value, arg);
    }

    public void AppendFormat(string value, object args1, object args2)
    {
        builder.AppendFormat(value, args1, args2);
    }

    public void AppendFormat(string value, object args1, object args2, object args3)
    {
        builder.AppendFormat(value, args1, args2, args3);
    }

    /// <summary>
    /// Declared without override, so it hides object.ToString and only applies through a
    /// UStringBuilder reference; Trim also removes any leading or trailing spaces that were
    /// appended on purpose.
    /// </summary>
    public string ToString()
    {
        return baseString.Trim();
    }

    public void Append(int value)
    {
        if (value >= 0)
            count = ToCharArray((uint)value, parser, 0);
        else
        {
            parser[0] = '-';
            // E.g. -45 writes '-' and then "45", count 3; int.MinValue negates to itself
            // unchecked, but the uint cast still gives 2147483648.
            count = ToCharArray((uint)-value, parser, 1) + 1;
        }

        for (i = 0; i < count; i++)
        {
            builder.Append(parser[i]);
        }
    }

    /// <summary>
    /// Counts the digits first, then fills from the right, e.g. 305 gives 3 digits and writes '5',
    /// '0', '3' at offsets 2, 1, 0.
    /// </summary>
    int ToCharArray(uint value, char[] buffer, int bufferIndex)
    {
        if (value == 0)
        {
            buffer[bufferIndex] = '0';
            return 1;
        }

        var digits = 1;
        for (var remainder = value / 10; remainder > 0; remainder /= 10)
        {
            digits++;
        }

        for (var idx = digits - 1; idx >= 0; idx--)
        {
            buffer[bufferIndex + idx] = (char)('0' + value % 10);
            value /= 10;
        }
        return digits;
    }
}
