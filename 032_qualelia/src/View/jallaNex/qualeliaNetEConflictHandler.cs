/*
 * Asks a Yes/No question only for an OwnerStampMismatch conflict and turns the answer into a
 * QualeliaNetEConflictResult. Any other conflict type returns the enum's default value without
 * showing anything.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;
using View.jallaNex;

namespace View.jallaNex
{
    class qualeliaNetEConflictHandler
    {
        /// <summary>
        /// This has the same signature as HandleConflict, so Control.Invoke can call it again on
        /// the control's thread.
        /// </summary>
        private delegate QualeliaNetEConflictResult HandleConflictDelegate(Control control, int timeout, QualeliaNetEConflictType conflictType, params object[] args);

        public static QualeliaNetEConflictResult HandleConflict(Control control, int timeout, QualeliaNetEConflictType conflictType, params object[] args)
        {
            if (conflictType == QualeliaNetEConflictType.OwnerStampMismatch)
            {
                if (control.InvokeRequired)
                {
                    // Invoke blocks until the call on the UI thread finishes, then returns the
                    // boxed result.
                    return (QualeliaNetEConflictResult)control.Invoke(new HandleConflictDelegate(HandleConflict), control, timeout, conflictType, args);
                }

                // The integer division truncates, so a timeout of 2500 passes 2. Button2 makes No
                // the default button.
                var result = iomg.ioma(control, iocah.ioca("OwnerStampMismatch", args), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, timeout / 1000);
                // Every answer other than Yes maps to No.
                if (result != DialogResult.Yes)
                    return QualeliaNetEConflictResult.No;
                else
                    return QualeliaNetEConflictResult.Yes;
            }
            return default(QualeliaNetEConflictResult);
        }
    }
}
