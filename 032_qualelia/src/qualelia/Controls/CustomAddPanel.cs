namespace qualelia.Controls
{
    /// <summary>The add panel of the compact module page (its "read configuration" link): the bordered add panel, Colors its border colour.</summary>
    internal class CustomAddPanel : AddPanel
    {
        public System.Drawing.Color Colors
        {
            get { return BorderColor; }
            set { BorderColor = value; }
        }
    }
}
