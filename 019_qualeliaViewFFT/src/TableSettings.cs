using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// tablesettings, if you are working on a new TableManager class implement this to add the needed variables that you need
    /// don't forget to override the methods
    /// </summary>
    public class TableSettings : MainRegistrySettings
    {
        /// <summary>
        /// Loads from the registry while constructing, so subclass overrides run before the
        /// subclass constructor body.
        /// </summary>
        public TableSettings(FFTView.ViewMode mode) : base(mode) {
            LoadFromRegistry();
        }

        // Methods
        public virtual TableSettings Clone()
        {
            // Creates a fresh instance from the registry and copies no state; subclasses with
            // fields must override this.
            return new TableSettings(this.Mode);
        }

        public virtual void SaveToRegistry()
        {
          
        }
        public virtual void LoadFromRegistry()
        {
           
        }
    }
}
