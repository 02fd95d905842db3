/*
 * Maps identifiers to numeric values and carries the timestamp they belong to. The timestamp
 * properties read and write the end sync, end real and start real stamps of a private
 * SynchrTimestamp.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
   public class RetrievedIdsAndValues
   {
      Dictionary<string,double> idsToValues;
      SynchrTimestamp stamp = new SynchrTimestamp(0, 0, 0);

      public RetrievedIdsAndValues(SynchrTimestamp stamp)
      {
         // Stores a clone instead of the caller's instance, and the property setters below write
         // to that clone. The SynchrTimestamp(0, 0, 0) from the field initializer is replaced
         // here.
         this.stamp = stamp.Clone();
         idsToValues = new Dictionary<string, double>();
      }

      public Dictionary<string, double> IdsToValues
      {
         get { return idsToValues; }
         set { idsToValues = value; }
      }

      public long SyncStamp
      {
         get { return stamp.EndSyncStamp; }
         set { stamp.EndSyncStamp = value; }
      }

      public long RealX
      {
         get { return stamp.EndRealStamp; }
         set { stamp.EndRealStamp = value; }
      }

      public long RealXStart
      {
         get { return stamp.StartRealStamp; }
         set { stamp.StartRealStamp = value; }
      }

     
      
   }

}
