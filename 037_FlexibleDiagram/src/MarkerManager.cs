/*
 * Keeps the marker settings and drives the interactive marker, an ItemCursor among AcManager's
 * items whose settings report IsInteractive. Moving the marker stores a new tick index, pins both
 * cursor positions of that item to the tick's base value, and applies the change through a
 * SettingsActions pass. The marker grid is refreshed only when it is visible. Static helpers add
 * an interactive marker at construction, or at load time when the loaded settings have none.
 */
using System;
using System.Drawing;
using System.Xml;

namespace FlexibleDiagram
{
  // container class for everything related to markers

  class MarkerManager
  {
    Manager manager;
    // <settings>

    MarkerSettings settings;

    // </settings>

    public MarkerManager(Manager manager)
    {
      this.manager = manager;
      settings = new MarkerSettings();
    }

    #region properties

    public bool UseOverlay
    {
      get
      {
        return false;
      }
    }

    public bool Enabled
    {
      get
      {
        return settings.Enabled;
      }
    }

    public int MarkerTickIndex
    {
      get
      {
        return settings.MarkerTickIndex;
      }
    }    

    #endregion

    /// <summary>
    /// Returns without touching actions when neither Enabled nor the tick index differs. Otherwise
    /// ms is cloned so later edits to it don't leak in, the grid is refreshed and a chart repaint
    /// is requested; toggling Enabled also asks for a full layout.
    /// </summary>
    public void ApplySettings(MarkerSettings ms, SettingsActions actions)
    {
      bool setChecked = (ms.Enabled != settings.Enabled);

      if (!setChecked && ms.MarkerTickIndex == settings.MarkerTickIndex
      ) return; // nothing to change

      settings = ms.Clone();

      manager.View.UpdateMarkerButton();

      if (manager.View.MarkerGrid.Visible)
        manager.View.MarkerGrid.UpdateValues();

      actions.invalidateChart = true;

      if (setChecked)
        actions.FullLayout = true;
    }

    public MarkerSettings CreateSettings()
    {
      return settings.Clone();
    }

    // xml save/load
    public void SaveToXml(XmlTextWriter xmlOut)
    {
      settings.SaveToXml(xmlOut);
    }

    #region moving main marker

    /// <summary>
    /// Does nothing without an interactive marker; top and bottom positions get the same static
    /// value, so both ends sit at the tick's base value.
    /// </summary>
    public void Update()
    {
      ItemCursor markerItem = GetMainMarker();

      if (markerItem == null)
        return;

      ItemCursorSettings markerSettings = markerItem.CreateSettings();
      double tickBaseValue = manager.AbManager.GetInteractiveTickBaseValue(settings.MarkerTickIndex);
      markerSettings.BotCursorPosition.SetStatic(tickBaseValue);
      markerSettings.TopCursorPosition.SetStatic(tickBaseValue);
      
      var actions = new SettingsActions(false);
      markerItem.ApplySettings(markerSettings, actions);
      manager.PerformActions(actions);

      if (manager.View.MarkerGrid.Visible)
      {
        manager.View.MarkerGrid.UpdateValues();
      }
    }

    public void Update(Graphics graphics)
    {
      Update();
    }

    public void PaintMarkers(Graphics graphics)
    {
    }

    #endregion

    #region main marker item

    /// <summary>
    /// Returns the first ItemCursor, in item order, whose settings are interactive, or null.
    /// </summary>
    public ItemCursor GetMainMarker()
    {
      foreach (IItem item in manager.AcManager.Items)
      {
        var markerItem = item as ItemCursor;
        if (markerItem != null && markerItem.CreateSettings().IsInteractive)
        {
          return markerItem;
        }
      }
      return null;
    }

    public static void AddInteractiveMarkerOnConstruction(AcManager acManager, AbManager abManager)
    {
      ItemCursorSettings markerSettings = GetInitialInteractiveMarkerSettings(abManager.CreateSettings());
      var markerItem = new ItemCursor(acManager.Manager, markerSettings);
      acManager.Items.Add(markerItem);
    }

    /// <summary>
    /// Works on settings only: the first interactive cursor found ends the search, and a new one is
    /// appended only when none exists, so loading never adds a second.
    /// </summary>
    public static void AddInteractiveMarkerOnLoad(AbSettings abSettings, AcSettings acSettings)
    {
      ItemCursorSettings markerSettings = null;
      foreach (IItemSettings itemSett in acSettings.ItemSettingsList)
      {
        var markerItem = itemSett as ItemCursorSettings;
        if (markerItem != null && markerItem.IsInteractive)
        {
          markerSettings = markerItem;
          break;
        }
      }
      if (markerSettings == null)
      {
        markerSettings = GetInitialInteractiveMarkerSettings(abSettings);
        acSettings.ItemSettingsList.Add(markerSettings);
      }
    }

    private static ItemCursorSettings GetInitialInteractiveMarkerSettings(AbSettings abSettings)
    {
      return new ItemCursorSettings(0, true)
      {
        Name = Properties.Resources.InteractiveMarker,
        XAxis = 0,
      };
    }

    /// <summary>
    /// Negative indices clamp to 0, e.g. -3 moves the marker to tick 0; the harmonic grid then
    /// focuses the same tick.
    /// </summary>
    public void MoveMainMarker(int newMarkerTickIndex)
    {
      settings.MarkerTickIndex = Math.Max(0, newMarkerTickIndex);
      Update();
      manager.View.HarmonicGrid.FocusTick(settings.MarkerTickIndex);
    }

    public void MoveMainMarkerToHarmonic(int harmonic)
    {
      int tickIndex = manager.AbManager.GetMarkerTickIndexWithHarmonic(harmonic);
      // A negative index is treated as not found and leaves the marker where it is.
      if (tickIndex < 0)
        return;
      this.MoveMainMarker(tickIndex);
    }

    #endregion
  }
}
