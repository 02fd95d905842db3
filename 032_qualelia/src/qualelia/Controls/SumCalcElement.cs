/*
 * Adapts one element of an iocafv to iocahe by pairing the iocafv with a fixed element index and
 * forwarding each call to it.
 */
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.Logging;
using qualelia.Controls;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.SignalTree;
using qualelia.Processing.Interfaces;
using qualelia.Processing.Management;
using qualelia.Processing.Cloning;

using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Controls;
using qualelia.Managers;
using cytaRio.Shared;
using cytaRio.Shared.Gui;
using qualelia.Processing.Journal.Columns;
using qualelia.Processing.Journal.Columns.LegacyJournalColumns;
using qualelia.Processing.Journal.SqlServer;
using qualelia.Utility.Vcs;
using qualelia.Utility.Compatibility;
using cytaRio.Shared.Algorithms;

namespace qualelia.Controls
{
	internal class SumCalcElement : iocahe
	{
      private iocafv sumCalc;
      /// <summary>
      /// Position of this element within sumCalc, passed to every forwarded call except iocad.
      /// </summary>
      private int    elementIndex;

      public SumCalcElement(iocafv sumCalc, int elementIndex)
      {
         this.sumCalc = sumCalc;
         this.elementIndex= elementIndex;
      }

      public iocafv SumCalc
      {
         get { return sumCalc; }
      }

      public bool iocab(iocals config, ref string error)
      {
			// The ref error string is handed straight through, so whatever sumCalc writes into it
			// reaches the caller.
			return sumCalc.iocab(config, elementIndex, ref error);
      }

	   public qualelia.IoConfiguration.ModuleType[] iocaa()
	   {
         return sumCalc.iocaa(elementIndex);
	   }

      public bool iocac(iocals config)
      {
         return sumCalc.iocac(config, elementIndex);
      }

      public bool iocad(iocals config)
      {
         // Forwards only the config, so the result depends on sumCalc as a whole rather than on
         // this element.
         return sumCalc.iocad(config);
      }
   }
}
