/*
 * Parses a DBF table from the stream sr. ParseHeader reads the 32-byte header and the field
 * descriptors, works out each field's byte offset inside a record, and leaves the stream at the
 * first record. NextRecord then seeks to each record in turn, skips deleted ones and decodes every
 * field as code page 1252 text. NextRecord depends on headerLength, recordLength, nrRecords and
 * fields, which ParseHeader sets, so ParseHeader has to run first.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace qualelia.S7Adb
{
    /// <summary>Reads a dBase III table: header, field descriptors, then fixed-length records.</summary>
    internal partial class CDbfFile
    {
        /// <summary>
        /// Length in bytes of the header plus the descriptors, taken from header bytes 8 and 9.
        /// Records start at this offset.
        /// </summary>
        protected int headerLength;

        protected void ParseHeader()
        {
            byte[] header = this.sr.ReadBytes(32);
            if (header.Length < 32)
                throw this.CreateException();
            // BitConverter reads the record count at offset 4, the header length at offset 8 and
            // the record length at offset 10.
            this.nrRecords = BitConverter.ToInt32(header, 4);
            this.headerLength = BitConverter.ToUInt16(header, 8);
            this.recordLength = BitConverter.ToUInt16(header, 10);

            // 32-byte field descriptors up to the 0x0D terminator; the first record byte is the deletion flag
            List<CDbfField> list = new List<CDbfField>();
            // With fields of length 10 and 5, the offsets come out as 1 and 11, and a record is 16
            // bytes long.
            int offset = 1;
            // A descriptor is read only while it still fits inside headerLength. For example, a
            // headerLength of 97 allows two descriptors (32 + 2 * 32 = 96), and byte 97 holds the
            // terminator.
            while (32 + (list.Count + 1) * 32 <= this.headerLength)
            {
                byte[] desc = this.sr.ReadBytes(32);
                if (desc.Length == 0 || desc[0] == 0x0D)
                    break;
                if (desc.Length < 32)
                    throw this.CreateException();
                // The name takes up to 11 bytes and ends at the first zero byte. If there is no
                // zero byte, all 11 bytes are used. The field length is descriptor byte 16.
                int nameLength = Array.IndexOf(desc, (byte)0, 0, 11);
                string name = Encoding.ASCII.GetString(desc, 0, nameLength < 0 ? 11 : nameLength);
                int length = desc[16];
                list.Add(new CDbfField(offset, length, name));
                offset += length;
            }
            this.fields = list.ToArray();
            // Seeking to headerLength skips the terminator and any padding, whatever number of
            // descriptors was read.
            this.sr.BaseStream.Seek(this.headerLength, System.IO.SeekOrigin.Begin);
        }

        /// <summary>Moves to the next record that is not deleted and fills the field values; false at the end.</summary>
        public bool NextRecord()
        {
            // recordNr is the last record visited, so the loop stops after record nrRecords - 1.
            while (this.recordNr + 1 < this.nrRecords)
            {
                this.recordNr++;
                // The position is computed from scratch each time, so earlier reads do not affect
                // it. For example, record 3 with headerLength 97 and recordLength 16 starts at
                // byte 145.
                this.sr.BaseStream.Seek(this.headerLength + (long)this.recordNr * this.recordLength, System.IO.SeekOrigin.Begin);
                byte[] record = this.sr.ReadBytes(this.recordLength);
                if (record.Length < this.recordLength)
                    throw this.CreateException();
                if (record[0] == (byte)'*')
                    continue;
                foreach (CDbfField field in this.fields)
                    field.value = new string(Encoding.GetEncoding(1252).GetChars(record, field.offset, field.length)).TrimEnd('\0');
                return true;
            }
            return false;
        }
    }
}
