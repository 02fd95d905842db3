using System;
using System.IO;
using System.Text;

namespace qualelia.Logging.Loggers
{
    /// <summary>
    /// Writes events to a text file. DailyString is written at the top of the file and again at the
    /// first event of each new day; with MakeDailyArchive the file of the previous day is moved to
    /// "name_yyyy-MM-dd.ext" beside it before the new day is written.
    /// </summary>
    public class FileLogger : Logger
    {
        private StreamWriter writer;
        private DateTime day;

        public FileLogger(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string DailyString { get; set; }

        public bool MakeDailyArchive { get; set; }

        public override void Open()
        {
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            Directory.CreateDirectory(folder);
            OpenWriter();
            base.Open();
        }

        public override void Close()
        {
            base.Close();
            writer?.Dispose();
            writer = null;
        }

        protected override void Write(Event e)
        {
            if (writer == null)
                return;
            if (e.Timestamp.Date != day)
            {
                if (MakeDailyArchive && writer.BaseStream.Length > 0)
                {
                    writer.Dispose();
                    string archive = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)),
                        System.IO.Path.GetFileNameWithoutExtension(Path) + "_" + day.ToString("yyyy-MM-dd") + System.IO.Path.GetExtension(Path));
                    if (File.Exists(archive))
                        File.Delete(archive);
                    File.Move(Path, archive);
                    OpenWriter();
                }
                day = e.Timestamp.Date;
                if (!string.IsNullOrEmpty(DailyString))
                    writer.Write(DailyString);
            }
            writer.WriteLine(Format(e));
        }

        protected override void FlushOutput()
        {
            writer?.Flush();
        }

        private void OpenWriter()
        {
            writer = new StreamWriter(Path, true, Encoding.UTF8) { AutoFlush = !IsBufferingEnabled };
            day = File.GetLastWriteTime(Path).Date;
            if (writer.BaseStream.Length == 0)
                day = DateTime.MinValue;
        }
    }
}
