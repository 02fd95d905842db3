/*
 * Describes an orbit calculation for one module: the ids of its X, Y and key phasor signals and
 * its calculation properties, reported as profile type Orbit with alert/alarm events. GetId
 * formats a module-and-function id, EqualsNotOverride compares only these orbit fields, and Clone
 * builds a new instance carrying them over.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class OrbitInfo : CalculationInformation
    {
        #region Construction

        public OrbitInfo(int moduleNr, string moduleName)
            : base(moduleNr, moduleName)
        {
            // Ids start empty rather than null; CalculationProperties stays null until assigned.
            this.XId = string.Empty;
            this.YId = string.Empty;
            this.KeyPhasorid = string.Empty;
        }

        #endregion

        #region Properties

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Orbit; }
        }

        public override InspectraEventMode EventMode
        {
            get { return InspectraEventMode.AlertAlarm; }
        }
        #endregion

        public OrbitCalculationProperties CalculationProperties;
        public string XId;
        public string YId;
        public string KeyPhasorid;

        #region public methods

        public string GetId(OrbitFunction orbitFunction)
        {
            // E.g. moduleId 3 and a function of value 2 give "[3:2]".
            return "[" + this.moduleId + ":" + (int)orbitFunction + "]";
        }

        /// <summary>
        /// compares Orbit with Orbit-specific parameters only, without base
        /// </summary>
        public bool EqualsNotOverride(OrbitInfo other)
        {
            if (other == null)
                return false;
            
            // A null CalculationProperties only equals another null one.
            if (this.CalculationProperties == null)
            {
                if (other.CalculationProperties != null)
                    return false;
            }
            else if (other.CalculationProperties == null || !this.CalculationProperties.EqualsNotOverride(other.CalculationProperties))
                return false;
            
            // String inequality compares contents case-sensitively, so a null id differs from an
            // empty one.
            if (this.XId != other.XId)
                return false;
            
            if (this.YId != other.YId)
                return false;
            
            if (this.KeyPhasorid != other.KeyPhasorid)
                return false;
            
            return true;
        }

        public OrbitInfo Clone()
        {
            // Only module id and name pass through the base constructor; properties are cloned by
            // their own Clone, null staying null, and the immutable id strings are shared.
            OrbitInfo inf = new OrbitInfo(moduleId, moduleName)
            {
                XId = XId,
                YId = YId,
                KeyPhasorid = KeyPhasorid,
                CalculationProperties = CalculationProperties?.Clone(),
            };

            return inf;
        }

        #endregion
    }
}
