using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.Eventbook;

// The event book page (EventBookControl): the entries read from the server's event book, their
// parser and the list the grid shows.

/// <summary>Level of an event book entry: debug, info, warning, error.</summary>
public enum iomair
{
    ioma = 0,
    iomb = 1,
    iomc = 2,
    iomd = 3
}

namespace qualelia.Client.IoManager.Eventbook
{
    /// <summary>An event book entry as the grid shows it (columns Time, RawLevel, Source, Message).</summary>
    public class CEventbookEntry
    {
        public DateTime Time { get; set; }
        public iomair RawLevel { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
    }
}

/// <summary>Turns the raw entries of an event book into entries.</summary>
internal interface iomaiq
{
    List<CEventbookEntry> iotf(List<CEventbookRawEntry> rawEntries);
}

/// <summary>
/// Parser of the standard event book. Each raw entry: the time stamp (64 bit, little endian, a
/// Windows file time in UTC), one level byte (0..3 as iomair), then the source and the message as
/// zero-terminated UTF-8 texts. Entries too short for the time and level are skipped; a level out of
/// range counts as error.
/// </summary>
internal class iomaio : iomaiq
{
    public List<CEventbookEntry> iotf(List<CEventbookRawEntry> rawEntries)
    {
        List<CEventbookEntry> entries = new List<CEventbookEntry>(rawEntries.Count);
        foreach (CEventbookRawEntry raw in rawEntries)
        {
            ArraySegment<byte> data = raw.Data;
            if (data.Array == null || data.Count < 9)
                continue;
            int pos = data.Offset;
            int end = data.Offset + data.Count;
            long stamp = BitConverter.ToInt64(data.Array, pos);
            byte level = data.Array[pos + 8];
            pos += 9;
            CEventbookEntry entry = new CEventbookEntry
            {
                Time = stamp > 0 && stamp < DateTime.MaxValue.ToFileTimeUtc() ? DateTime.FromFileTimeUtc(stamp).ToLocalTime() : DateTime.MinValue,
                RawLevel = level <= (byte)iomair.iomd ? (iomair)level : iomair.iomd
            };
            entry.Source = ReadText(data.Array, ref pos, end);
            entry.Message = ReadText(data.Array, ref pos, end);
            entries.Add(entry);
        }
        return entries;
    }

    static string ReadText(byte[] bytes, ref int pos, int end)
    {
        int start = pos;
        while (pos < end && bytes[pos] != 0)
            pos++;
        string text = Encoding.UTF8.GetString(bytes, start, pos - start);
        if (pos < end)
            pos++;
        return text;
    }
}

/// <summary>The entries of an event book as the grid shows them; ioma appends read entries.</summary>
internal class iomaip : BindingList<CEventbookEntry>
{
    public void ioma(List<CEventbookEntry> entries)
    {
        if (entries == null || entries.Count == 0)
            return;
        // One reset instead of a change event per entry.
        this.RaiseListChangedEvents = false;
        try
        {
            foreach (CEventbookEntry entry in entries)
                this.Add(entry);
        }
        finally
        {
            this.RaiseListChangedEvents = true;
        }
        this.ResetBindings();
    }
}
