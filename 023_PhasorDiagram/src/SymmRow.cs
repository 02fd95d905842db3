/*
 * Holds one grid row: three SymmetryVector entries (U1, U2, U3) for the same symmetry function,
 * plus an optional SingleValue for the ratio column. Its read-only properties are what the
 * symmetry grid binds to and reads when drawing cells. It also implements IArrowStyle so the arrow
 * painter can read fill, colour and dash style from the row. Most members read U1, U2 or U3
 * directly and assume they are set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using cytaRio.Shared.PQU;

namespace PhasorDiagram {
	class SymmRow : IArrowStyle {
		/// <summary>
		/// Static, so one value serves every row. SymmetryTable's constructor sets it to the grid's
		/// row text colour, and GetArrowColor returns it for qU.
		/// </summary>
		public static Color ForeColor;

		public SymmetryVector U1;
		public SymmetryVector U2;
		public SymmetryVector U3;
		public SingleValue SymmValue;

		public SymmRow(SymmetryVector U1, SymmetryVector U2, SymmetryVector U3, SingleValue symValue) {
			this.U1 = U1;
			this.U2 = U2;
			this.U3 = U3;
			this.SymmValue = symValue;
		}
		#region properties
		/// <summary>
		/// Returns the manager of the first non-null source, checked in order U1, U2, U3, then
		/// SymmValue; returns null only when all four are null.
		/// </summary>
		public GridManager GridManager {
			get {
				if (this.U1 != null) return this.U1.GridManager;
				if (this.U2 != null) return this.U2.GridManager;
				if (this.U3 != null) return this.U3.GridManager;
				if (this.SymmValue != null) return this.SymmValue.GridManager;
				return null;
			}
		}

		public SymmetryValue SymmetryValue {
			get {
				return this.U1.SymmetryValue;
			}
		}

		public PQUAnalogSignalFunction Function {
			get { return this.U1.Function; }
		}

		/// <summary>
		/// NaN stands for "no ratio for this row". SymmetryTable.ToStringForTable turns NaN into
		/// empty text, so the ratio cell stays blank.
		/// </summary>
		public double CurrentSymmetryRatio {
			get {
				if (this.SymmValue != null) {
					return SymmValue.CurrentValue;
				}
				return double.NaN;
			}
		}

		public double CurrentAmplitudeU1 {
			get {
				return this.U1.CurrentAmplitude;
			}
		}

		public double CurrentAmplitudeU2 {
			get {
				return this.U2.CurrentAmplitude;
			}
		}

		public double CurrentAmplitudeU3 {
			get {
				return this.U3.CurrentAmplitude;
			}
		}

		public double CurrentPhaseU1 {
			get {
				return this.U1.CurrentPhase;
			}
		}

		public double CurrentPhaseU2 {
			get {
				return this.U2.CurrentPhase;
			}
		}

		public double CurrentPhaseU3 {
			get {
				return this.U3.CurrentPhase;
			}
		}
		#endregion

		#region IArrowStyle Members

		public bool ArrowFill {
			get {
				return Function == PQUAnalogSignalFunction.Symmetry;
			}
		}

		/// <summary>
		/// Any input other than qU, U1 or U2 gets U3's colour.
		/// </summary>
		public Color GetArrowColor(PQUInput input) {
			if (input == PQUInput.qU) {
				return ForeColor;
			} else if (input == PQUInput.U1) {
				return U1.Color;
			} else if (input == PQUInput.U2) {
				return U2.Color;
			} else {
				return U3.Color;
			}
		}

		public DashStyle LineDashStyle {
			get {
				return this.U1.LineDashStyle;
			}
		}

		#endregion
	}
}
