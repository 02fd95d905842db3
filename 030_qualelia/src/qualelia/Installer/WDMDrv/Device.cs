/*
 * Holds one device entry, an ID and a description, plus an Active flag that starts true and that
 * callers toggle to pick which entries to process.
 */
namespace qualelia.Installer.WDMDrv
{
   class Device
   {
      #region members

      private string devID;
      private string description;
      private bool bActive;

      #endregion

      #region constructor

      public Device(string devID, string description)
      {
         this.description = description;
         this.devID = devID;
         this.bActive = true;
      }

      /// <summary>
      /// The ID and description stay null here, since no other member assigns them; only Active is
      /// initialized.
      /// </summary>
      public Device()
      {
         bActive = true;
      }

      #endregion

      #region properties

      public string DeviceID
      {
         get { return devID; }
      }

      public string Description
      {
         get { return description; }
      }

      public bool Active
      {
         get { return bActive; }
         set { bActive = value; }
      }

      #endregion
   }
}
