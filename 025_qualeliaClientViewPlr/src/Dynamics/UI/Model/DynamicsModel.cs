using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.Dynamics.UI.Model
{
  /// <summary>
  /// The model for all changed which are relevant to the Dynamics user interface.
  /// If you change anything which needs to be used in the Dynamics user interface, then notify the model.
  /// </summary>
  public class DynamicsModel
  {
    private Dynamic selectedDynamic;
    private DynamicProgress dynamicProgress = new DynamicProgress();

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicsModel"/> class.
    /// </summary>
    public DynamicsModel(PlrView plrView)
    {
      StateManager = new QPanelStateManager(plrView);

      // Only Dynamics present at this moment can be used; an object initializer assigns the list
      // after this runs, so defaults from that list are not applied here.
      ApplyDefaultStates();
    }

    /// <summary>
    /// Gets the state manager.
    /// </summary>
    /// <value>
    /// The state manager.
    /// </value>
    public QPanelStateManager StateManager { get; }

    /// <summary>
    /// Gets or sets the dynamics.
    /// </summary>
    /// <value>
    /// The dynamics.
    /// </value>
    public List<Dynamic> Dynamics { get; set; } = new List<Dynamic>
    {
      new Dynamic
      {
        Name = Resources.NewDynamic
      }
    };

    /// <summary>
    /// Gets or sets the selected dynamic.
    /// </summary>
    /// <value>
    /// The selected dynamic.
    /// </value>
    public Dynamic SelectedDynamic
    {
      get => selectedDynamic;
      set
      {
        // Setting the same dynamic again raises nothing.
        if(value == selectedDynamic)
        {
          return;
        }

        selectedDynamic = value;
        // Clearing the selection raises the event too, so listeners stop showing the removed
        // dynamic.
        OnSelectedDynamicChanged();
      }
    }

    /// <summary>
    /// Gets or sets the dynamic progress.
    /// </summary>
    /// <value>
    /// The dynamic progress.
    /// </value>
    public DynamicProgress DynamicProgress
    {
      get => dynamicProgress;
      set
      {
        // Raised on every assignment, even when the value is the same; listeners evaluate the
        // dynamic again each time.
        dynamicProgress = value;
        OnDynamicProgressChanged();
      }
    }

    /// <summary>
    /// Gets the selected frame.
    /// </summary>
    /// <value>
    /// The selected frame.
    /// </value>
    public Frame SelectedFrame
    {
      get
      {
        if(SelectedDynamic == null)
        {
          return null;
        }

        // Index below zero means the default state before any frame; an index past the end also
        // yields null.
        if(DynamicProgress.FrameIndex < 0 || DynamicProgress.FrameIndex >= SelectedDynamic.Frames.Count)
        {
          return null;
        }

        return SelectedDynamic.Frames[DynamicProgress.FrameIndex];
      }
    }

    /// <summary>
    /// Occurs when one or more dynamics have changed.
    /// </summary>
    public event EventHandler DynamicsChanged;

    /// <summary>
    /// Occurs when the selected dynamic has changed.
    /// </summary>
    public event EventHandler SelectedDynamicChanged;

    /// <summary>
    /// Occurs when the <see cref="SelectedDynamic" /> has changed its views or properties.
    /// </summary>
    public event EventHandler ViewsOrPropertiesChanged;

    /// <summary>
    /// Occurs when the <see cref="DynamicProgress" /> of the <see cref="SelectedDynamic" /> has changed.
    /// </summary>
    public event EventHandler DynamicProgressChanged;

    /// <summary>
    /// Occurs when the dynamics are saved.
    /// </summary>
    public event EventHandler DynamicsSaved;

    /// <summary>
    /// Occurs when the dynamics are cancelled.
    /// </summary>
    public event EventHandler DynamicsCancelled;

    /// <summary>
    /// Creates a new dynamic at the end of the <see cref="Dynamics"/>, fire the <see cref="DynamicsChanged"/> event and select the new dynamic.
    /// </summary>
    public void CreateDynamic()
    {
      // Uses the count, not a free number, so names can repeat after removals, e.g. 3 dynamics
      // give the suffix " 3".
      string name = this.Dynamics.Count > 0 ? Resources.NewDynamic + " " + this.Dynamics.Count : Resources.NewDynamic;
      Dynamic newDynamic = new Dynamic { Name = name, Enabled = true };

      this.Dynamics.Add(newDynamic);
      OnDynamicsChanged();

      // select the new dynamic
      SelectedDynamic = this.Dynamics.Find(d => d.Id == newDynamic.Id);
    }

    /// <summary>
    /// Removes the specified dynamic. Raises the <see cref="DynamicsChanged"/> event.
    /// If the specified dynamic is the <see cref="SelectedDynamic"/>, then <see cref="SelectedDynamic"/> is reset to <c>null</c>.
    /// </summary>
    public void RemoveDynamic(Dynamic dynamic)
    {
      this.Dynamics.Remove(dynamic);
      if(SelectedDynamic == dynamic)
      {
        SelectedDynamic = null;
      }

      OnDynamicsChanged();
    }

    /// <summary>
    /// Updates the property value of the specified placeholder instance for the current <see cref="SelectedDynamic" />.
    /// </summary>
    /// <param name="pi">The placeholder instance.</param>
    /// <param name="value">The value.</param>
    public void UpdatePropertyValue(PlaceholderInstance pi, object value)
    {
      SelectedDynamic.UpdatePropertyValue(pi, value);
    }

    /// <summary>
    /// Adds the specified placeholder instance for the current <see cref="SelectedDynamic" /> and initialize all frames with the specified initial value.
    /// </summary>
    /// <param name="pi">The placeholder instance.</param>
    /// <param name="initialValue">The initial value.</param>
    public void AddPlaceholder(PlaceholderInstance pi, object initialValue)
    {
      SelectedDynamic.AddPlaceholder(pi, initialValue);
    }

    /// <summary>
    /// Updates the property value of the specified placeholder instance for the specified frame.
    /// </summary>
    /// <param name="pi">The placeholder instance.</param>
    /// <param name="value">The value.</param>
    /// <param name="f">The frame.</param>
    public void UpdatePropertyValue(PlaceholderInstance pi, object value, Frame f)
    {
      // A frame with no slot for this placeholder is left unchanged.
      FramePlaceholder fp = f.FindFramePlaceholderByGuid(pi.Id);
      if(fp != null)
      {
        fp.Property.Value = value;
      }
    }

    /// <summary>
    /// Gets the property models by collecting the placeholder instances from the selected dynamic.
    /// </summary>
    /// <param name="plrView">The plr view.</param>
    /// <returns>A list of <see cref="PlaceholderInstance" />s where each one represents the current state.</returns>
    public List<PlaceholderInstance> GetPropertyModels(PlrView plrView)
    {
      if(SelectedDynamic == null)
      {
        return new List<PlaceholderInstance>();
      }

      return new List<PlaceholderInstance>(SelectedDynamic.Placeholders.Elements);
    }

    /// <summary>
    /// Notifies that the dynamics were changed.
    /// </summary>
    public void OnDynamicsChanged()
    {
      DynamicsChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Notifies that the selected dynamics were changed.
    /// </summary>
    public void OnSelectedDynamicChanged()
    {
      SelectedDynamicChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Notifies that the dynamic progress has changed.
    /// </summary>
    public void OnDynamicProgressChanged()
    {
      DynamicProgressChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Notifies that the view or the properties were changed.
    /// </summary>
    public void OnViewOrPropertiesChanged()
    {
      ViewsOrPropertiesChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Removes the specified placeholder instance.
    /// This causes the <see cref="SelectedDynamic" /> to update its values and fire result events.
    /// </summary>
    /// <param name="pi">The placeholder instance.</param>
    /// <remarks>
    /// To update all placeholder instances, this method temporarily sets the current <see cref="DynamicProgress"/> to default progress (before frame zero).
    /// After this operation the stored <see cref="DynamicProgress"/> is restored again and the required events are raised again.
    /// This causes the views to update twice whereby the second update uses the actual <see cref="DynamicProgress"/> (e.g. in case a simulator window is visible).
    /// </remarks>
    public void RemovePlaceholder(PlaceholderInstance pi)
    {
      DynamicProgress tmpDynamicProgress = DynamicProgress;
      // Moving to the default progress first resets views to their defaults before the placeholder
      // goes away, so none keeps a value from a frame.
      DynamicProgress = new DynamicProgress();

      SelectedDynamic?.RemovePlaceholder(pi);
      OnViewOrPropertiesChanged();

      DynamicProgress = tmpDynamicProgress;
      OnViewOrPropertiesChanged();
    }

    /// <summary>
    /// Adds the specified frame to the selected dynamic.
    /// </summary>
    /// <param name="i">The index.</param>
    /// <param name="frame">The frame.</param>
    public void AddFrame(int i, Frame frame)
    {
      SelectedDynamic.Frames.Insert(i, frame);
      // The field is set directly, so no progress event is raised and no frame values are applied
      // here.
      this.dynamicProgress = new DynamicProgress { FrameIndex = i, FrameProgress = 0 };
    }

    /// <summary>
    /// Saves the model.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
    public void OnDynamicsSaved(object sender, EventArgs eventArgs)
    {
      DynamicsSaved?.Invoke(sender, eventArgs);
    }

    /// <summary>
    /// Rejects the model.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
    public void OnDynamicsCancelled(object sender, EventArgs eventArgs)
    {
      DynamicsCancelled?.Invoke(sender, eventArgs);
    }

    /// <summary>
    /// Determines whether the specified dynamic object are the same
    /// </summary>
    /// <param name="local">The locale dynamic.</param>
    /// <param name="other">The other dynamic.</param>
    /// <returns>
    /// <c>true</c> if settings are the same; otherwise, <c>false</c>
    /// </returns>
    public static bool HasEqualDynamics(List<Dynamic> local, List<Dynamic> other)
    {
      // Lists are compared by name order, so order does not matter; duplicate names may be paired
      // either way.
      if(local.Count != other.Count)
      {
        return false;
      }

      List<Dynamic> localSorted = new List<Dynamic>(local);
      List<Dynamic> otherSorted = new List<Dynamic>(other);
      localSorted.Sort((x, y) => x.Name.CompareTo(y.Name));
      otherSorted.Sort((x, y) => x.Name.CompareTo(y.Name));

      for(int i = 0; i < localSorted.Count; i++)
      {
        Dynamic localDynamic = localSorted[i];
        Dynamic otherDynamic = otherSorted[i];
        if(!localDynamic.HasEqualSettings(otherDynamic))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Creates and stores the default states, based on current property values of each placeholder.
    /// </summary>
    public void CreateDefaultStates()
    {
      CreateDefaultStates(Dynamics);
    }

    /// <summary>
    /// Creates and stores the default states, based on current property values of each placeholder.
    /// </summary>
    /// <param name="dynamics">Collection of dynamics which default state should be stored.</param>
    public void CreateDefaultStates(List<Dynamic> dynamics)
    {
      QPanelState state = StateManager.GetState();

      foreach(Dynamic dynamic in dynamics)
      {
        // Disabled dynamics lose their defaults too and are skipped, so applying defaults never
        // touches their views.
        dynamic.DefaultStates.Clear();
        if(!dynamic.Enabled)
        {
          continue;
        }

        foreach(PlaceholderInstance instance in dynamic.Placeholders.Elements)
        {
          foreach(string viewId in instance.ViewIds.Elements.Select(x => x.ViewId))
          {
            // One entry per view collects every animated property of that view.
            QPanelViewState viewState = dynamic.DefaultStates.Find(x => x.ViewGuid.Guid == viewId);
            if(viewState == null)
            {
              viewState = new QPanelViewState();
              viewState.ViewGuid = new ViewGuidReference(viewId);
              dynamic.DefaultStates.Add(viewState);
            }

            object value = state.GetPropertyOfView(new ViewGuidReference(viewId), instance.PropertyName);
            // A property the view does not have is left out rather than stored as null.
            if(value != null)
            {
              viewState.Properties.Set(instance.PropertyName, value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the default states to the view.
    /// </summary>
    public void ApplyDefaultStates()
    {
      // Applied in list order; when two dynamics hold defaults for the same property, the later
      // one wins.
      foreach(Dynamic dynamic in Dynamics)
      {
        foreach(QPanelViewState state in dynamic.DefaultStates)
        {
          StateManager.ApplyStateForView(state);
        }
      }
    }

    /// <summary>
    /// Removes deleted views from placeholders.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    public void OnPlaceholderUpdated(object sender, EventArgs e)
    {
      foreach(Dynamic dyn in Dynamics)
      {
        dyn.OnPlaceholderUpdated(sender as PlrView);
      }
    }
  }
}
