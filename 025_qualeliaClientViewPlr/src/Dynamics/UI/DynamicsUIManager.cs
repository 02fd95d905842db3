using System;
using System.Linq;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Dynamics.UI.Model;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.Dynamics.UI
{
  /// <summary>
  /// Manages the Dynamics window and sets up everything that's required for a well working frame based interpolation based on q-panel settings.
  /// </summary>
  internal class DynamicsUIManager
  {
    /// <summary>
    /// The view that owns the designer whose Dynamics and Simulator windows this instance drives.
    /// </summary>
    private readonly PlrView plrView;

    private readonly DesignerWindowManager designerWindowManager;

    /// <summary>
    /// Shared by both windows; null whenever neither window holds it, so the next show builds a
    /// fresh copy of the saved dynamics.
    /// </summary>
    private DynamicsModel model;

    private QPanelAdapter qPanelAdapter;

    /// <summary>
    /// Creates a new instance for the specified <see cref="PlrView"/>.
    /// </summary>
    /// <param name="plrView">The plr view.</param>
    public DynamicsUIManager(PlrView plrView)
    {
      this.plrView = plrView;
      designerWindowManager = plrView.Designer.DesignerWindowManager;
      // Closing the last of the two windows is detected here and triggers the cleanup in
      // ResetDynamicsAndSimulatorWindow.
      designerWindowManager.DesignerWindowShownOrHidden += OnDesignerWindowShownOrHidden;
    }

    /// <summary>
    /// Toggles the dynamics window.
    /// When visible, the window is hidden.
    /// When hidden, it creates all required infrastructure (model, q-panel adapter, ...) and shows the dynamics window.
    /// </summary>
    public void ToggleDynamicsForm()
    {
      // Outside design mode both windows stay untouched, so a toggle does nothing.
      if(!plrView.Designer.IsInDesignMode)
      {
        return;
      }

      if(plrView.PlrManager.IsWindowVisible(DesignerWindowType.Dynamics))
      {
        plrView.PlrManager.HideWindow(DesignerWindowType.Dynamics);
      }
      else
      {
        ShowDynamicsForm();
      }
    }

    /// <summary>
    /// Shows the dynamics form and creates all required infrastructure.
    /// </summary>
    private void ShowDynamicsForm()
    {
      // The main design view is set before the model is built so the window is bound to this view.
      plrView.PlrManager.SetMainDesignPlrView(plrView);
      InitDynamicsForm();
      designerWindowManager.ShowWindow(plrView, DesignerWindowType.Dynamics);
    }

    /// <summary>
    /// Initialize the model, all required instances and assigns the dynamics window to the model.
    /// </summary>
    private void InitDynamicsForm()
    {
      // Reuses the existing model and adapter when one window is already open, so both windows
      // edit the same dynamics.
      CreateModelAndAdapter(plrView);

      designerWindowManager.DynamicsWindow.Model = model;
    }

    /// <summary>
    /// Toggles the simulator window.
    /// When visible, the window is hidden.
    /// When hidden, it creates all required infrastructure (model, q-panel adapter, ...) and shows the simulator window.
    /// </summary>
    public void ToggleSimulatorForm()
    {
      if(!plrView.Designer.IsInDesignMode)
      {
        return;
      }

      if(plrView.PlrManager.IsWindowVisible(DesignerWindowType.Simulator))
      {
        plrView.PlrManager.HideWindow(DesignerWindowType.Simulator);
      }
      else
      {
        ShowSimulatorForm();
      }
    }

    /// <summary>
    /// Shows the simulator form and creates all required infrastructure.
    /// </summary>
    private void ShowSimulatorForm()
    {
      plrView.PlrManager.SetMainDesignPlrView(plrView);
      StartSimulationMode();
      designerWindowManager.ShowWindow(plrView, DesignerWindowType.Simulator);
    }

    /// <summary>
    /// Starts the simulation mode by resetting to the default state, creating a model and adapter.
    /// </summary>
    private void StartSimulationMode()
    {
      CreateModelAndAdapter(plrView);
      designerWindowManager.SimulatorWindow.Model = model;
    }

    /// <summary>
    /// Restores the current state.
    /// Restores either the <see cref="Data.QPanelState.Frame" /> if <paramref name="bGoToDefaultState"/> is <c>true</c>, else the <see cref="Data.QPanelState.Simulation" /> is restored.
    /// </summary>
    /// <param name="bGoToDefaultState">The boolean flag which tells the type of state that's restored.</param>
    public void RestoreState(bool bGoToDefaultState)
    {
      // Another view's manager may own the simulator window now; restoring through its model would
      // change views that belong to someone else.
      if (designerWindowManager.SimulatorWindow.Model != model)
      {
        return;
      }

      if (bGoToDefaultState == true)
      {
        // A frame index of zero or more means a frame was previewed, so the recorded defaults are
        // written back; below zero nothing was previewed and the current look is recorded as the
        // defaults instead.
        if (designerWindowManager.SimulatorWindow?.Model?.DynamicProgress?.FrameIndex >= 0)
        {
          designerWindowManager.SimulatorWindow?.Model?.ApplyDefaultStates();
        }
        else
        {
          // Records defaults from the saved settings rather than the edited copy, because those
          // are what persist.
          designerWindowManager.SimulatorWindow?.Model?.CreateDefaultStates(plrView.DynamicManager.DynamicSettings.Dynamics);
        }
      }
      else
      {
        designerWindowManager.SimulatorWindow.ResetSimulation();
      }
    }

    /// <summary>
    /// Resets the dynamics a simulator window.
    /// This is called when both the Dynamics and Simulator window are not shown anymore.
    /// </summary>
    /// <param name="bGoToDefaultState">The boolean flag which tells the type of state that's restored.</param>
    public void ResetDynamicsAndSimulatorWindow(bool bGoToDefaultState)
    {
      // Restoring must happen before the adapter is disposed, because disposing stops change
      // tracking and drops the model.
      RestoreState(bGoToDefaultState);

      // reset both simulator and dynamics window if each are obsolete
      if(designerWindowManager.SimulatorWindow.Model == model)
      {
        designerWindowManager.SimulatorWindow.Model = null;
      }

      if(designerWindowManager.DynamicsWindow.Model == model)
      {
        designerWindowManager.DynamicsWindow.Model = null;
      }

      // Detaches all handlers and clears the model, so the next show starts again from the saved
      // settings.
      DisposeAdapter();
    }

    /// <summary>
    /// Updates the model and all required instances to the design windows.
    /// </summary>
    public void UpdateModelInDesignWindows()
    {
      // Creates nothing when model and adapter already exist; it only hands the shared model to
      // both windows.
      CreateModelAndAdapter(plrView);
      designerWindowManager.SimulatorWindow.Model = model;
      designerWindowManager.DynamicsWindow.Model = model;
    }

    private void SaveDynamic()
    {
      // Stores a copy of each edited dynamic, so later edits stay on the model until the next
      // save.
      plrView.DynamicManager.DynamicSettings.Dynamics = model.Dynamics.Select(dynamic => dynamic.Clone()).ToList();
    }

    private void CancelDynamic()
    {
      // Cloning keeps the discarded edits from sharing objects with the saved settings.
      model.Dynamics = plrView.DynamicManager.DynamicSettings.Dynamics.Select(dynamic => dynamic.Clone()).ToList();
      model.OnDynamicsChanged();
    }

    private void CreateModelAndAdapter(PlrView plrView)
    {
      if(model == null)
      {
        // Each dynamic is cloned, so edits stay on the model until a save copies them back.
        model = new DynamicsModel(plrView)
        {
          Dynamics = plrView.DynamicManager.DynamicSettings.Dynamics.Select(dynamic => dynamic.Clone()).ToList(),
        };
        model.DynamicsSaved += ModelOnDynamicsSaved;
        model.DynamicsCancelled += ModelOnDynamicsCancelled;
        // Subscribed once per model and unsubscribed in DisposeAdapter; subscribing again without
        // disposing would deliver each update twice.
        plrView.PlaceholdersUpdated1 += model.OnPlaceholderUpdated;
      }

      if(qPanelAdapter == null)
      {
        // The adapter records the current look as its baseline when it is built, so it must be
        // created after the model.
        qPanelAdapter = new QPanelAdapter(plrView, model);
      }
    }

    private void DisposeAdapter()
    {
      if(qPanelAdapter != null)
      {
        // Disposing unhooks the designer events; without it the old adapter would keep turning
        // edits into placeholders.
        qPanelAdapter.Dispose();
        qPanelAdapter = null;
      }

      if(model != null)
      {
        model.DynamicsSaved -= ModelOnDynamicsSaved;
        model.DynamicsCancelled -= ModelOnDynamicsCancelled;
        plrView.PlaceholdersUpdated1 -= model.OnPlaceholderUpdated;
        model = null;
      }
    }

    /// <summary>
    /// Called when designer window was shown or hidden.
    /// </summary>
    private void OnDesignerWindowShownOrHidden(object sender, EventArgs eventArgs)
    {
      // call cleanup if neither dynamics nor simulator window are visible
      if (!plrView.PlrManager.IsWindowVisible(DesignerWindowType.Dynamics)&&
          !plrView.PlrManager.IsWindowVisible(DesignerWindowType.Simulator))
      {
        // Passing true puts the panel back to its default look instead of leaving it at a
        // previewed frame.
        ResetDynamicsAndSimulatorWindow(true);
      }
    }

    private void ModelOnDynamicsSaved(object sender, EventArgs eventArgs)
    {
      SaveDynamic();
    }

    private void ModelOnDynamicsCancelled(object sender, EventArgs eventArgs)
    {
      CancelDynamic();
    }

    public void SaveDefaultStates()
    {
      model?.CreateDefaultStates();
    }

    public void ApplyDefaultStates()
    {
      model?.ApplyDefaultStates();
    }
  }
}
