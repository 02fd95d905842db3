namespace qualelia.View.Utility
{
    /// <summary>An entry of an ImageCombo: its text, the index of its image in the combo's ImageList (-1: none) and a free tag.</summary>
    public class ImageComboItem
    {
        public ImageComboItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }
}
