/*
 * Assigns each toolbox view type name to one of a fixed set of display categories. A static
 * dictionary maps known type names to shared Category instances. Two of those names come from the
 * plugin view type constants of the command button and label view objects. Categorize looks a name
 * up and falls back to the Plugins category for anything not listed. Categories gives the toolbox
 * its category list, which leaves out Invisible and Web.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Client.View.Plr.ViewObjects.Label;

namespace qualelia.Client.View.Plr.Designer.Toolbox.ControlCategorization
{
  internal class Categorizer
  {
    /// <summary>
    /// These fields are shared instances that the dictionary and Categories hand out as they are,
    /// so categories can be compared by reference. The dictionary captures the objects at type
    /// initialization, so reassigning a field later would not change the dictionary's entries.
    /// </summary>
    public static Category ViewsCategory = new Category { Name = "Views", DisplayText = Properties.Resources.Categorizer_ViewsCategory_Views};
    public static Category InputsCategory = new Category { Name = "Inputs", DisplayText = Properties.Resources.Categorizer_InputsCategory_Input_Elements};
    public static Category DisplaysCategory = new Category { Name = "Displays", DisplayText = Properties.Resources.Categorizer_DisplaysCategory_Display_Elements};
    public static Category VisualsCategory = new Category { Name = "Visuals", DisplayText = Properties.Resources.Categorizer_VisualsCategory_Visuals_Layout };
    public static Category PluginsCategory = new Category { Name = "Plugins", DisplayText = Properties.Resources.Categorizer_PluginsCategory_Plugins };
    public static Category InvisibleCategory = new Category { Name = "Invisible", DisplayText = Properties.Resources.Categorizer_InvisibleCategory_Invisible };
    public static Category WebCategory = new Category { Name = "Web", DisplayText = Properties.Resources.Categorizer_WebCategory_Web};

    /// <summary>
    /// Keys use the default case-sensitive string comparer, so "checkbox" would not match
    /// "CheckBox" and would land in Plugins. A repeated key in this initializer makes Add throw
    /// while the type initializes.
    /// </summary>
    private static readonly IDictionary<string, Category> categorization = new Dictionary<string, Category>
    {
      { "FlatnessRotorView", ViewsCategory },
      { "FlexibleDiagramView", ViewsCategory },
      { "CamView", ViewsCategory },
      { "FFTView", ViewsCategory },
      { "OrbitView", ViewsCategory },
      { "CircleView", ViewsCategory },
      { "CycleView", ViewsCategory },
      { "HdTrendGraph", ViewsCategory },
      { "OfflineGraphManager", ViewsCategory },
      { "PQU phasor diagram", ViewsCategory },
      { "FlexibleDiagramViewPQU", ViewsCategory },
      { "ScopeView", ViewsCategory },
      { "RotorView", ViewsCategory },
      { "TrendGraph", ViewsCategory },
      { "EventTable", ViewsCategory },
      { "HDTimeAxis", ViewsCategory },
      { "WatchWindow", ViewsCategory },

      { "SignalTreeControl", ViewsCategory },

      { CommandButtonViewObject.PluginViewType, InputsCategory },
      { "CheckBox", InputsCategory },
      { "InputComboBox", InputsCategory },
      { "RadioButtonStrip", InputsCategory },
      { "Slider", InputsCategory },
      { "Switch", InputsCategory },
      { "TextInput", InputsCategory },
      { "FileScanner", InputsCategory },
      { "FileSelector", InputsCategory },

      { LabelViewObject.PluginViewType, DisplaysCategory },
      { "NStateLabel", DisplaysCategory },
      { "NStatePicture", DisplaysCategory },
      { "GaugePanel", DisplaysCategory },
      { "DigiMeter", DisplaysCategory },
      { "TextDigiMeter", DisplaysCategory },

      { "Shape", VisualsCategory },
      { "Svg", VisualsCategory },
      { "SimplePicture", VisualsCategory },
      { "TabbedLayouts", VisualsCategory },

      { "WebBrowser", WebCategory },

      { "Group", InvisibleCategory },
    };

    /// <summary>
    /// A new read-only list is built on every access. Invisible and Web are not in it, so views
    /// categorized there have no matching entry in this list.
    /// </summary>
    public IList<Category> Categories => new List<Category>
    {
      ViewsCategory, InputsCategory,DisplaysCategory, VisualsCategory, PluginsCategory
    }.AsReadOnly();

    /// <summary>
    /// Example: "Slider" returns InputsCategory, while an unlisted name such as "MyGauge" returns
    /// PluginsCategory. A null viewType makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public Category Categorize(string viewType)
    {
      if (categorization.TryGetValue(viewType, out var category))
      {
        return category;
      }

      return PluginsCategory;
    }
  }

  /// <summary>
  /// Category has no equality override, so two categories match only when they are the same
  /// instance.
  /// </summary>
  internal class Category
  {
    public string Name { get; set; }

    public string DisplayText { get; set; }
  }
}
