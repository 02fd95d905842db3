/*
 * Keeps the selected dynamic in step with what the user does on the q-panel. When the designer
 * reports a change in dynamic edit mode, it compares the current panel state with a saved baseline
 * and turns each changed property into default states, placeholder values, frame values or a new
 * frame. In the other direction, model events rebuild the evaluator and, on a progress change,
 * write default or interpolated values back onto the views. The ignore flags hide the change
 * notifications this class triggers itself, and the baseline is retaken after every check and
 * every progress change so that only user edits show up as differences. Dispose removes the
 * designer subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using DevExpress.Data.Utils;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.Dynamics.UI.Model;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.Properties;
using qualelia.Logging;

namespace qualelia.Client.View.Plr.Dynamics.UI
{
  /// <summary>
  /// Respond to user interactions on the QPanel and updates models accordingly by placing or removing placeholders to the model.
  /// Checks when the properties are updated via the property browser, the designer or the simulator slider.
  /// </summary>
  public class QPanelAdapter : IDisposable
  {
    private readonly PlrView plrView;
    private readonly DynamicsModel model;
    private readonly IComponentChangeService changeService;
    private readonly BehaviorService behaviorService;
    private readonly DynamicQPanelInteraction dynamicQPanelInteraction;

    /// <summary>
    /// Baseline snapshot that CheckForChanges compares against; it is replaced after each check and
    /// each progress change.
    /// </summary>
    private QPanelState savedState;
    /// <summary>
    /// Rebuilt whenever the selected dynamic or its views or properties change, and null while no
    /// dynamic is selected.
    /// </summary>
    private DynamicEvaluator dynamicEvaluator;

    /// <summary>
    /// Set only while this class raises PropertiesApplied itself, so its own handler does not treat
    /// that as an edit.
    /// </summary>
    private bool ignorePropertiesApplied;
    /// <summary>
    /// Set while the evaluator is rebuilt or applied, so component changes made by that code are
    /// not recorded as user edits.
    /// </summary>
    private bool ignoreComponentChange;

    /// <summary>
    /// Creates a new instance for the specified <see cref="PlrView"/> and <see cref="DynamicsModel"/>.
    /// </summary>
    /// <param name="plrView">The plr view.</param>
    /// <param name="model">The model.</param>
    public QPanelAdapter(PlrView plrView, DynamicsModel model)
    {
      this.plrView = plrView;
      this.model = model;

      model.DynamicProgressChanged += ModelOnDynamicProgressChanged;
      model.ViewsOrPropertiesChanged += ModelOnViewsOrPropertiesChanged;
      model.SelectedDynamicChanged += ModelOnSelectedDynamicChanged;

      // The first snapshot is taken here, so the first edit is diffed against the panel as it was
      // when the adapter was created.
      savedState = model.StateManager.GetState();

      PlrDesigner designer = plrView.Designer;
      changeService = designer.DesignerHost.GetService<IComponentChangeService>();
      changeService.ComponentChanged += ChangeServiceOnComponentChanged;
      behaviorService = designer.DesignerHost.GetService<BehaviorService>();

      dynamicQPanelInteraction = new DynamicQPanelInteraction(plrView);

      plrView.Designer.PropertiesApplied += DesignerOnPropertiesApplied;
    }

    /// <summary>
    /// Unassigns this adapter from the plr.
    /// </summary>
    public void Dispose()
    {
      changeService.ComponentChanged -= ChangeServiceOnComponentChanged;
      plrView.Designer.PropertiesApplied -= DesignerOnPropertiesApplied;

      // The null-conditional is needed because the behavior service lookup in the constructor may
      // have returned nothing.
      behaviorService?.SyncSelection();
    }

    private void DesignerOnPropertiesApplied(object sender, EventArgs eventArgs)
    {
      if(ignorePropertiesApplied)
      {
        return;
      }

      if(!plrView.PlrManager.DynamicEditMode)
      {
        return;
      }

      CheckForChanges();
    }

    private void ChangeServiceOnComponentChanged(object sender, ComponentChangedEventArgs args)
    {
      if(ignoreComponentChange)
      {
        return;
      }

      if(!plrView.PlrManager.DynamicEditMode)
      {
        return;
      }

      CheckForChanges();
    }

    private void CheckForChanges()
    {
      if(model.SelectedDynamic == null)
      {
        return;
      }

      QPanelState state = model.StateManager.GetState();

      // The difference is keyed by property name, and each entry lists the views whose value
      // changed along with the new value.
      QPanelStateDifference differences = model.StateManager.Difference(savedState, state);

      if(differences.DifferingProperties.Count == 0)
      {
        // we set the state to the current state if it is 1. identical or 2. changes were made only to non-dynamic views
        savedState = state;
        return;
      }

      // if in edit mode, create default states first
      if(model.SelectedDynamic != null && model.DynamicProgress.FrameIndex < 0)
      {
        // A negative frame index means the progress sits before frame zero, so the edit becomes
        // part of the default states instead of any placeholder or frame, and the method returns
        // before touching placeholders.
        model.CreateDefaultStates();
        savedState = state;
        return;
      }

      foreach(KeyValuePair<string, List<ViewGuidReferenceAndValues>> propertyGuidValuesPair in differences.DifferingProperties)
      {
        if(propertyGuidValuesPair.Value.Count == 0)
        {
          continue;
        }

        string propertyName = propertyGuidValuesPair.Key;
        // Only the first view's new value is used for the whole property, so if views A and B both
        // changed, A's value is the one recorded.
        object newValue = propertyGuidValuesPair.Value[0].NewValue;
        IEnumerable<string> differingGuidStrings = propertyGuidValuesPair.Value.Select(x => x.GuidReference.Guid);

        HashSet<string> viewGuidsFoundInPlaceholders = new HashSet<string>();

        // examine existing placeholders
        List < PlaceholderInstance> matchingPlaceholderInstances = model.SelectedDynamic.Placeholders.Elements.FindAll(x => x.PropertyName == propertyName);
        foreach(PlaceholderInstance placeholderInstance in matchingPlaceholderInstances)
        {
          List<string> viewGuids = placeholderInstance.ViewIds.GetIds();

          // A placeholder is worth handling only if at least one of its views is among the changed
          // ones.
          if(viewGuids.Intersect(differingGuidStrings).Count() == 0)
          {
            continue; // only placeholders which contain changed viewGuids are of interest
          }

          // update property value in other views
          foreach(string otherViewId in viewGuids.Except(differingGuidStrings))
          {
            PlrViewInstance viewInstance = plrView.GetViewInstance(otherViewId);
            IView otherView = viewInstance?.View;
            if(otherView == null)
            {
              continue;
            }

            // Copies the new value onto the placeholder's unchanged views, so every view sharing
            // one placeholder keeps the same value; for example, if the placeholder covers A, B
            // and C and A changed, then B and C receive A's value.
            ViewPropertyModel ppm = new ViewPropertyModel(otherView, plrView);
            List<Property> properties = new List<Property>(ppm.Load());
            Property property = properties.Find(x => x.Descriptor.Name == propertyName);
            if(property == null)
            {
              continue;
            }

            property.Value = newValue;
            ppm.Save(properties);
          }

          // With no frame selected the value goes to the dynamic itself; otherwise only the
          // selected frame's matching placeholder is updated.
          if(model.SelectedFrame == null)
          {
            model.UpdatePropertyValue(placeholderInstance, newValue);
          }
          else
          {
            model.UpdatePropertyValue(placeholderInstance, newValue, model.SelectedFrame);
          }

          foreach(string viewGuid in viewGuids)
          {
            // Records every view this placeholder covers, so the later passes do not place them
            // again.
            viewGuidsFoundInPlaceholders.Add(viewGuid);
          }
        }

        // examine existing placeholders which may have matching property name but contain no view ids
        List<PlaceholderInstance> filteredPlaceholderInstances = plrView.PlaceholderInstances.FindAll(x => x.PropertyName == propertyName);
        // The second pass looks for a view-level placeholder whose view set exactly equals the
        // still unplaced views: unplaced {A,B} matches a placeholder with {A,B} but not one with
        // {A,B,C}.
        HashSet<string> uncheckedViews = new HashSet<string>(differingGuidStrings.Except(viewGuidsFoundInPlaceholders));
        if(uncheckedViews.Count > 0)
        {
          foreach(PlaceholderInstance placeholderInstance in filteredPlaceholderInstances)
          {
            HashSet<string> viewIdSet = new HashSet<string>(placeholderInstance.ViewIds.GetIds());
            if(uncheckedViews.SetEquals(viewIdSet))
            {
              model.AddPlaceholder(placeholderInstance, newValue);
              if(model.SelectedFrame == null)
              {
                model.UpdatePropertyValue(placeholderInstance, newValue);
              }
              else
              {
                model.UpdatePropertyValue(placeholderInstance, newValue, model.SelectedFrame);
              }
              foreach(string viewGuid in differingGuidStrings)
              {
                viewGuidsFoundInPlaceholders.Add(viewGuid);
              }
              break;
            }
          }
        }

        // examine existing placeholders which may have matching property name but contain view ids which have to be split
        foreach(string differingGuidString in differingGuidStrings.Except(viewGuidsFoundInPlaceholders))
        {
          foreach(PlaceholderInstance placeholderInstance in filteredPlaceholderInstances)
          {
            List<string> viewGuids = placeholderInstance.ViewIds.GetIds();
            // The third pass handles each remaining view on its own, taking the first placeholder
            // that covers only that view.
            if(viewGuids.Count == 1 && viewGuids[0] == differingGuidString)
            {
              model.AddPlaceholder(placeholderInstance, newValue);
              if(model.SelectedFrame == null)
              {
                model.UpdatePropertyValue(placeholderInstance, newValue);
              }
              else
              {
                model.UpdatePropertyValue(placeholderInstance, newValue, model.SelectedFrame);
              }
              viewGuidsFoundInPlaceholders.Add(differingGuidString);
              break;
            }
          }
        }

        // place missing placeholders
        foreach(string viewGuid in differingGuidStrings.Except(viewGuidsFoundInPlaceholders))
        {
          // Views that no existing placeholder matched get a fresh placeholder holding just that
          // view.
          PlaceholderInstance pi = plrView.CreatePlaceholder(propertyName);
          pi.ViewIds.Elements.Add(new ViewIdSetElement(viewGuid));
          model.AddPlaceholder(pi, newValue);
        }
      }

      // if in simulator mode, create new frames
      if(model.DynamicProgress.FrameProgress != 0.0)
      {
        // A nonzero frame progress means the position lies between frames, so the edit is kept as
        // a new frame whose value is interpolated at the current progress. AddFrame inserts it
        // after the current frame and moves progress onto it without raising
        // DynamicProgressChanged; for example, FrameIndex 2 with progress 0.4 inserts at index 3
        // and makes the progress {3, 0}.
        Frame f = new Frame
        {
          Value = model.SelectedDynamic.GetValueAtProgress(model.DynamicProgress), Name = Resources.Frame
        };
        model.AddFrame(model.DynamicProgress.FrameIndex+1, f);
      }

      // Prunes the placeholders' views and then lets every dynamic drop views that were removed
      // from the plr view.
      dynamicQPanelInteraction.PruneViewsInPlaceholders(model.SelectedDynamic.Placeholders.Elements);
      model.OnPlaceholderUpdated(plrView, EventArgs.Empty);

      // update frame placeholders from current state
      if(model.SelectedFrame != null)
      {
        // Replaces the selected frame's placeholders with ones built from the current placeholder
        // set, so a newly added placeholder also appears in that frame.
        List<FramePlaceholder> placeholders = dynamicQPanelInteraction.GetFramePlaceholders(model.SelectedDynamic.Placeholders);
        model.SelectedFrame.FramePlaceholders = placeholders;
      }


      // debug
      foreach (Frame f in model.SelectedDynamic.Frames)
      {
        // Writes each frame's placeholder names and values to the debug log.
        qualeliaLogger.DebugFormat("Frame name: " + f.Name);
        foreach (FramePlaceholder fp in f.FramePlaceholders)
        {
          qualeliaLogger.DebugFormat(fp.Property.Name + ": " + fp.Property.Value);
        }
      }
      qualeliaLogger.DebugFormat("  ");

      // This raises ViewsOrPropertiesChanged, which rebuilds the evaluator for the changed
      // placeholders before the property window refresh.
      model.OnViewOrPropertiesChanged();
      plrView.Designer.OnUpdatePropertyWindowRequired();

      // The baseline is taken after the edits to other views above, so those copies do not
      // count as change on the next check.
      savedState = model.StateManager.GetState();
    }

    private void UpdateDynamicEvaluator()
    {
      if(model.SelectedDynamic == null)
      {
        dynamicEvaluator = null;
        return;
      }

      // The evaluator is built for this plr view and the dynamic that is selected at this moment.
      dynamicEvaluator = DynamicEvaluatorFactory.CreateDynamicEvaluator(plrView, model.SelectedDynamic);
    }

    private void ModelOnSelectedDynamicChanged(object sender, EventArgs eventArgs)
    {
      // Component changes raised while the evaluator is rebuilt are ignored so they do not count
      // as edits.
      ignoreComponentChange = true;
      UpdateDynamicEvaluator();
      ignoreComponentChange = false;
    }

    private void ApplyDefaultState()
    {
      dynamicEvaluator?.Evaluate(new DynamicProgress());
    }

    private void ModelOnViewsOrPropertiesChanged(object sender, EventArgs eventArgs)
    {
      UpdateDynamicEvaluator();
    }

    private void ModelOnDynamicProgressChanged(object sender, EventArgs eventArgs)
    {
      ignoreComponentChange = true;
      // Before frame zero the stored default states are put back and the evaluator forgets its
      // previous progress; otherwise the evaluator writes the values for the current progress onto
      // the views.
      if(model.DynamicProgress.FrameIndex < 0)
      {
        model.ApplyDefaultStates();
        dynamicEvaluator?.ResetPreviousProgress();
      }
      else
      {
        dynamicEvaluator?.Evaluate(model.DynamicProgress);
      }

      // Raises PropertiesApplied so other listeners refresh, while this class's own handler skips
      // it.
      ignorePropertiesApplied = true;
      plrView.Designer.OnPropertiesApplied(this, new EventArgs());
      ignorePropertiesApplied = false;

      // The current cursor is kept and restored around the selection sync, and the static
      // SyncingSelection flag stays set only for the duration of that call.
      Cursor cursor = Cursor.Current;
      GenericViewObjectDesigner.SyncingSelection = true;
      behaviorService.SyncSelection();
      GenericViewObjectDesigner.SyncingSelection = false;

      Cursor.Current = cursor;

      // The baseline is retaken after evaluation, so values written by the evaluator are not seen
      // as user edits on the next check.
      savedState = model.StateManager.GetState();
      ignoreComponentChange = false;
    }
  }
}
