using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using qualelia.IoConfiguration.GUI.ViewModules;

namespace qualelia.IoConfiguration
{
    /// <summary>An assignment of a module link changed (old and new assignment; null for none).</summary>
    public delegate void IoChangedEventHandler(ModuleLink link, ModuleIoAssignment oldIos, ModuleIoAssignment newIos);

    /// <summary>
    /// The configured module a module link belongs to (ModuleLink.Mod), as the module pages show it: its links, its
    /// inputs and outputs (IOs, each on one of its links), its state (enabled, locked, placeholder) and the columns its
    /// grids show. SelectedIOType and KeyboardShiftPressed are the signal kind and Shift state of the last selection.
    /// </summary>
    public class Module
    {
        public static IoList.IO_Type SelectedIOType { get; set; }
        public static bool KeyboardShiftPressed { get; set; }

        /// <summary>An assignment of one of the module's links changed.</summary>
        public event IoChangedEventHandler Changed;
        /// <summary>The module's configuration changed (OnConfigChanged).</summary>
        public event EventHandler ConfigChanged;

        public string Name { get; set; } = "";
        public int ModuleNr { get; set; }
        public ModuleType ModuleType { get; set; }
        public IoList IOList { get; set; }
        public ModuleLink[] Links { get; set; } = new ModuleLink[0];
        public List<ModuleIO> IOs { get; } = new List<ModuleIO>();
        public bool Enabled { get; set; } = true;
        public bool Locked { get; set; }
        public bool IsPlaceholder { get; set; }
        public bool PrependModuleName { get; set; }
        public string Documentation { get; set; }
        public Image Image { get; set; }
        /// <summary>The columns of the analog and of the digital grid.</summary>
        public GridPropertyInfo[] IoProperties { get; set; } = new GridPropertyInfo[0];
        public GridPropertyInfo[] DigitalProperties { get; set; } = new GridPropertyInfo[0];

        public int ImageIndex => qualelia.Utility.ImageProvider.GetImageIndex(ModuleType);
        /// <summary>A module is valid when each of its links is placed on an interface.</summary>
        public bool IsValid => Links.All(l => l != null && l.Location.Value != 0);
        public bool IsReadOnly => Locked || IsPlaceholder;

        /// <summary>The configuration of a locked module, or of a module in a locked list, can't be changed.</summary>
        public bool IsConfigLocked()
        {
            return Locked || (IOList != null && IOList.ConfigLocked);
        }

        /// <summary>The analog inputs/outputs on the links of a kind; with the configuration locked only those in use.</summary>
        public ModuleIO[] GetNrIOs(IoList.IO_Type type, bool configLocked)
        {
            return Select(type, false, configLocked);
        }

        /// <summary>The number of links of a kind.</summary>
        public int GetNrIOs(IoList.IO_Type type)
        {
            return Links.Count(l => l.Type == type);
        }

        public ModuleIO[] GetNrDigitalIOs(IoList.IO_Type type, bool configLocked)
        {
            return Select(type, true, configLocked);
        }

        ModuleIO[] Select(IoList.IO_Type type, bool digital, bool configLocked)
        {
            return IOs.Where(io => io.Digital == digital && io.Link != null && io.Link.Type == type
                && (!configLocked || io.Link.IOAssignment != null)).ToArray();
        }

        /// <summary>The index-th link of a kind (null for none).</summary>
        public ModuleLink GetSubModule(IoList.IO_Type type, int index)
        {
            return Links.Where(l => l.Type == type).Skip(index).FirstOrDefault();
        }

        /// <summary>The digital grid's columns; output columns only for outputs.</summary>
        public GridPropertyInfo[] GetPropertiesExcept(IoList.IO_Type type)
        {
            return ForType(DigitalProperties, type);
        }

        public GridPropertyInfo[] GetIoPropertiesExcept(IoList.IO_Type type)
        {
            return ForType(IoProperties, type);
        }

        static GridPropertyInfo[] ForType(GridPropertyInfo[] properties, IoList.IO_Type type)
        {
            return properties.Where(p => type == IoList.IO_Type.IO_Digital_Out || !p.Name.StartsWith("Output")).ToArray();
        }

        /// <summary>Assigns a link anew and tells the pages.</summary>
        public void SetAssignment(ModuleLink link, ModuleIoAssignment assignment)
        {
            ModuleIoAssignment old = link.IOAssignment;
            link.IOAssignment = assignment;
            Changed?.Invoke(link, old, assignment);
        }

        public void OnConfigChanged()
        {
            ConfigChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
