/*
 * Stands in for channel data that holds no samples: it reports the id, flags and timebase it was
 * built with, an available time built from 0 and 100 seconds, and null for iterator and inserter.
 * Diagnose adds tree nodes for the channel, or for its candidate signals after
 * AddAmbiguousReferences, and returns false when the channel is temporarily disabled.
 * DummyCheckCRSignalChannelData first checks its signal for a circular reference, adds a loop node
 * and returns false on a closed loop, and otherwise uses the base diagnosis.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.Logging;
using cytaRio.Shared;
using qualelia.Expressions;
using cytaRio.Shared.Properties;
using qualelia.Expressions.Data;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    public class DummyChannelData : IChannelData, IChannelDiagnose, IChannelAmbiguousReference, ITempDisabledChannel
    {
        protected string id;
        protected bool digital;
        protected bool bText;
        protected bool bTempDisabled;
        protected int xbase;
        /// <summary>
        /// Null means not ambiguous; any non-null list, even an empty one, makes IsAmbiguous true
        /// and switches Diagnose and GetAmbiguousWarningText to the candidate listing.
        /// </summary>
        protected List<qualelia.ISignal> ambiguousRefs = null;

        public DummyChannelData(string id, bool digital, bool bText, int xbase)
        {
            this.id = id;
            this.digital = digital;
            this.bText = bText;
            this.xbase = xbase;
        }

        #region IChannelData Members

        /// <summary>
        /// The setter discards the value; id changes only through AddAmbiguousReferences.
        /// </summary>
        public virtual string Id
        {
            get { return id; }
            set { }
        }

        public virtual int xBase
        {
            get { return xbase; }
            set { }
        }

        public virtual bool Digital
        {
            get { return digital; }
        }

        public virtual bool IsText
        {
            get { return bText; }
        }

        public virtual qualelia.TimeRange AvailableTime
        {
            get { return new qualelia.TimeRange(0L, TimeSpan.FromSeconds(100.0)); }
        }

        public virtual IChannelDataIterator CreateIterator(qualelia.TimeRange range)
        {
            return null;
        }

        public virtual IChannelDataInserter CreateInserter()
        {
            return null;
        }



        public virtual bool IsAmbiguous
        {
            get 
            {
                return (ambiguousRefs != null);
            }
        }

        /// <summary>
        /// Returns null unless ambiguous; otherwise a heading built from the resource text and Id,
        /// then one "id: name" line per candidate, each ending in CRLF.
        /// </summary>
        public virtual string GetAmbiguousWarningText()
        {
            if (ambiguousRefs != null)
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.AppendLine(string.Format(Resources.ExpressionAmbiguousReference, Id));
                foreach (var channel in ambiguousRefs)
                    strBuilder.AppendFormat("{0}: {1}\r\n", channel.Id.ToString(), channel.Name);
                return strBuilder.ToString();
            }
            return null;
        }

        /// <summary>
        /// Overwrites id, so Id, the warning heading and the tree node all show ambiguousId
        /// afterwards; the list reference is kept, so later changes by the caller show up here.
        /// </summary>
        public void AddAmbiguousReferences(String ambiguousId, List<qualelia.ISignal> signals)
        {
            this.id = ambiguousId;
            ambiguousRefs = signals;
        }

        #endregion

        #region ITempDisabledChannel Members

        public virtual bool TempDisabled
        {
            get
            {
                return bTempDisabled;
            }
            set
            {
                bTempDisabled = value;
            }
        }

        #endregion ITempDisabledChannel Members

        #region IChannelDiagnose Members

        /// <summary>
        /// Nodes may be null, in which case only the result is computed; the result depends only on
        /// the temporary-disable flag, so an ambiguous channel still returns true.
        /// </summary>
        public virtual bool Diagnose(TreeNodeCollection Nodes, List<String> idHistory)
        {
            if (Nodes != null)
            {
                if (IsAmbiguous)
                {
                    TreeNode parNode = new TreeNode(string.Format(Resources.ExpressionAmbiguousReference, Id),  
																	DiagnoseTreeImageList.Ambiguous, DiagnoseTreeImageList.Ambiguous);
                    foreach (var channel in ambiguousRefs)
                    {
                        // Each child's image follows the candidate's own Digital flag, not this
                        // channel's.
                        int imageIndex = channel.Digital ? DiagnoseTreeImageList.TimeDigitalOk : DiagnoseTreeImageList.TimeAnalogOk;
                        parNode.Nodes.Add(new TreeNode(string.Format("{0}: {1}", channel.Id.ToString(), channel.Name), imageIndex, imageIndex));
                    }
                    Nodes.Add(parNode);
                }
                else if (!Digital)
                    Nodes.Add(new TreeNode(Id,DiagnoseTreeImageList.TimeAnalogOk, DiagnoseTreeImageList.TimeAnalogOk));
                else
                    Nodes.Add(new TreeNode(Id,DiagnoseTreeImageList.TimeDigitalOk, DiagnoseTreeImageList.TimeDigitalOk));
            }
            // A disabled channel still gets its node above; only the return value reflects the
            // flag.
            if (bTempDisabled)
                return false;
            else
                return true;
        }

        #endregion


    }

    public class DummyCheckCRSignalChannelData : DummyChannelData
    {
        private IConfig ioConfig;
        protected qualelia.ISignal signal;

        /// <summary>
        /// Reads Id, Digital, IsText and Timebase from the signal before the body runs, so signal
        /// must not be null.
        /// </summary>
        public DummyCheckCRSignalChannelData(qualelia.ISignal signal, IConfig ioConfig)
            : base(signal.Id.ToString(), signal.Digital, signal.IsText, signal.Timebase)
        {
            this.signal = signal;
            this.ioConfig = ioConfig;
        }

        #region IChannelDiagnose Members

        public override bool Diagnose(TreeNodeCollection Nodes, List<String> idHistory)
        {
            ICheckCircularReference crSignal = signal as ICheckCircularReference;
            List<qualelia.ISignal> passedSignals = new List<qualelia.ISignal>();
            CircularReferenceIdCacheBase circRefCache = ioConfig.CreateCircularReferenceCache();
            bool bRes = crSignal.CheckNoCircRef(passedSignals, circRefCache);
            // Reported as a loop only when the check fails and the recorded path closes on itself
            // with the same instance at both ends, e.g. A, B, C, A; otherwise the base diagnosis
            // decides node and result.
            if (!bRes && passedSignals.Count >= 2 && passedSignals[0] == passedSignals[passedSignals.Count - 1])
            {
                if (Nodes != null)
                {
                    // Pruning shortens the list, so a copy is pruned for display.
                    List<qualelia.ISignal> copyPassedSignals = new List<qualelia.ISignal>(passedSignals);
                    if (idHistory != null)
                    {
                        PrunePassedSignals(copyPassedSignals, idHistory);
                    }
                    TreeNode circRefNode = new TreeNode(CircularReferenceBase.GetLoopString(copyPassedSignals), DiagnoseTreeImageList.CircularRef, DiagnoseTreeImageList.CircularRef);
                    Nodes.Add(circRefNode);
                }
                return false;
            }
            return base.Diagnose(Nodes, idHistory);
        }

        /// <summary>
        /// Scans from index 1, so the first signal is always kept, for the first signal whose Id
        /// text or Name is in idHistory, and removes everything after it. Example: path A, B, C, A
        /// with idHistory holding B's name becomes A, B. With no match the list is left as is.
        /// </summary>
        protected void PrunePassedSignals(List<qualelia.ISignal> copyPassedSignals, List<String> idHistory)
        {
            for (int i = 1; i < copyPassedSignals.Count; ++i)
            {
                qualelia.ISignal passedSignal = copyPassedSignals[i];
                bool foundOrg = false;
                foreach (String id in idHistory)
                {
                    if (passedSignal.Id.ToString() == id || passedSignal.Name == id)
                    {
                        foundOrg = true;
                        break;
                    }
                }
                if (foundOrg)
                {
                    while (i + 1 < copyPassedSignals.Count) copyPassedSignals.RemoveAt(copyPassedSignals.Count - 1);
                    return;
                }
            }
        }

        #endregion


    }
}
