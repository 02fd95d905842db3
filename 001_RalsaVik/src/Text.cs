namespace RalsaVik
{
    /// <summary>
    /// Texts that RalsaVik writes into the files it creates.
    /// </summary>
    internal static class Text
    {
        /// <summary>
        /// The comment a new file starts with, placed as the first child of Device.
        /// </summary>
        internal const string PleaseAddYourCommentsHere = "Please add your comments here";
    }
}
