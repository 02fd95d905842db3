/*
 * Base class for one slave pane of the FFT view. It owns the pane's gripper control, its resource
 * settings and its general settings, and it keeps the gripper attached to the shared
 * AllSlavesControl as the pane becomes active or inactive, or its height goes to or from zero.
 * Settings move through one path for XML loading and the properties form: CreateSettings clones
 * the current state, it is edited, then ApplySettings installs it and PerformActions runs.
 * Painting is held back while any pause flag is set, and printing swaps in print resources that
 * are restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.View;
using qualelia.View.Interfaces;
// using qualelia.View.Resources; (no such namespace; it would hide Properties.Resources)
using qualelia.View.FFT;
using qualelia.View.Utility;
using System.Xml;
using qualelia.Logging;


namespace qualelia.View.FFT
{
	public abstract class SlaveManagerBase : IManager, IMouseWheelHandler
	{
		#region members


		/// <summary>
		/// Set only through SetSelected; the base class never reads it besides IsSelected.
		/// </summary>
		protected bool selected;
		protected bool collapsed;
		/// <summary>
		/// New Guid per instance; it is replaced by the stored id when XML settings are loaded.
		/// </summary>
		protected Guid slaveId;

		protected bool active;
		protected ResourceManager resourceManager;
		protected ResourceSettings resourceSettings;
		protected AllSlavesManager allSlavesManager;
		protected FFTView view;
		protected bool plrHost;
		protected bool bHidden;
		/// <summary>
		/// Zero or less means no fixed height; FixedSlaveHeightClick treats a positive value as
		/// already fixed.
		/// </summary>
		protected int forcedHeight;
		protected bool showFrame;

		protected SlaveGripper slaveGripper;
		protected Rectangle bounds;
		protected Rectangle printBounds;

		protected SlaveGeneralSettings generalSettings;

		#region pause stuff
		/// <summary>
		/// Pause reasons are distinct bit flags so several can be held at once in pauseReason.
		/// </summary>
		public const int PauseForZooming = 1;
		public const int PauseForMarkerMovement = 2;
		public const int PauseForLetterZ = 4;
		public const int PauseForScrolling = 8;

		/// <summary>
		/// Bitwise OR of the active pause flags; zero means not paused.
		/// </summary>
		protected int pauseReason;
		/// <summary>
		/// Records that Invalidate was called while paused, so one repaint is issued when the last
		/// pause flag clears.
		/// </summary>
		protected bool invalidateAfterPause;
		public bool draggingDragLine;
		#endregion

		protected const int VerticalOffset = 2;
		protected SlaveManagerSettingsBase PropSettingsForForm;
		#endregion

		#region abstract functions
		public abstract string GetSlaveDescription();
		public abstract void HandleMouseWheel(int delta);
		public abstract bool IsVisible();
		public abstract string GetName();
		public abstract string GetDisplayName(bool bLocalized);
		public abstract void PrepareBeforeShowing();
		public abstract void Reset();
		protected abstract SlaveManagerSettingsBase ConstructManagerSettings();
		protected abstract SlaveGeneralSettings ConstructGeneralSettings();

		public abstract void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false);
		public abstract void SourcePaintDataUpdated(List<System.Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool resetDynamicScaleSliders = true);
		public abstract void SourcePaintDataUpdated();

		public abstract SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect);
		public abstract void StopGettingProperties(GenericViewProperties prop);
		public abstract void ApplyPropertiesSettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions);

		public abstract void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid); 

		public abstract void PrintTo(Graphics gfx);

		#endregion

		#region constructors
		/// <summary>
		/// The gripper goes onto the shared control right away even though active starts false; the
		/// Contains check in AddAllControlsToAllSlavesControl keeps a later activation from adding
		/// it twice.
		/// </summary>
		public SlaveManagerBase(FFTView view, AllSlavesManager allSlavesManager, bool plrHost)
		{
			slaveId = Guid.NewGuid();

			this.plrHost = plrHost;
			this.view = view;
			this.allSlavesManager = allSlavesManager;
			this.resourceManager = new ResourceManager();
			this.resourceSettings = ResourceSettings.LoadFromRegistry(view.Mode, plrHost);

			slaveGripper = new SlaveGripper(this);

			allSlavesManager.AllSlavesControl.Controls.Add(slaveGripper);
			active = false;
		}
		#endregion


		#region basic functionality

		public virtual void Dispose()
		{
			AddAllControlsToAllSlavesControl();

			resourceManager.Dispose();
			resourceSettings.Dispose();
		}

		public bool Visible
		{
			get
			{
				return generalSettings.Visible;
			}
		}

		public Guid Id
		{
			get { return slaveId; }
		}

		public SlaveGripper SlaveGripper
		{
			get { return slaveGripper; }
		}

		public SlaveGeneralSettings GeneralSettings
		{
			get { return generalSettings; }
		}
		#region resources

		public Color BackColor
		{
			get { return resourceSettings.backColor; }
		}

		public AllSlavesManager AllSlavesManager
		{
			get { return allSlavesManager; }
		}

		public ResourceManager ResourceManager
		{
			get { return resourceManager; }
		}

		public ResourceSettings ResourceSettings
		{
			get { return resourceSettings; }
		}

		public virtual AbManager AbManager
		{
			get { return null; }
		}
		#endregion

		public FFTView View
		{
			get { return view; }
		}

		public virtual void OnMouseLeftView() { }

		/// <summary>
		/// Reads generalSettings, so it needs the general settings to be assigned before it is
		/// called.
		/// </summary>
		public bool HasVisibleContent()
		{
			return generalSettings.Visible;
		}

		public virtual void VisualizeSubControls()
		{
			slaveGripper.Visible = true;
		}

		
		public bool IsSelected()
		{
			return selected;
		}

		public void SetSelected(bool selected)
		{
			this.selected = selected;
		}

		public bool IsCollapsed()
		{
			return collapsed;
		}

		/// <summary>
		/// After the flag changes, the view gets a chance to adjust which graph is selected.
		/// </summary>
		public void SetCollapsed(bool value)
		{
			collapsed = value;
			view.TryToSelectOneGraph();
		}
		
		public Control.ControlCollection GetControls()
		{
			return AllSlavesManager.AllSlavesControl.Controls;
		}

		public bool Hidden
		{
			get { return bHidden; }
			set
			{
				HiddenCommon(value);
			}
		}

		protected virtual void HiddenCommon(bool value)
		{
			bHidden = value;
		}

		/// <summary>
		///  every slave should set bActive to true when it is added to the track surface and should request a recalculation of the slavelayout when the Active flag is changed
		/// </summary>
		public virtual bool Active
		{
			get { return active; }
			// On a false-to-true change the gripper is re-added, and on true-to-false it is
			// removed. VisualizeSubControls runs on every true assignment, even when the pane was
			// already active.
			set
			{
				if (!active && value)
				{
					AddAllControlsToAllSlavesControl();
				}
				else if (active && !value)
				{
					RemoveAllControlsFromAllSlavesControl();
				}

				if (value)
				{
					VisualizeSubControls();
				}

				active = value;
			}
		}

		/// <summary>
		/// Adds all controls of the slave to the tracksurface, this is used for example when changing Active states, and for lifting suspends
		/// </summary>
		public virtual void AddAllControlsToAllSlavesControl()
		{
			// Re-adds the gripper only if it is absent and neither it nor the view is disposed, so
			// calling this repeatedly is harmless.
			if (!allSlavesManager.AllSlavesControl.Controls.Contains(slaveGripper) && !slaveGripper.IsDisposed && !View.IsAlreadyDisposed())
			{
				allSlavesManager.AllSlavesControl.Controls.Add(slaveGripper);
			}
		}

		/// <summary>
		/// Removes all controls of the slave from the tracksurface, this is used for example when changing Active states, and for lifting suspends
		/// </summary>
		public virtual void RemoveAllControlsFromAllSlavesControl()
		{
			if (allSlavesManager.AllSlavesControl.Controls.Contains(slaveGripper))
			{
				allSlavesManager.AllSlavesControl.Controls.Remove(slaveGripper);
			}
		}

		public int ForcedHeight
		{
			get { return forcedHeight; }
			set { forcedHeight = value; }
		}

		/// <summary>
		/// Toggles fixed height. With no forced height, the current height is frozen as the forced
		/// one; otherwise the manager respaces this slave.
		/// </summary>
		public void FixedSlaveHeightClick(object sender, EventArgs e)
		{
			if (ForcedHeight <= 0)
			{
				ForcedHeight = Bounds.Height;
			}
			else
			{
				AllSlavesManager.SpaceOneSlaveEqually(this);
			}
		}

		public void SpaceSlavesEquallyClick(object sender, EventArgs e)
		{
			AllSlavesManager.SpaceSlavesEqually();
		}

		public virtual SlaveState State
		{
			// Snapshot built fresh on each read; changing it does not affect the manager.
			get { return new SlaveState() { Active = Active, SlaveManager = this, Collapsed = IsCollapsed() }; }
		}
		#endregion

		#region xml
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			// Wraps the fields in an element named by GetName(). LoadXmlSettings looks for that
			// same child name, so LoadFromXml must receive the parent node, not this element.
			xmlOut.WriteStartElement(GetName());
			SaveToXmlHelp(xmlOut);

			xmlOut.WriteEndElement();
		}

		public virtual void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
			XmlHelper.AddElement(xmlOut, "version", 1);
			XmlHelper.AddElement(xmlOut, "ForcedHeight", forcedHeight);
			XmlHelper.AddElement(xmlOut, "Collapsed", collapsed);
			XmlHelper.AddElement(xmlOut, "id", slaveId.ToString());
		}

		public void LoadFromXml(XmlNode node)
		{
			try
			{
				// Starts from a clone of the current settings, so anything absent from the XML
				// keeps its present value.
				SlaveManagerSettingsBase setting = CreateSettings();

				// Read but not used by the base loading path.
				int version = XmlHelper.LoadElementInt(node, "version", -1);
				Type DerivedManagertype = this.GetType();
				LoadXmlSettings(node, setting, DerivedManagertype);

				ApplySettings(setting);
			}
			catch (System.Exception ex)
			{
				// Any failure while loading or applying is logged and swallowed, leaving the
				// manager in whatever state it had reached.
				qualeliaLogger.Log(ex);
			}
		}

		private void LoadXmlSettings(XmlNode node, SlaveManagerSettingsBase s, Type managerType)
		{
			try
			{
				// Only the first matching child is used. If none exists, the cloned settings are
				// applied unchanged.
				XmlNodeList slaveList = node.SelectNodes("child::" + GetName());
				if (slaveList.Count > 0)
				{
					XmlNode slaveNode = slaveList[0];
					LoadXmlSettingsHelp(slaveNode, s, managerType);
				}

			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Error in load xml settings: " + ex.Message + " Stack trace = " + ex.StackTrace);
			}
		}

		protected virtual void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase s, Type managerType)
		{
			// Height, collapsed state and id are written straight onto the manager; only the
			// general settings go into s.
			ForcedHeight = XmlHelper.LoadElementInt(slaveNode, "ForcedHeight", 0);
			collapsed = XmlHelper.LoadElementBool(slaveNode, "Collapsed", false);

			Guid parsed;
			// A stored id that fails to parse is replaced by a fresh Guid rather than aborting the
			// load.
			if (Guid.TryParse(XmlHelper.LoadElementString(slaveNode, "id", Guid.Empty.ToString()), out parsed))
			{
				slaveId = parsed;
			}
			else
			{
				slaveId = Guid.NewGuid();
			}

			s.generalSettings = ConstructGeneralSettings(slaveNode); // this should happen last as some settings in the constructor depend on settings set to the manager in the specific LoadXml functions
		}
		#endregion

		//for copying to background
		public bool GetShowFrame()
		{
			return showFrame;
		}

		public void SetShowFrame(bool showFrame)
		{
			// Repaint happens only when the flag actually changes. The area is grown by 5 pixels
			// on each side to cover the 5-pixel frame pen in PaintFrame, and it is skipped when
			// there is no overlay window.
			bool prev = this.showFrame;
			this.showFrame = showFrame;
			if (prev != showFrame)
			{
				Rectangle toInvalidate = Bounds;
				toInvalidate.Inflate(5, 5);
				if (allSlavesManager.OverlayWindow != null)
					allSlavesManager.OverlayWindow.Invalidate(toInvalidate);
			}
		}

		protected SlaveGeneralSettings ConstructGeneralSettings(XmlNode node)
		{
			// The derived factory supplies the concrete type, and its own LoadFromXml reads the
			// fields from the slave node.
			SlaveGeneralSettings general = ConstructGeneralSettings();
			general.LoadFromXml(node);
			return general;
		}

		#region properties settings
		public SlaveManagerSettingsBase CreateSettings()
		{
			SlaveManagerSettingsBase settings = ConstructManagerSettings();
			CreateSettingsHelp(settings);
			return settings;
		}

		protected virtual void CreateSettingsHelp(SlaveManagerSettingsBase s)
		{
			// Both parts are cloned so edits made in a settings object do not touch the live
			// manager until applied.
			s.generalSettings = this.generalSettings.Clone();
			s.resourceSettings = this.resourceSettings.Clone();
		}

		public void ApplySettings(SlaveManagerSettingsBase newSettings)
		{
			// Fresh actions for a standalone apply; PerformActions runs after every setting has
			// been applied.
			SettingsActions actions = new SettingsActions(false, false);
			ApplySettings(newSettings, actions);
			PerformActions(actions);
		}

		protected virtual void ApplySettings(SlaveManagerSettingsBase newSettings, SettingsActions actions)
		{
			// General settings are cloned here and again in ApplyGeneral. Resource settings are
			// handed over as they are, so the passed object becomes the live one.
			ApplyGeneral(newSettings.generalSettings.Clone(), actions);
			ApplyResources(newSettings.resourceSettings, actions);
		}

		public virtual void ApplyGeneral(SlaveGeneralSettings newSettings, SettingsActions actions)
		{
			// Reads old.Visible, so generalSettings must already be assigned before the first
			// call.
			SlaveGeneralSettings old = this.generalSettings;
			generalSettings = newSettings.Clone();

			// A visibility change shows or hides the slave through the manager and flags the view
			// to redo its layout for the properties.
			if (old.Visible != generalSettings.Visible)
			{
				if (generalSettings.Visible)
					allSlavesManager.ShowSlave(this, true, true, false);
				else
					allSlavesManager.HideSlave(this, true, true);
				allSlavesManager.View.DoGeneralLayoutForProperties = true;
			}

		}

		protected virtual void UpdateGeneralSettingBasedOnMainWindow() { }

		protected virtual void ApplyResources(ResourceSettings newSettings, SettingsActions actions)
		{
			this.resourceSettings = newSettings;
			// The resource manager is cleared before the new transparency flag is set.
			resourceManager.Clear();
			resourceManager.AllowTransParant = newSettings.allowTransparant;
		}

		public virtual void PerformActions(SettingsActions actions)
		{
		}
		#endregion

		#region bounds
		public int GetSlavePosition()
		{
			return allSlavesManager.GetSlavePosition(this);
		}

		public Rectangle Bounds
		{
			get
			{
				// While printing, reads and writes go to printBounds, so print layout never
				// disturbs the screen bounds or triggers OnBoundsChanged.
				if (allSlavesManager.Printing)
					return printBounds;
				else
					return bounds;
			}

			set
			{
				if (allSlavesManager.Printing)
				{
					printBounds = value;
				}
				else
				{
					Rectangle prev = bounds;
					bounds = value;
					if (prev != value)
						OnBoundsChanged(prev, value);
				}
			}
		}


		/// <summary>
		/// Gets the bounds of slave gripper that belongs to this slave
		/// </summary>
		public Rectangle GripperBounds
		{
			get
			{
			    // Empty when close buttons are hidden, while printing, or when grippers are off.
			    if (!allSlavesManager.View.Manager.LayoutManager.ShowCloseButtons)
			        return Rectangle.Empty;

				if (!allSlavesManager.Printing && allSlavesManager.View.GetShowGrippers())
				{
					//slave
					Rectangle slaveBounds = this.allSlavesManager.Printing ? this.printBounds : this.bounds;

					//gripper
					int width = Math.Min(allSlavesManager.HeaderSize, slaveBounds.Width);
					return new Rectangle(slaveBounds.X, slaveBounds.Y, width, slaveBounds.Height);
				}

				return Rectangle.Empty;
			}
		}

		public bool MouseIsInGripperRegion(Point mousePoint)
		{
			return GripperBounds.Contains(mousePoint);

		}

		public Rectangle CollapsIconBounds
		{
			get
			{
				Point p = new Point(this.Bounds.Right, this.Bounds.Top);
				// The icon sits in a column of width CollapsIconSize to the right of Bounds,
				// right-aligned. With Right 300, column width 16 and icon width 12, X is 304. The
				// icon's size depends on the collapsed state.
				Size s = (this.collapsed) ? AllSlavesManager.CollapsIconDown.Size : AllSlavesManager.CollapsIconLeft.Size;
				return new Rectangle(p.X + AllSlavesManager.CollapsIconSize.Width - s.Width, p.Y, s.Width, s.Height);
			}
		}

		protected virtual void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
		{
			// Height zero detaches the gripper. Growing from zero re-attaches it and repaints, so
			// a pane squeezed to nothing keeps no visible control.
			if (newValue.Height == 0)
			{
				RemoveAllControlsFromAllSlavesControl();
			}
			else if (oldValue.Height == 0)
			{
				AddAllControlsToAllSlavesControl();
				Invalidate();
			}
		}
		#endregion

		public virtual void Invalidate()
		{
			// While paused the repaint is deferred rather than dropped; UnPause issues it once all
			// flags clear.
			if ((!this.Paused))
			{
				if (slaveGripper != null)
				{
					slaveGripper.Invalidate();
				}
			}
			else
			{
				invalidateAfterPause = true;
			}
		}

		#region pause functions

		public bool Paused
		{
			get { return pauseReason != 0; }
		}

		public virtual void Pause(int reasonForPause)
		{
			// A flag already set is left alone. From 0, Pause(1) gives 1, then Pause(8) gives 9.
			if (!IsPausedDueToReason(reasonForPause))
				pauseReason ^= reasonForPause;
		}

		public bool IsPausedDueToReason(int reasonForPause)
		{
			// True only when every bit of the argument is set in pauseReason.
			return (pauseReason & reasonForPause) == reasonForPause;
		}

		public virtual void UnPause(int reasonForPause, bool doReqCalc)
		{
			if (IsPausedDueToReason(reasonForPause))
			{
				// Continuing from 9, UnPause(1) leaves 8, still paused. UnPause(8) reaches 0,
				// which runs UnPauseHelp and then any deferred Invalidate.
				pauseReason ^= reasonForPause;
				if (!Paused)
				{
					UnPauseHelp(doReqCalc);

					if (invalidateAfterPause)
					{
						Invalidate();
						invalidateAfterPause = false;
					}
				}
			}
		}

		protected virtual void UnPauseHelp(bool doReqCalc) { }
		#endregion

		public bool IsDragging()
		{
			return draggingDragLine;
		}

		#region layout
		public virtual void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
		{
			slaveGripper.DoLayout();
		}
		#endregion

		#region eventhandlers

		public void OnShowProperties(object sender, EventArgs e)
		{
			// The properties target is the clicked item's Tag when there is one, otherwise this
			// manager.
			object tag = null;
			if (sender is ToolStripMenuItem)
				tag = (sender as ToolStripMenuItem).Tag;
			if (tag == null && sender is ToolStripItem)
				tag = (sender as ToolStripItem).Tag;
			if (tag == null)
				tag = this;
			allSlavesManager.View.ShowProperties(null, tag);
		}

		public void OnApplyProperties(object sender, EventArgs e)
		{
			// Skipped once the view is disposed or disposing. Otherwise the form's settings object
			// is applied with a fresh actions set.
			if (view.DisposedOrDisposing())
				return;
			SettingsActions actions = new SettingsActions(false, false);
			ApplyPropertiesSettings(PropSettingsForForm, actions);
			PerformActions(actions);

			view.UpdateBtnManualScale();
		}

		protected virtual bool IsLocalPropertyCaller(object propertyCaller)
		{
			if (propertyCaller == this) return true;
			return false;
		}
		#endregion

		public void PaintFrame(Graphics gfx)
		{
			if (GetShowFrame())
			{
				Rectangle bounds = Bounds;
				// Moves past the header and shrinks width by the header plus 5 and height by 5 for
				// the 5-pixel pen. Bounds at X 0, 400 by 200, with header 20 gives X 20, 375 by
				// 195.
				bounds.X += allSlavesManager.HeaderSize;
				bounds.Width -= allSlavesManager.HeaderSize + 5;
				bounds.Height -= 5;
				gfx.DrawRectangle(ResourceManager.ManagedSpecialPen(Color.Black, 5, false), bounds);
			}
		}

		#region printing

		public virtual bool UsePrintResources
		{
			set
			{
				// Switching on clears the resource cache, keeps a clone of the screen settings,
				// then alters the live settings in place with the view's print settings.
				if (value)
				{
					resourceManager.Clear();
					resBackup = resourceSettings.Clone();
					resourceSettings.ApplyPrintSettings(view.GetPrintSettings());
					resourceManager.AllowTransParant = resourceSettings.allowTransparant;
				}
				else
				{
					// Switching off disposes the print-modified settings and restores the saved
					// clone. Without a saved clone it does nothing.
					if (resBackup != null)
					{
						resourceManager.Clear();
						resourceSettings.Dispose();
						resourceSettings = resBackup;
						resourceManager.AllowTransParant = resourceSettings.allowTransparant;
						resBackup = null;
					}
				}
			}
		}


		ResourceSettings resBackup;


		public void Print(Graphics printGfx, Rectangle bounds)
		{
			// Print resources stay in place only for the PrintTo call; PostPrint switches them
			// back.
			UsePrintResources = true;
			PrintTo(printGfx);
			PostPrint();
		}

		public virtual void PostPrint()
		{
			UsePrintResources = false;
		}

		public CustomPrintControlChild GetPrintControl()
		{
			return allSlavesManager.AllSlavesControl;
		}

		/// <summary>
		/// Default key handling consumes nothing.
		/// </summary>
		public virtual bool ProcessKeyUp(Keys keys) { return false; }
		public virtual bool ProcessKeyDown(Keys keys) { return false; }
		#endregion
	}
}
