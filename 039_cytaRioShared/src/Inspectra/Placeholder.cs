using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Describes one placeholder that a template may contain as "%" followed by the abbreviation.
    /// </summary>
    public class Placeholder
    {
        public const char PlaceholderCharacter = '%';

        public int Index;
        public string Abbreviation;
        public string ShortComment;
        public string LongComment;

        /// <summary>
        /// initialize Placeholder
        /// </summary>
        /// <param name="index">index of placeholder. If -1, it will be calculated according to position in file</param>
        /// <param name="abbreviation">how placeholder should be written in file</param>
        /// <param name="shortComment">explanation</param>
        /// <param name="longComment">further explanations</param>
        public Placeholder(int index, string abbreviation, string shortComment, string longComment)
        {
            this.Index = index;
            this.Abbreviation = abbreviation;
            this.ShortComment = shortComment;
            this.LongComment = longComment;
        }

        /// <summary>
        /// The long comment falls back to the short one.
        /// </summary>
        public Placeholder(int index, string abbreviation, string shortComment)
        {
            this.Index = index;
            this.Abbreviation = abbreviation;
            this.ShortComment = shortComment;
            this.LongComment = shortComment;
        }
    }
}
