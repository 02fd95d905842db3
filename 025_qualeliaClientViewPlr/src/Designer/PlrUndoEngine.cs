/*
 * Keeps its own linear undo history for the form designer, with a cursor (currentPos) that
 * separates undoable units from redoable ones. The designer framework records changes into units
 * made by CreateUndoUnit and hands each finished unit to AddUndoUnit, which first discards every
 * unit past the cursor. DoUndo and DoRedo move the cursor and both call Undo on the unit, because
 * each unit flips between reverting and reapplying on every call. The nested unit records added
 * controls, removed controls, and property or child-order changes, and on discard disposes any
 * views left off the surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel.Design;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Undo;

namespace qualelia.Client.View.Plr.Designer
{
    class PlrUndoEngine : UndoEngine
    {
        /// <summary>
        /// Number of units currently applied: the unit at currentPos - 1 is the next to undo and
        /// the unit at currentPos is the next to redo; it stays within 0..undoUnitList.Count.
        /// </summary>
        private int currentPos;

        private List<UndoEngine.UndoUnit> undoUnitList = new List<UndoEngine.UndoUnit>();

        public PlrUndoEngine(IServiceProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// Calling at position 0 leaves the history unchanged and only refreshes the menu state.
        /// </summary>
        public void DoUndo()
        {
            if (currentPos > 0)
            {
                undoUnitList[currentPos - 1].Undo();
                currentPos--;
            }
            UpdateUndoRedoMenuCommandsStatus();
        }
        /// <summary>
        /// Redo calls Undo as well, because a PlrUndoUnit that was undone reapplies its changes on
        /// the next Undo call.
        /// </summary>
        public void DoRedo()
        {
            if (currentPos < undoUnitList.Count)
            {
                undoUnitList[currentPos].Undo();
                currentPos++;
            }
            UpdateUndoRedoMenuCommandsStatus();
        }

        /// <summary>
        /// Undo is enabled when currentPos &gt; 0 and Redo when currentPos &lt; Count; a missing
        /// service or command is skipped quietly.
        /// </summary>
        private void UpdateUndoRedoMenuCommandsStatus()
        {
            IMenuCommandService ms = GetService(typeof(IMenuCommandService)) as IMenuCommandService;
            if (ms == null) return;
            MenuCommand undoMenus = ms.FindCommand(PlrMenuCommands.Undo);
            MenuCommand redoMenus = ms.FindCommand(PlrMenuCommands.Redo);
            if (undoMenus != null)
                undoMenus.Enabled = (currentPos > 0);
            if (redoMenus != null)
                redoMenus.Enabled = (currentPos < undoUnitList.Count);

         }

        /// <summary>
        /// The base implementation is not called, so units go only into this list.
        /// </summary>
        protected override void AddUndoUnit(UndoEngine.UndoUnit unit)
        {
            // Drops the redo tail from the end. For example, with 5 units and currentPos 3, units
            // 5 and 4 are discarded, leaving 3, and the new unit becomes the 4th with currentPos
            // 4.
            while (currentPos <= undoUnitList.Count - 1)
            {
                //remove the redo
                DiscardUndoUnit(undoUnitList[undoUnitList.Count - 1]);
            }
 
            undoUnitList.Add(unit);
            currentPos = undoUnitList.Count;

            UpdateUndoRedoMenuCommandsStatus();
        }

        protected override UndoEngine.UndoUnit CreateUndoUnit(String name, bool primary) 
        {
            return new PlrUndoUnit(this, name);
        }
        /// <summary>
        /// Removal comes first so the list never holds a discarded unit; the PlrUndoUnit.Discard
        /// call then disposes the views this unit left off the surface.
        /// </summary>
        protected override void DiscardUndoUnit(UndoEngine.UndoUnit unit)
        {
            undoUnitList.Remove(unit);
            base.DiscardUndoUnit(unit);

            PlrUndoUnit u = unit as PlrUndoUnit;
            if (u != null)
                u.Discard();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Walks backwards because DiscardUndoUnit removes each entry from the list
                    // during the loop.
                    for (int i = undoUnitList.Count - 1; i >= 0; i--)
                    {
                        DiscardUndoUnit(undoUnitList[i]);
                    }
                }
                catch (Exception)
                {
                    undoUnitList.Clear();
                }
                currentPos = 0;
            }
                
            base.Dispose(disposing);
        }

        /// <summary>
        /// Records one designer transaction. While bRedo is false, UndoCore reverts the recorded
        /// changes; while it is true, UndoCore reapplies them; each call flips the flag. Property
        /// and child-order changes are kept only if no control was added or removed in the same
        /// unit.
        /// </summary>
        class PlrUndoUnit : UndoEngine.UndoUnit
        {
            bool bRedo;
            interface IPropertyChange
            {
                void Update(bool bRedo);
            }
            /// <summary>
            /// Replays a single property change through its PropertyDescriptor; when the member is
            /// not a property, prop is null and Update does nothing.
            /// </summary>
            class PropertyChange : IPropertyChange
            {
                public PropertyChange(ComponentChangedEventArgs e)
                {
                    ctrl = e.Component;
                    prop = e.Member as System.ComponentModel.PropertyDescriptor;
                    oldValue = e.OldValue;
                    newValue = e.NewValue;
                }

                object ctrl;
                System.ComponentModel.PropertyDescriptor prop;
                object oldValue;
                object newValue;

                public void Update(bool bRedo)
                {
                    if (prop == null) return;
                    if (bRedo)
                        prop.SetValue(ctrl, newValue);
                    else
                        prop.SetValue(ctrl, oldValue);
                }
                public void Commit()
                {}
            }

            /// <summary>
            /// Snapshots a control's child order when its Controls collection is about to change,
            /// and Commit snapshots the order after the change.
            /// </summary>
            class ControlsZOrderChange : IPropertyChange
            {
                public ControlsZOrderChange(ComponentChangingEventArgs e)
                {
                    ctrl = e.Component as Control;
                    oldValue = new Control[ctrl.Controls.Count];
                    ctrl.Controls.CopyTo(oldValue, 0);
                    newValue = null;
                }

                Control ctrl;
                Control[] oldValue;
                Control[] newValue;

                /// <summary>
                /// Moves each child to its saved index. For example, restoring [A,B,C] from [C,A,B]
                /// moves A to 0, then B to 1, and C ends at 2 without a move.
                /// </summary>
                public void Update(bool bRedo)

                {
                    Control[] ctrls = (bRedo ? newValue : oldValue);

                    for (int i = 0; i < ctrls.Length; ++i)
                        if (ctrl.Controls.GetChildIndex(ctrls[i]) != i)
                            ctrl.Controls.SetChildIndex(ctrls[i], i);
                }
                /// <summary>
                /// Called from ComponentChanged; until it runs, newValue is null.
                /// </summary>
                public void Commit()
                {
                    newValue = new Control[ctrl.Controls.Count];
                    ctrl.Controls.CopyTo(newValue, 0);
                }
            }


            public PlrUndoUnit(UndoEngine engine, string name) : base(engine, name)
            {
                bRedo = false;
            }

            public override bool IsEmpty
            {
                get { return (changes.Count == 0 && addControls.Count == 0 && removeControls.Count == 0); }
            }
            public override void ComponentAdded(ComponentEventArgs e)
            {
                addControls.Add(e.Component as Control);
            }

            public override void ComponentRemoving(ComponentEventArgs e)
            {
            }
            public override void ComponentRemoved(ComponentEventArgs e)
            {
                removeControls.Add(e.Component as Control);
            }
            /// <summary>
            /// Only changes to the Controls member become z-order snapshots, and only while no add
            /// or remove has been recorded in this unit.
            /// </summary>
            public override void ComponentChanging(ComponentChangingEventArgs e)
            {
                if (e.Member == null) return;
                if (e.Member.Name != "Controls") return;
                if (addControls.Count > 0 || removeControls.Count > 0) return;
                changes.Add(new ControlsZOrderChange(e));
            }
            public override void ComponentChanged(ComponentChangedEventArgs e)
            {
                if (addControls.Count > 0 || removeControls.Count > 0) return;
                // A Controls change that follows a z-order snapshot completes that snapshot rather than
                // being recorded as a property change.
                if (changes.Count > 0 && changes[changes.Count - 1] is ControlsZOrderChange && e.Member != null && e.Member.Name == "Controls") 
                    (changes[changes.Count - 1] as ControlsZOrderChange).Commit();
                else
                    changes.Add(new PropertyChange(e));
            }

            /// <summary>
            /// On undo, property changes are reverted last-first; on redo they are reapplied
            /// first-first, so changes to the same property land on the correct value.
            /// </summary>
            protected override void UndoCore()
            {
                if (addControls.Count == 0 && removeControls.Count == 0)
                {
                    // property or z-order changes
                    if (bRedo)
                        changes.ForEach(c => c.Update(bRedo));
                    else
                        InverseForEach(changes, c => c.Update(bRedo));
                }

                // Added controls are removed on undo and re-added on redo; removed controls are
                // handled the other way round; each list is walked in reverse when undoing.
                if (bRedo)
                    addControls.ForEach(ctrl => AddView(ctrl));
                else
                    InverseForEach(addControls, ctrl => RemoveView(ctrl));

                if (bRedo)
                    removeControls.ForEach(ctrl => RemoveView(ctrl));
                else
                    InverseForEach(removeControls, ctrl => AddView(ctrl));

                bRedo = !bRedo;
            }
            /// <summary>
            /// While bRedo is true the unit is undone, so its added controls are off the surface;
            /// otherwise its removed controls are. Those views are disposed, except PlrView
            /// instances.
            /// </summary>
            public void Discard()
            {
                (bRedo ? addControls : removeControls).ForEach(ctrl => { qualelia.Client.View.IView view = PlrSurface.GetViewFromControl(ctrl); if (view != null && !(view is PlrView)) ((IDisposable)view).Dispose(); });
            }

            /// <summary>
            /// The control is registered with the designer container before it is parented to the
            /// root UserControl; RemoveView reverses these two steps in the opposite order.
            /// </summary>
            private void AddView(Control ctrl)
            {
                IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
                host.Container.Add(ctrl);
                (host.RootComponent as UserControl).Controls.Add(ctrl);
            }
            private void RemoveView(Control ctrl)
            {
                IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
                (host.RootComponent as UserControl).Controls.Remove(ctrl);
                host.Container.Remove(ctrl);
            }

            /// <summary>
            /// Runs the action from the last element to the first, so changes are reverted in the
            /// opposite order to the one they were recorded in.
            /// </summary>
            private void InverseForEach<T>(List<T> list, Action<T> action)
            {
                for (int i = list.Count - 1; i >= 0; --i)
                    action(list[i]);
            }


            List<Control> addControls = new List<Control>();
            List<Control> removeControls = new List<Control>();
            List<IPropertyChange> changes = new List<IPropertyChange>();
        }
    }
}
