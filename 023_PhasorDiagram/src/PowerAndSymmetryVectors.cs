/*
 * Specialises Vector for power quantities and for symmetrical components, translating between the
 * analog-signal function stored in a vector's settings and the PowerValue or SymmetryValue enums.
 * The static converters and membership tests let callers classify a function before any vector
 * exists, and the instance properties apply the same converters to the vector's own settings.
 * Drawing differs from the base class through the colour lookup for power vectors and the arrow
 * fill for symmetry vectors. Both directions of persistence go through VectorSettings, and loading
 * builds a new vector around the settings it reads, which also resolves its channel references.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Xml;

using qualelia.Utility;
using qualelia.Client.Data;
using cytaRio.Shared.PQU;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace PhasorDiagram
{
    class PowerVector : Vector
    {
        /// <summary>
        /// With createChannel false the vector holds no channel references, so the base class
        /// reports it inactive until its ids are set.
        /// </summary>
        public PowerVector(GridManager gridManager, PQUAnalogSignalFunction function, PQUInput pquInput, bool createChannel)
            : base(gridManager, function, pquInput, createChannel)
        { 
        }

        public PowerVector(GridManager gridManager, VectorSettings s)
            : base(gridManager, s)
        {
        }

        /// <summary>
        /// Derived on every read from the current function, so it follows any change to the
        /// settings; PowerFactorGrid and any non-power function give PowerValue.Undefined.
        /// </summary>
        public PowerValue PowerValue
        {
            get
            {
                return ConvertFunctionToPowerValue(this.settings.Function);
            }
        }

        public static PowerValue ConvertFunctionToPowerValue(PQUAnalogSignalFunction function)
        {
            if (function == PQUAnalogSignalFunction.PositivePowerP)
                return PowerValue.ActivePowerP;
            else if (function == PQUAnalogSignalFunction.ReactivePowerQ)
                return PowerValue.ReactivePowerQ;
            else if (function == PQUAnalogSignalFunction.ApparentPowerS)
                return PowerValue.ApparentPowerS;
            else if (function == PQUAnalogSignalFunction.PowerFactor)
                return PowerValue.PowerFactor;
            else
                return PowerValue.Undefined;
        }

        /// <summary>
        /// Accepts five functions, one more than ConvertFunctionToPowerValue maps: PowerFactorGrid
        /// counts as a power function here but converts to Undefined there.
        /// </summary>
        public static bool IsPowerValueFunction(PQUAnalogSignalFunction function)
        {
            if (function == PQUAnalogSignalFunction.PositivePowerP ||
                function == PQUAnalogSignalFunction.ReactivePowerQ ||
                function == PQUAnalogSignalFunction.ApparentPowerS ||
                function == PQUAnalogSignalFunction.PowerFactor ||
                function == PQUAnalogSignalFunction.PowerFactorGrid)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Every value not matched, Undefined included, falls through to PowerFactorGrid, so
        /// Undefined converts to PowerFactorGrid and that converts back to Undefined.
        /// </summary>
        public static PQUAnalogSignalFunction ConvertPowerValueToFunction(PowerValue powerValue)
        {
            if (powerValue == PowerValue.ActivePowerP)
                return PQUAnalogSignalFunction.PositivePowerP;
            else if (powerValue == PowerValue.ReactivePowerQ)
                return PQUAnalogSignalFunction.ReactivePowerQ;
            else if (powerValue == PowerValue.ApparentPowerS)
                return PQUAnalogSignalFunction.ApparentPowerS;
            else if (powerValue == PowerValue.PowerFactor)
                return PQUAnalogSignalFunction.PowerFactor;
            else
                return PQUAnalogSignalFunction.PowerFactorGrid;
        }

        /// <summary>
        /// Looks the colour up by power value rather than by input as the base class does, so the
        /// colour depends on the quantity shown.
        /// </summary>
        public override Color Color
        {
            get { return this.gridManager.GetColor(this.PowerValue); }
        }

        #region Saving/Loading

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            this.settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Loads the vector settings from the node in xml and returns a vector
        /// </summary>
        /// <param name="phasorNode"></param>
        /// <param name="gm"></param>
        /// <returns></returns>
        public static PowerVector LoadFromXml(XmlNode phasorNode, GridManager gm)
        {
            // The settings are read first so that the constructor taking them can resolve both
            // channel references from the stored ids.
            var s = VectorSettings.LoadFromXml(phasorNode);

            return new PowerVector(gm, s);
        }

        #endregion
    }

    class SymmetryVector : Vector
    {
        public SymmetryVector(GridManager gridManager, PQUAnalogSignalFunction function, PQUInput pquInput, bool createChannel)
            : base(gridManager, function, pquInput, createChannel)
        { 
        }

        public SymmetryVector(GridManager gridManager, VectorSettings s)
            : base(gridManager, s)
        {
        }

        public SymmetryValue SymmetryValue
        {
            get
            {
                return ConvertFunctionToSymmetryValue(this.settings.Function);
            }
        }

        /// <summary>
        /// Only the positive-sequence vector gets a filled arrowhead; the other three components
        /// are outlined, and the base LineDashStyle separates them further.
        /// </summary>
        public override bool ArrowFill
        {
            get 
            {
                if (this.Function == PQUAnalogSignalFunction.U1Pos)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Inverse of ConvertFunctionToSymmetryValue for the four known values; any other value
        /// maps to U2Unbalance.
        /// </summary>
        public static PQUAnalogSignalFunction ConvertSymmetryValueToFunction(SymmetryValue symmetryValue)
        {
            if (symmetryValue == SymmetryValue.U1PositivePhase)
                return PQUAnalogSignalFunction.U1Pos;
            else if (symmetryValue == SymmetryValue.U2NegativePhase)
                return PQUAnalogSignalFunction.U2Neg;
            else if (symmetryValue == SymmetryValue.U0ZeroPhase)
                return PQUAnalogSignalFunction.U0Zero;
            else
                return PQUAnalogSignalFunction.U2Unbalance;
        }

        /// <summary>
        /// Unlisted functions, non-symmetry ones included, default to U1PositivePhase, so call
        /// IsSymmetryValueFunction first when the difference matters.
        /// </summary>
        public static SymmetryValue ConvertFunctionToSymmetryValue(PQUAnalogSignalFunction function)
        {
            if (function == PQUAnalogSignalFunction.U2Neg)
                return SymmetryValue.U2NegativePhase;
            else if (function == PQUAnalogSignalFunction.U0Zero)
                return SymmetryValue.U0ZeroPhase;
            else if (function == PQUAnalogSignalFunction.U2Unbalance)
                return SymmetryValue.U2Unbalance;
            else
                return SymmetryValue.U1PositivePhase;
        }

        public static bool IsSymmetryValueFunction(PQUAnalogSignalFunction function)
        {
            if (function == PQUAnalogSignalFunction.U1Pos ||
                function == PQUAnalogSignalFunction.U2Neg ||
                function == PQUAnalogSignalFunction.U0Zero ||
                function == PQUAnalogSignalFunction.U2Unbalance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returned in the same order as GetSymmetryFunctions, so index i of each list names the
        /// same component; each call allocates a new list.
        /// </summary>
        public static List<SymmetryValue> GetSymmetryValues()
        {
            return new List<SymmetryValue>()
            {
                SymmetryValue.U1PositivePhase, SymmetryValue.U2NegativePhase, SymmetryValue.U0ZeroPhase, SymmetryValue.U2Unbalance
            };
        }

        public static List<PQUAnalogSignalFunction> GetSymmetryFunctions()
        {
            return new List<PQUAnalogSignalFunction>()
            {
                PQUAnalogSignalFunction.U1Pos,PQUAnalogSignalFunction.U2Neg,PQUAnalogSignalFunction.U0Zero,PQUAnalogSignalFunction.U2Unbalance
            };
        }

        /// <summary>
        /// Only the three line inputs, the ones CalculateSymmetryPhaseShift in Vector
        /// distinguishes, with L1 as the reference that gets no shift.
        /// </summary>
        public static List<PQUInput> GetSymmetryInputs()
        {
            return new List<PQUInput>()
            {
                PQUInput.L1,PQUInput.L2,PQUInput.L3
            };
        }
        #region Saving/Loading

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            this.settings.SaveToXml(xmlOut);
        }

        /// <summary>
        /// Loads the vector settings from the node in xml and returns a vector
        /// </summary>
        /// <param name="phasorNode"></param>
        /// <param name="gm"></param>
        /// <returns></returns>
        public static SymmetryVector LoadFromXml(XmlNode phasorNode, GridManager gm)
        {
            var s = VectorSettings.LoadFromXml(phasorNode);

            return new SymmetryVector(gm, s);
        }

        #endregion
    }
}
