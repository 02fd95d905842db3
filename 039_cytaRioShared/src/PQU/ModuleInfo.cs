using System;
using System.Collections.Generic;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// Base node of the module tree: a device is the root, grids are its children and calculation
    /// modules hang under grids. Lookups walk this tree depth first.
    /// </summary>
    [Serializable]
    public abstract class PQUInfo
    {
        #region variables

        /// <summary>
        /// _name
        /// </summary>
        public string Name;

        /// <summary>
        /// _moduleNr
        /// </summary>
        public int ModuleNr;

        /// <summary>
        /// _parent
        /// </summary>
        protected PQUInfo parent;

        /// <summary>
        /// _children
        /// </summary>
        protected List<PQUInfo> children;

        #endregion

        /// <summary>
        /// Gets the PQU grid info that stored in the tree.
        /// </summary>
        /// <returns>Return the <see cref="PQUGridInfo"/> class.</returns>
        public abstract PQUGridInfo GetGridInfo();

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        protected PQUInfo(PQUInfo parent, string name, int moduleNr)
        {
            // Children must exist before the node can be found, and registering with the parent
            // here means a node is in the tree as soon as it is constructed.
            this.children = new List<PQUInfo>();
            if (parent != null)
            {
                // The child is added to the parent before its own fields are set, so a parent
                // walking children during construction would see empty Name and zero ModuleNr.
                parent.AddChild(this);
            }
            this.parent = parent;
            this.Name = name;
            this.ModuleNr = moduleNr;
        }

        /// <summary>
        /// Gets the device info.
        /// </summary>
        public PQUDeviceInfo DeviceInfo
        {
            get
            {
                // Walks up parent links until a device node is found; a tree without a device at
                // the top returns null.
                if (this is PQUDeviceInfo)
                {
                    return this as PQUDeviceInfo;
                }
                else if (parent != null)
                {
                    return this.parent.DeviceInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// Add a soft info.
        /// </summary>
        /// <param name="softInfo">The soft info.</param>
        private void AddChild(PQUInfo softInfo)
        {
            this.children.Add(softInfo);
        }

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <param name="moduleNr">The module NR.</param>
        /// <returns></returns>
        public PQUInfo GetInfo(int moduleNr)
        {
            // Depth-first search returning the first match, so if module numbers repeat, the node
            // nearer this one in child order wins.
            if (moduleNr == ModuleNr)
            {
                return this;
            }
            else
            {
                foreach (var child in this.children)
                {
                    PQUInfo result = child.GetInfo(moduleNr);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <param name="pquStandard">The standard type.</param>
        /// <param name="pquStandardGroup">The standard group.</param>
        /// <returns></returns>
        public virtual PQUInfo GetInfo(PQUStandard pquStandard, PQUStandardSignalGroup pquStandardGroup)
        {
            // The base class never matches itself; only overrides in subclasses can answer this
            // query, and the first non-null child result is returned.
            foreach (var child in this.children)
            {
                PQUInfo result = child.GetInfo(pquStandard, pquStandardGroup);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the harmonic infos.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public virtual List<PQUFunctionHarmonicInfo> GetHarmonicInfos(PQUInput input)
        {
            // Results from all children are concatenated in child order; a node with no children
            // returns an empty list, never null.
            List<PQUFunctionHarmonicInfo> harmonicInfos = new List<PQUFunctionHarmonicInfo>();
            foreach (var child in this.children)
            {
                harmonicInfos.AddRange(child.GetHarmonicInfos(input));
            }
            return harmonicInfos;
        }

        /// <summary>
        /// Gets the phasor infos.
        /// </summary>
        /// <returns></returns>
        public virtual List<PQUFunctionPhasorInfo> GetPhasorInfos()
        {
            List<PQUFunctionPhasorInfo> phasorInfos = new List<PQUFunctionPhasorInfo>();
            foreach (var child in this.children)
            {
                phasorInfos.AddRange(child.GetPhasorInfos());
            }
            return phasorInfos;
        }

        /// <summary>
        /// Gets the power infos.
        /// </summary>
        /// <returns></returns>
        public virtual List<PQUFunctionPowerInfo> GetPowerInfos()
        {
            List<PQUFunctionPowerInfo> powerInfo = new List<PQUFunctionPowerInfo>();
            foreach (var child in this.children)
            {
                powerInfo.AddRange(child.GetPowerInfos());
            }
            return powerInfo;
        }

        /// <summary>
        /// Gets the symmetry infos.
        /// </summary>
        /// <returns></returns>
        public virtual List<PQUFunctionSymmetryInfo> GetSymmetryInfos()
        {
            List<PQUFunctionSymmetryInfo> symmetryInfos = new List<PQUFunctionSymmetryInfo>();
            foreach (var child in this.children)
            {
                symmetryInfos.AddRange(child.GetSymmetryInfos());
            }
            return symmetryInfos;
        }

        /// <summary>
        /// Gets the common PQU module NR ancester.
        /// </summary>
        /// <param name="moduleNrs">The module NRS.</param>
        /// <returns></returns>
        public PQUInfo GetCommonAncesterInfo(List<int> moduleNrs)
        {
            // Module numbers not found under this node are skipped; if none are found, null is
            // returned. An empty list also returns null.
            PQUInfo result = null;
            for (int i = 0; i < moduleNrs.Count; i++)
            {
                int moduleNr = moduleNrs[i];
                PQUInfo moduleInfo = GetInfo(moduleNr);
                if (moduleInfo != null)
                {
                    if (result == null)
                    {
                        result = moduleInfo;
                    }
                    else
                    {
                        // The running ancestor is narrowed one module at a time, so the result
                        // covers every found module.
                        result = GetCommonAncesterHelp(result, moduleInfo);
                    }
                    // Once two modules share no ancestor, no later module can fix it, so the
                    // search stops early.
                    if (result == null)
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the common PQU module NR ancester help method.
        /// </summary>
        /// <param name="info1">The info1.</param>
        /// <param name="info2">The info2.</param>
        /// <returns></returns>
        public PQUInfo GetCommonAncesterHelp(PQUInfo info1, PQUInfo info2)
        {
            // Checks containment first so that a node which is itself an ancestor of the other is
            // returned directly.
            if (info1 == info2)
            {
                return info1;
            }
            if (info1.ContainsModuleNr(info2.ModuleNr))
            {
                return info1;
            }
            if (info2.ContainsModuleNr(info1.ModuleNr))
            {
                return info2;
            }
            // Both nodes step up one level together. This only meets the true common ancestor when
            // the first tries are made at matching depths; containment checks at each level catch
            // the uneven cases.
            if (info1.parent != null && info2.parent != null)
            {
                return GetCommonAncesterHelp(info1.parent, info2.parent);
            }
            return null;
        }

        /// <summary>
        /// Determines whether contains a module NR.
        /// </summary>
        /// <param name="moduleNr">The module NR.</param>
        /// <returns></returns>
        public bool ContainsModuleNr(int moduleNr)
        {
            // Searches only this node and its descendants, not its ancestors.
            return GetInfo(moduleNr) != null;
        }
    }

    ///<summary>
    /// PQUDeviceInfo stores the information of a device
    /// </summary>
    [Serializable]
    public class PQUDeviceInfo : PQUInfo
    {
        #region variables

        /// <summary>
        /// _gridFrequency
        /// </summary>
        private PQUGridFrequency gridFrequency;

        /// <summary>
        /// _customFrequency
        /// </summary>
        private float gridFrequencyCustomValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUDeviceInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        /// <param name="gridFrequency">The grid frequency.</param>
        /// <param name="gridFrequencyCustomValue">The grid frequency custom value.</param>
        public PQUDeviceInfo(string name, int moduleNr, PQUGridFrequency gridFrequency, float gridFrequencyCustomValue)
            : base(null, name, moduleNr)
        {
            // The frequency is kept on the device so every grid and calculation module below can
            // read it through DeviceInfo.
            this.gridFrequency = gridFrequency;
            this.gridFrequencyCustomValue = gridFrequencyCustomValue;
        }

        /// <summary>
        /// Gets the grid frequency.
        /// </summary>
        /// <value>The grid frequency.</value>
        public PQUGridFrequency GridFrequency
        {
            get { return gridFrequency; }
        }

        /// <summary>
        /// Gets the grid frequency custom value.
        /// </summary>
        /// <value>The grid frequency custom value.</value>
        public float GridFrequencyCustomValue
        {
            get { return gridFrequencyCustomValue; }
        }

        /// <summary>
        /// Gets the first grid info.
        /// </summary>
        /// <returns></returns>
        public PQUGridInfo GetFirstGridInfo()
        {
            // The first child is expected to be the grid; if it is some other type, the as cast
            // returns null instead of throwing.
            if (children.Count == 0)
            {
                return null;
            }
            return this.children[0] as PQUGridInfo;
        }

        /// <summary>
        /// Gets the grid PQU module info
        /// </summary>
        /// <returns>Returns the grid PQU module info.</returns>
        public override PQUGridInfo GetGridInfo()
        {
            return GetFirstGridInfo();
        }
    }

    /// <summary>
    /// The definition of a PQU softsensor info.
    /// </summary>
    [Serializable]
    public abstract class PQUSoftInfo : PQUInfo
    {
       
        /// <summary>
        /// Initializes a new instance of the <see cref="PQUSoftInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        public PQUSoftInfo(PQUInfo parent, string name, int moduleNr)
            : base(parent, name, moduleNr)
        {
        }
    }

    /// <summary>
    /// PQUGridInfo stores the information of a grid
    /// </summary>
    [Serializable]
    public class PQUGridInfo : PQUSoftInfo
    {
        /// <summary>
        /// PQU grid type
        /// </summary>
        public PQUGridType GridType;

        /// <summary>
        /// The voltage level.
        /// </summary>
        public PQUVoltageLevel VoltageLevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUGridInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        public PQUGridInfo(PQUDeviceInfo parent, string name, int moduleNr)
            : base(parent, name, moduleNr)
        { 
        }

        /// <summary>
        /// Gets the grid PQU module info
        /// </summary>
        /// <returns>Returns the grid PQU module info.</returns>
        public override PQUGridInfo GetGridInfo()
        {
            // A grid is its own grid info, which ends the upward search for callers that ask any
            // node.
            return this;
        }
    }

    /// <summary>
    /// PQUCalcInfo stores the information of a calculation module
    /// </summary>
    [Serializable]
    public class PQUCalcInfo : PQUSoftInfo
    {
        /// <summary>
        /// The function infos of this calculation module.
        /// </summary>
        public List<PQUFunctionInfo> FunctionInfos;

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUCalcInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public PQUCalcInfo(PQUGridInfo parent, string name, int moduleNr)
            : base(parent, name, moduleNr)
        {
            // Function infos register themselves into this list from their own constructor, so it
            // must exist before any is created.
            this.FunctionInfos = new List<PQUFunctionInfo>();
        }

        /// <summary>
        /// Gets the grid info.
        /// </summary>
        /// <value>The grid info.</value>
        public PQUGridInfo GridInfo
        {
            // Null if the parent is not a grid, e.g. when the module was built with a null parent.
            get { return this.parent as PQUGridInfo; }
        }

        /// <summary>
        /// Gets the harmonic infos.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public override List<PQUFunctionHarmonicInfo> GetHarmonicInfos(PQUInput input)
        {
            List<PQUFunctionInfo> harmonicInfos;
            // NotSpecified acts as a wildcard and returns every harmonic function of this module
            // regardless of input.
            if (input == PQUInput.NotSpecified)
            {
                // Overrides the tree walk: a calculation module reports its own function infos and
                // does not descend into children.
                harmonicInfos = this.FunctionInfos.FindAll(x => x is PQUFunctionHarmonicInfo);
            }
            else
            {
                harmonicInfos = this.FunctionInfos.FindAll(x => x is PQUFunctionHarmonicInfo && (x as PQUFunctionHarmonicInfo).Input == input);
            }
            List<PQUFunctionHarmonicInfo> result = new List<PQUFunctionHarmonicInfo>();
            foreach (var item in harmonicInfos)
            {
                result.Add(item as PQUFunctionHarmonicInfo);
            }
            return result;
        }

        /// <summary>
        /// Gets the phasor infos.
        /// </summary>
        /// <returns></returns>
        public override List<PQUFunctionPhasorInfo> GetPhasorInfos()
        {
            List<PQUFunctionInfo> phasorInfos = this.FunctionInfos.FindAll(x => x is PQUFunctionPhasorInfo);
            List<PQUFunctionPhasorInfo> phasorInfosCast = new List<PQUFunctionPhasorInfo>();
            foreach (var item in phasorInfos)
            {
                phasorInfosCast.Add(item as PQUFunctionPhasorInfo);
            }
            return phasorInfosCast;
        }

        /// <summary>
        /// Gets the power infos.
        /// </summary>
        /// <returns></returns>
        public override List<PQUFunctionPowerInfo> GetPowerInfos()
        {
            List<PQUFunctionInfo> powerInfos = this.FunctionInfos.FindAll(x => x is PQUFunctionPowerInfo);
            List<PQUFunctionPowerInfo> powerInfosCast = new List<PQUFunctionPowerInfo>();
            foreach (var item in powerInfos)
            {
                powerInfosCast.Add(item as PQUFunctionPowerInfo);
            }
            return powerInfosCast;
        }

        /// <summary>
        /// Gets the symmetry infos.
        /// </summary>
        /// <returns></returns>
        public override List<PQUFunctionSymmetryInfo> GetSymmetryInfos()
        {
            List<PQUFunctionInfo> symmetryInfos = this.FunctionInfos.FindAll(x => x is PQUFunctionSymmetryInfo);
            List<PQUFunctionSymmetryInfo> symmetryInfosCast = new List<PQUFunctionSymmetryInfo>();
            foreach (var item in symmetryInfos)
            {
                symmetryInfosCast.Add(item as PQUFunctionSymmetryInfo);
            }
            return symmetryInfosCast;
        }

        /// <summary>
        /// Gets the grid PQU module info
        /// </summary>
        /// <returns>Returns the grid PQU module info.</returns>
        public override PQUGridInfo GetGridInfo()
        {
            return GridInfo;
        }
    }

    /// <summary>
    /// PQUSpectrumRelatedModuleInfo stores the information of a spectrum related calculation module
    /// </summary>
    [Serializable]
    public class PQUSpectrumRelatedModuleInfo : PQUCalcInfo
    {
        /// <summary>
        /// _isRelative
        /// </summary>
        public bool IsRelative;

        /// <summary>
        /// _mainPQUInput
        /// </summary>
        public PQUInput Input;

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUSpectrumRelatedModuleInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        /// <param name="bIsRelative">if set to <c>true</c> [b is relative].</param>
        public PQUSpectrumRelatedModuleInfo(PQUGridInfo parent, string name, int moduleNr, bool bIsRelative)
            : base(parent, name, moduleNr)
        {
            // Without an explicit main input, NotSpecified makes THD lookups consider all harmonic
            // functions.
            this.IsRelative = bIsRelative;
            this.Input = PQUInput.NotSpecified;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUSpectrumRelatedModuleInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="moduleNr">The module NR.</param>
        /// <param name="bIsRelative">if set to <c>true</c> [b is relative].</param>
        /// <param name="mainPQUInput">The main PQU input.</param>
        public PQUSpectrumRelatedModuleInfo(PQUGridInfo parent, string name, int moduleNr, bool bIsRelative, PQUInput mainPQUInput)
            : base(parent, name, moduleNr)
        {
            this.IsRelative = bIsRelative;
            this.Input = mainPQUInput;
        }
        
        /// <summary>
        /// Gets the harmonic infos.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public override List<PQUFunctionHarmonicInfo> GetHarmonicInfos(PQUInput input)
        {
            // Sorting puts functions of this module's own relative or absolute kind first;
            // List.Sort is unstable, so order within a kind may change.
            List<PQUFunctionHarmonicInfo> harmonicInfos = base.GetHarmonicInfos(input);
            harmonicInfos.Sort(delegate(PQUFunctionHarmonicInfo x, PQUFunctionHarmonicInfo y)
            {
                return Sort(x, y, this.IsRelative);
            });
            return harmonicInfos;
        }

        /// <summary>
        /// Gets the THD limit.
        /// </summary>
        /// <returns></returns>
        public double GetTHDLimit()
        {
            // Uses the unsorted base list and returns the first THD limit that has been set; NaN
            // means none is set.
            foreach (var item in base.GetHarmonicInfos(this.Input))
            {
                double thdLimit = item.GetTHDLimit();
                if (!double.IsNaN(thdLimit))
                {
                    return thdLimit;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Sorts the specified info1.
        /// </summary>
        /// <param name="info1">The info1.</param>
        /// <param name="info2">The info2.</param>
        /// <returns></returns>
        private static int Sort(PQUFunctionHarmonicInfo info1, PQUFunctionHarmonicInfo info2, bool bIsRelative)
        {
            // Equal kinds compare as equal, so the comparer only splits relative from absolute
            // functions.
            if (info1.IsRelative == info2.IsRelative)
            {
                return 0;
            }

            // A relative module orders relative functions before absolute ones; an absolute module
            // does the reverse.
            if (bIsRelative)
            {
                if (info1.IsRelative)
                {
                    return 0 - 1;
                }
                if (info2.IsRelative)
                {
                    return 1;
                }
            }
            else
            {
                if (info1.IsRelative)
                {
                    return 1;
                }
                if (info2.IsRelative)
                {
                    return 0 - 1;
                }
            }
            return 0;
        }
    }
}
