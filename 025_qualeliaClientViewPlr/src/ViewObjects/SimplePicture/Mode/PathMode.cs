namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture.Mode
{
    /// <summary>
    /// Base class for the mode-specific path(enum)-logic
    /// </summary>
    public abstract class PathMode
    {
        /// <summary>
        /// The event that will be fired when the file is found
        /// </summary>
        /// <param name="fileName">The file name</param>
        public delegate void FileFoundEvent(string fileName);

        /// <summary>
        /// Index of the match to return, passed on to GetFile unchanged.
        /// </summary>
        private int selectNewest;

        /// <summary>
        /// The event that will be fired when the file is found, otherwise null is passed
        /// </summary>
        public event FileFoundEvent FileFound;

        /// <summary>
        /// Gets or sets which match should be returned when using <see cref="GetFile"/>
        /// </summary>
        public int SelectNewest
        {
            get
            {
                return selectNewest;
            }

            set
            {
                // Setting this re-resolves the file at once and raises FileFound, even when the
                // value is unchanged.
                selectNewest = value;
                UpdateFile();
            }
        }

        /// <summary>
        /// Stops the enumeration the file
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// Starts the enumeration of the file
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Gets the file based on the selected <see cref="SelectNewest"/> mode
        /// </summary>
        /// <param name="selectNewest">Which match to return</param>
        /// <returns>The file name</returns>
        protected abstract string GetFile(int selectNewest);

        /// <summary>
        /// Sets the <paramref name="textChannelValue"/> used to update of the pattern
        /// </summary>
        /// <param name="textChannelValue">The text value to be used</param>
        public virtual void SetTextChannelValue(string textChannelValue)
        {
        }

        /// <summary>
        /// Raises FileFound with whatever GetFile returns, including null; subscribers must handle
        /// a missing file.
        /// </summary>
        protected void UpdateFile()
        {
            string fileName = GetFile(SelectNewest);
            FileFound?.Invoke(fileName);
        }
    }
}
