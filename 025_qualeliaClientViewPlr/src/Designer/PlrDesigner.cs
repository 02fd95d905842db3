using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using qualelia.Client.View.Plr.Dynamics;
using qualelia.Client.View.Plr.Dynamics.UI;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.UI;
using qualelia.Client.View.Plr.ViewObjects.Group;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Controls;
using qualelia.Logging;
using qualelia.View.Utility;
using qualelia.View.Utility.Browsing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Xml;
using DevExpress.XtraEditors.Popup;
using qualelia.Client.View.Plr.Designer.Toolbox;
using qualelia.Client.View.Plr.Designer.EditControlPoints;



namespace qualelia.Client.View.Plr.Designer
{
    // Summary:
    //     Class that handles the Designer for the Plr Design Surface
    public class PlrDesigner
    {
        #region Members
       private DesignSurface                           designSurface = null;     // The design surface that hosts the designer
       private IDesignerHost                           designerHost = null;      // The designer host fore the design surface
       private MenuCommandService                      menuService = null;       // Menu service, we need this one to add menu items
       private PlrUndoEngine                           undoEngine = null;        // The undo engine   
       private PlrDesignerToolbar                      designToolBar = null;     // The toolbar    
       private Control                                 originalControl = null;   // The original control
       private Control                                 parentControl = null;     // The original control
       private PlrScrollPanel                          menuHandlerControl = null;// Control that will handle menu and dragdrop....     
       private DynamicsUIManager                       dynamicsUIManager;                
       private readonly DesignerWindowManager          designerWindowManager;
       
       //adorners
       private BehaviorService                         behaviorService = null;        
       private Adorner                                 movableControlsAdorner = null; // adorners are bound to behaviors and to behaviorService
       private bool                                    bAdornerVisible = false;       // boolean back up of adorner visibility status
       private List<MovableGlyphSet>                   controlGlyphSets = null;       // list of movableglyphsets
       private List<ComponentChangedEventArgs>         updateAdornersBuffer = null;   // buffer needed because of possible duplicate events   
       private Point                                   lowerRightCorner = new Point(0, 0);

       // resize timer
       private System.Windows.Forms.Timer               resizeTimer = null;

       // edit control points stuff
       private EditControlPointsBehavior               editControlPointsBehavior = null; 
       private bool                                    inDesignMode = false;
        // constants
        private const int xOffset = 10;
        private const int yOffset = 10;
       private readonly PlrView plrView;
        private string toolboxFormState = string.Empty;
        private bool toolboxVisible = true;

        #endregion
        #region Properties
        // Property Name: DesignerHost
        // Purpose: To return the designer host
        // Type: Read-only
        // Return: The designer host
        public IDesignerHost DesignerHost
        {
            get { return designerHost; }
        }

        // An event to fire when user applies the properties by OK
        public event EventHandler PropertiesApplied;

        // An event to notify ourselves that we have to update the property window
        public event EventHandler UpdatePropertyWindow;

        // An event to notify that properties of the main view are changed
        public event EventHandler<bool> DesignModeChanged;
        public event EventHandler<bool> GroupChanged;

        internal DesignerWindowManager DesignerWindowManager => designerWindowManager;

        #endregion
    
        #region Constructor
        // Purpose: Constructor
        // Arguments: None
        // Return: Nothing
        public PlrDesigner(PlrView plrView)
        {
            this.plrView = plrView;
            resizeTimer = new System.Windows.Forms.Timer();
            resizeTimer.Interval = 50;
            resizeTimer.Tick += ResizeTimerOnTick;
            this.designerWindowManager = new DesignerWindowManager(plrView.PlrManager);
            designerWindowManager.DesignerWindowShownOrHidden += (sender, args) => ToggleToolbarButtons();
        }
        #endregion

        #region Other public properties
        public bool IsInDesignMode	
	    {
		    get { return inDesignMode; }
		    set { 
					if (inDesignMode == value)
						return;

				    inDesignMode = value;

				    OnDesignModeChanged(value);
			    }
	    }

        public PlrView PlrView => plrView;

        public void OnUpdatePropertyWindowRequired()
        {
            if (UpdatePropertyWindow != null) UpdatePropertyWindow(null, EventArgs.Empty);
        }

        protected virtual void OnDesignModeChanged(bool value)
        {
			if(DesignModeChanged != null) DesignModeChanged(this, value);
        }

        public void OnGroupChanged(bool grouped)
        {
            if (GroupChanged != null)
                GroupChanged(this, grouped);
        }
        #endregion

        public void SetToolbarAutoHide()
        {
            designToolBar?.SetAutoHide();
        }

        #region Public Methods
        // Purpose: To start the design process
        // Arguments: originalControl was our main control
        //            menuHandlerControl is the menu and handler control
        //            the new parent of the toolbar
        // Return: Nothing
        public void StartDesign(Control originalControl, 
                                PlrScrollPanel menuHandlerControl,
                                Control toolbarParent)
        {
            if (IsInDesignMode) return;

            IsInDesignMode = true;

            // The background image is detached while the controls move between parents and is
            // restored at the end. While it is attached, replacing the image here also changed the
            // images used by the child controls.
            var tmpBkg = originalControl.BackgroundImage;
            originalControl.BackgroundImage = null; //in the simulator this also influenced the background images used in all controls. 

            this.originalControl = originalControl;
            parentControl = originalControl.Parent;
            this.menuHandlerControl = menuHandlerControl;

            plrView.DynamicManager.Stop(false);

            menuHandlerControl.LastPosition = menuHandlerControl.AutoScrollPosition;

            // create the collections
            controlGlyphSets = new List<MovableGlyphSet>();
            updateAdornersBuffer = new List<ComponentChangedEventArgs>();

            //init the position of the far bottom and right corner
            lowerRightCorner = new Point(0, 0);

            // now create the design surface and host
            designSurface = new PlrDesignSurface();
            designerHost = designSurface.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (designerHost != null)
            {
                designerHost.TransactionClosed += OnTransactionClosed;
            }

            // the services we want to add
            AddServices();

            // hook up the class that will draw the view on the designer pane
            designSurface.BeginLoad(typeof(UserControlWithDragDropHandling)); // can fail if designer is not closed but application!!!

            // if there was an exception somewhere in the load this will be null
            Control surfaceContainerControl = designSurface.View as Control;

            // Set up the designer control we just created.
            UserControlWithDragDropHandling mainUserControl = (UserControlWithDragDropHandling)designerHost.RootComponent;
            mainUserControl.PlrDesigner = this;
            mainUserControl.Tag = plrView;
            mainUserControl.GotFocus += DesignControl_GotFocus;
            mainUserControl.Size = originalControl.Size;
            mainUserControl.Location = new Point(0, 0);
            mainUserControl.BackColor = originalControl.BackColor;
            mainUserControl.BackgroundImage = originalControl.BackgroundImage;
            mainUserControl.BackgroundImageLayout = originalControl.BackgroundImageLayout;

            if(dynamicsUIManager == null)
                dynamicsUIManager = new DynamicsUIManager(plrView);

            designerWindowManager.StartDesign(plrView);

            // a well as the default states
            ApplyDefaulStates();

            // and hook up the behaviors
            behaviorService   = (BehaviorService)designerHost.GetService(typeof(BehaviorService));
            movableControlsAdorner  = new Adorner();

            plrView.UpdateUserConditions(null, EventArgs.Empty);

            // iterate all existing control and add them as a member of the collection
            for (int iControl = originalControl.Controls.Count, i = 0; i < iControl; i++)
            {
                // Always index 0: adding the control to mainUserControl takes it out of
                // originalControl.Controls, so the next child moves to the front. The count is
                // read once before the loop, so each original child is visited exactly once.
                Control control = originalControl.Controls[0];
                Rectangle movableRegion = Rectangle.Empty;

                IView view = PlrSurface.GetViewFromControl(control);

                if (view != null && view != plrView)
                    movableRegion = plrView.GetDynamicRegion(view);

                if (view is IViewWithProperties2 viewProp)
                {
                    viewProp.BeforePropertiesShown += OnBeforePropertiesShown;
                    viewProp.PropertiesApplied += OnViewPropertiesApplied;
                }

                // With dynamic move on, the control is placed at the stored movable region's
                // origin, and the glyph set then shows the region's size from that origin.
                if (plrView.GetViewInstance(view).HasDynamicMove)
                    control.Location = movableRegion.Location;

                // The control has to be sited in the designer container before it is reparented,
                // so it shows up as a designable component on the surface.
                designerHost.Container.Add(control);
                control.Parent = mainUserControl;

                MovableGlyphSet glyphSet = new MovableGlyphSet(this, control); // does not automatically updates the adorners!!! 
                
                // An empty size means no stored region, and the glyph set keeps its own default
                // extent.
                if (movableRegion.Size != Size.Empty)
                    glyphSet.MovableRegion = movableRegion.Size;

                controlGlyphSets.Add(glyphSet);
            }

            // Called with true so the corner is measured but the panel is not grown, because the
            // loaded size was already applied.
            UpdatePanelBoundariesAndCorner(true);

            // notify the component change service
            IComponentChangeService componentChangeService = designSurface.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (componentChangeService != null)
            {
                componentChangeService.OnComponentChanged(mainUserControl, null, null, null);
            }

            // Layout stays suspended while the running panel is swapped for the design surface
            // view, so the parent lays out only once.
            parentControl.SuspendLayout();

            // From here on the original control is detached. StopDesign adds it back and removes
            // whatever is then at index 0 of the parent.
            parentControl.Controls.Remove(originalControl);

            surfaceContainerControl.Dock = DockStyle.Fill;
            parentControl.Controls.Add(surfaceContainerControl);

            parentControl.ResumeLayout();

            menuHandlerControl.DesignerHost = designerHost;

            // set up the menu commands
            AddMenuCommands();

            // These handlers are attached only after the initial controls have been sited.
            // Attaching them earlier would make OnComponentAdded register every existing view a
            // second time.
            componentChangeService.ComponentAdded += OnComponentAdded;
            componentChangeService.ComponentRemoved += OnComponentRemoved;
            componentChangeService.ComponentChanged += OnComponentChanged;

            // now the toolbar
            designToolBar = new PlrDesignerToolbar(this);
            designToolBar.Show(toolbarParent);

            // here we can also add our standard commands
            // add a standard menu item to toggle the show properties!
            // show properties will be context sensitive!

            // open the undo
            undoEngine.Enabled = true;

            // adorner and accessibility
            behaviorService.Adorners.Add(movableControlsAdorner);
            behaviorService.PushBehavior(new ShowPropertiesBehavior(behaviorService, menuService, parentControl));
            behaviorService.PushBehavior(new DragDropBehavior(behaviorService, this, menuService));

            // The region outlines keep whatever visibility was toggled in an earlier design
            // session.
            movableControlsAdorner.Enabled = bAdornerVisible; // set default state also after end stop StartDesign
            mainUserControl.Resize += OnDesignerResize;

            // now the left mouse button down event
            mainUserControl.MouseDown += MouseDown;
            mainUserControl.Parent.MouseDown += MouseDown;

            // and the standard selection change event that updates our view
            ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            selectionService.SelectionChanged += OnSelectionChanged;
            // Restored last, so the image object that was detached at the start is put back and
            // not thrown away.
            mainUserControl.BackgroundImage = tmpBkg; //restore background image to not delete currently used object. 

            ToggleToolbarButtons();
        }

        private void MouseDown(object sender, MouseEventArgs e)
        {
            //MouseDown received from one of the top visible controls:
            //the plr designer panel? The designer panel? usercontrolwithdragdrophandling?
            HandleMouseDown();
        }

        private void DesignControl_GotFocus(object sender, EventArgs e) 
        {
            HandleMouseDown();
        }

        public void HandleMouseDown()
        {
            UpdatePasteIcon();
            //When we click outside of all other views, designer control should still get focus
            UserControlWithDragDropHandling rootControl = designerHost.RootComponent as UserControlWithDragDropHandling;
            if (rootControl == null) return;
            // The root control sits three parents below the control that should hold focus. If
            // that chain is shorter, this dereferences null.
            Control control = rootControl.Parent.Parent.Parent;
            if (control != null && !control.ContainsFocus)
                control.Focus();
        }

        private void OnSelectionChanged(object sender, EventArgs e) // only needed if only display selected!
        {
            if (OnlyDisplaySelectedAdorners)
                movableControlsAdorner.Invalidate();

            HandleEditControlPointsBehavior();
        }

        public void SyncSelection()
        {
            behaviorService?.SyncSelection();
        }

        void HandleEditControlPointsBehavior()
        {
            var selectionService = (ISelectionService)designSurface.GetService(typeof(ISelectionService));
            var selection = selectionService.GetSelectedComponents();

            var selectedViews = new List<IView>();
            foreach (var comp in selection)
            {
                // Only views that expose control points take part in point editing. Other selected
                // items are ignored.
                var view = PlrSurface.GetViewFromControl(comp as Control) as ViewObjects.Shared.IHasControlPoints;
                if (view != null)
                    selectedViews.Add(view as IView);
            }

            if (selectedViews.Count > 0) //start
            {
                // The behavior is created once and then retargeted. Its view list is replaced only
                // when the selection really differs, so a selection event that repeats the same
                // views keeps the editing state.
                if (editControlPointsBehavior == null)
                    editControlPointsBehavior = new EditControlPointsBehavior(behaviorService, selectedViews);
                else if (!editControlPointsBehavior.Views.SequenceEqual(selectedViews))
                    editControlPointsBehavior.Views = selectedViews;
            }
            else if (editControlPointsBehavior != null)
            {
                // Once no selected view has control points, the behavior is stopped and released,
                // and the next such selection creates a new one.
                editControlPointsBehavior.Stop();
                editControlPointsBehavior = null;
            }
        }

        private void ResizeTimerOnTick(object sender, EventArgs e)
        {
            // One-shot: each resize restarts the 50 ms timer, so the background is rebuilt only
            // once, after the resizing has stopped.
            resizeTimer.Stop();
            var control = designerHost?.RootComponent as UserControl;
            plrView.Surface.ChangeBackgroundImage(control);
        }

        // Function name  : OnDesignerResize
        // Description    : To update the panel boundaries
        // Return type    : void  
        // Argument       : object sender
        // Argument       : EventArgs eventArgs
        private void OnDesignerResize(object sender, EventArgs eventArgs)
        {
            resizeTimer.Start();
            UserControl userControl = designerHost?.RootComponent as UserControl;

            if (userControl == null) return;

            // The root is never allowed to shrink past the lower-right corner of its furthest
            // child, as computed by UpdatePanelBoundariesAndCorner.
            if (userControl.Width < lowerRightCorner.X)
                userControl.Width = lowerRightCorner.X;

            if (userControl.Height < lowerRightCorner.Y)
                userControl.Height = lowerRightCorner.Y;
        }

        private void ToggleToolbarButtons()
        {
            if (designToolBar == null)
                return;
            designToolBar.ToggleToolboxButton.Checked = plrView.PlrManager.IsWindowVisible(DesignerWindowType.Toolbox);
            designToolBar.ToggleLibraryButton.Checked = plrView.PlrManager.IsWindowVisible(DesignerWindowType.ControlLibrary);
            designToolBar.TogglePropertiesButton.Checked = plrView.PlrManager.IsWindowVisible(DesignerWindowType.Properties);
            designToolBar.ToggleDynamicsButton.Checked = plrView.PlrManager.IsWindowVisible(DesignerWindowType.Dynamics);
            designToolBar.ToggleSimulatorButton.Checked = plrView.PlrManager.IsWindowVisible(DesignerWindowType.Simulator);
        }

        // Purpose: End a design process
        // Arguments: None
        // Return: Nothing
        public void StopDesign()
        {
            if (!IsInDesignMode) return;

            IsInDesignMode = false;

            // close the undo
            undoEngine.Enabled = false;
            // The root control outlives the surface disposal below because its children are moved
            // out first.
            var control = designerHost.RootComponent as UserControl;
            // remove scaling from simulator or designer
            // this might not be properly copied, so it must be kept as a variable.
            var tmpBkg = control.BackgroundImage;
            control.BackgroundImage = null;

            // and the toolbar
            if (designToolBar != null)
            {
                designToolBar.Hide();
                designToolBar.Dispose();
                designToolBar = null;
            }

            // set up the rest of the menu commands
            RemoveMenuCommands();

            // notify the component change service
            IComponentChangeService componentChangeService = (IComponentChangeService)designerHost.GetService(typeof(IComponentChangeService));
            componentChangeService.ComponentAdded -= OnComponentAdded;
            componentChangeService.ComponentRemoved -= OnComponentRemoved;
            componentChangeService.ComponentChanged -= OnComponentChanged;

            // Clearing the host here stops the scroll panel from routing menu and drag-drop input
            // to a host that is about to be disposed.
            menuHandlerControl.DesignerHost = null;

            // dynamic ui manager
            if (dynamicsUIManager != null)
                dynamicsUIManager.RestoreState(true);

            designerWindowManager.StopDesign(plrView);

            // first remove the controls from the root component
            int iControls = control.Controls.Count;
            for (int i = 0; i < iControls; ++i)
            {
                // Index 0 again: adding the control to originalControl removes it from the root,
                // so the children shift down. The count was read once before the loop.
                Control control1 = control.Controls[0];
                IView view = PlrSurface.GetViewFromControl(control1);

                if (view is IViewWithProperties2 viewProp)
                {
                    viewProp.BeforePropertiesShown -= OnBeforePropertiesShown;
                    viewProp.PropertiesApplied -= OnViewPropertiesApplied;
                }

                MovableGlyphSet glyphSet = controlGlyphSets.Find(el => el.Control == control1);
                if (glyphSet != null) // not find only due to design mode ...
                {
                    // The outline's position and size are written back to the running view before
                    // the glyph set is disposed. Otherwise any region edits made in this session
                    // would be lost.
                    plrView.SetDynamicRegion(view, new Rectangle(control1.Location, glyphSet.MovableRegion));
                    glyphSet.Dispose();
                    controlGlyphSets.Remove(glyphSet);
                }

                control.Controls.Remove(control1);
                designerHost.Container.Remove(control1);

                // readd
                originalControl.Controls.Add(control1);
            }

            // restore original size
            originalControl.Size = control.Size;

            originalControl.BackColor = control.BackColor;
            originalControl.BackgroundImageLayout = control.BackgroundImageLayout;

            // we have to switch the top control in our parent control
            parentControl.SuspendLayout();
            // Index 0 is the design surface view that StartDesign added after removing the
            // original control.
            Control previousControl = parentControl.Controls[0];

            // The original is added before the surface view is removed, so the parent never has no
            // child in between.
            parentControl.Controls.Add(originalControl);
            parentControl.Controls.Remove(previousControl);
            parentControl.ResumeLayout();

            // hook up the behaviors
            movableControlsAdorner.BehaviorService.Adorners.Remove(movableControlsAdorner);
            movableControlsAdorner = null;

            // get rid of the services
            RemoveServices();

            // the standard selection change event
            ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            selectionService.SelectionChanged -= OnSelectionChanged;
            if (editControlPointsBehavior != null)
            {
                editControlPointsBehavior.Stop();
                editControlPointsBehavior = null;
            }

            // close the designer host
            designSurface.Dispose();
            designSurface = null;
            designerHost.TransactionClosed -= OnTransactionClosed;
            designerHost = null;

            parentControl.PerformLayout();

            //sort the views in the same order as the controls
            plrView.ViewInstances.Sort((v1, v2) => originalControl.Controls.GetChildIndex(v1.View.MainControl) - originalControl.Controls.GetChildIndex(v2.View.MainControl));


            plrView.OnStopDesign();

            StopSimulationMode();

            plrView.UpdateUserConditions(null, EventArgs.Empty);
            
            // The background image is restored only after the controls have been returned and the
            // simulator has been stopped, matching the detach at the start of the method.
            originalControl.BackgroundImage = tmpBkg;
        }

        public void StopSimulationMode()
        {
            dynamicsUIManager.ResetDynamicsAndSimulatorWindow(true);
        }

        public void UpdateModelInDesignWindows()
        {
            dynamicsUIManager.UpdateModelInDesignWindows();
        }

        // Purpose: To save the current states of the windows when we start a design mode
        // Arguments: None
        // Return: Nothing
        public void SaveDefaultStates()
        {
            dynamicsUIManager?.SaveDefaultStates();
        }

        // Purpose: To apply the original states when the design mode is finished
        // Arguments: None
        // Return: Nothing
        public void ApplyDefaulStates()
        {
            dynamicsUIManager?.ApplyDefaultStates();
        }

        // Purpose: To update the panel boundaries and the corner
        // Arguments: None
        // Return: Nothing
        public void UpdatePanelBoundariesAndCorner(bool bAfterApply)
        {
            UserControl userControl = designerHost?.RootComponent as UserControl;
            if (userControl == null)
                return;

            // reinit the lower right corner
            lowerRightCorner.X = 0;
            lowerRightCorner.Y = 0;

            // get the real bottom and right corner
            foreach (Control control1 in userControl.Controls)
            {
                // For example, a child at X=30 with Width=50 pushes the corner's X to 80.
                if (lowerRightCorner.X < control1.Location.X + control1.Width)
                    lowerRightCorner.X = control1.Location.X + control1.Width;

                if (lowerRightCorner.Y < control1.Location.Y + control1.Height)
                    lowerRightCorner.Y = control1.Location.Y + control1.Height;
            }
            // Without auto resize, only the corner is tracked, and OnDesignerResize uses it as a
            // minimum size.
            if (!plrView.AutoResizePanel)
                return;

            // and update panel boundarie if necessary
            if (bAfterApply) //apply happens after the properties have been set - so afterwards, we should not use the current size of the userControl
                return;

            // update panel boundaries if necessary
            if (userControl.Width < lowerRightCorner.X || userControl.Height < lowerRightCorner.Y)
            {
                // unhook the resize event of the designed root component
                userControl.Resize -= OnDesignerResize;

                if (plrView.AutoResizePanel && userControl.Width < lowerRightCorner.X) // We should not update the viewsize. This is only ok when done after the properties have been set!                        
                    TypeDescriptor.GetProperties(userControl)["Width"].SetValue(userControl, lowerRightCorner.X);
                if (plrView.AutoResizePanel && userControl.Height < lowerRightCorner.Y)
                    TypeDescriptor.GetProperties(userControl)["Height"].SetValue(userControl, lowerRightCorner.Y);

                // hook up the resize event of the designed root component again
                userControl.Resize += OnDesignerResize;
            }
        }

        // Purpose: To update all the misplaced selected controls
        // Arguments: None
        // Return  : Nothing
        public void UpdateSelectedControlLocation()
        {

            // This is a direct cast, so a root that is not a UserControl throws here. The null
            // check below only covers a null root component.
            UserControl userControl = (UserControl) designerHost.RootComponent;
            if (userControl == null)
                return;

            Point pt;
            ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            // The starting values are int.MaxValue and int.MinValue, so the first selected control
            // always sets all four edges. With an empty selection they stay at those extremes and
            // nothing moves.
            int tempLeft = int.MaxValue;
            int tempRight = int.MinValue;
            int tempTop = int.MaxValue;
            int tempBottom = int.MinValue;

            // iterate all the  controls, trying to find the leftmost, the rightmost, the topmost
            // and the bottommost control  

            foreach (Control control in selectionService.GetSelectedComponents())
            {
                pt = control.Location;
                if (pt.Y < tempTop)
                {
                    pt = control.Location;
                    tempTop = pt.Y;
                }
                pt = control.Location;
                if (pt.X < tempLeft)
                {
                    pt = control.Location;
                    tempLeft = pt.X;
                }
                pt = control.Location;
                if ((pt.Y + control.Height) > tempBottom)
                {
                    pt = control.Location;
                    tempBottom = pt.Y + control.Height;
                }
                pt = control.Location;
                if ((pt.X + control.Width) > tempRight)
                {
                    pt = control.Location;
                    tempRight = pt.X + control.Width;
                }
            }

            int xDiff1 = 0;
            int xDiff2 = 0;
            int yDiff1 = 0;
            int yDiff2 = 0;

            // iterate again all the  controls, trying to see if one of the previous controls 
            // stands in violation with the root component, so we can modify the offset.
            foreach (Control control in selectionService.GetSelectedComponents())
            {
                pt = control.Location;
                if (pt.Y == tempTop)
                {
                    // xDiff1 and yDiff1 are negative when the selection sticks out left or above.
                    // Subtracting them below shifts the selection right or down. For example,
                    // tempLeft=-15 with DisplayRectangle.X=0 gives xDiff1=-15, and every control
                    // moves 15 to the right.
                    if (tempTop < userControl.DisplayRectangle.Y)
                        yDiff1 = tempTop - userControl.DisplayRectangle.Y;
                }


                pt = control.Location;
                if (pt.X == tempLeft)
                {
                    if (tempLeft < userControl.DisplayRectangle.X)
                        xDiff1 = tempLeft - userControl.DisplayRectangle.X;
                }


                pt = control.Location;
                if ((pt.Y + control.Height) == tempBottom)
                {
                    // This compares against the root's Height and not the display rectangle's
                    // height. Overflow past the bottom or right edge gives a positive diff that
                    // pulls the selection back up or left.
                    if (tempBottom > (userControl.DisplayRectangle.Y + userControl.Height))
                        yDiff2 = tempBottom - (userControl.DisplayRectangle.Y + userControl.Height);
                }


                pt = control.Location;
                if ((pt.X + control.Width) == tempRight)
                {
                    if (tempRight > (userControl.DisplayRectangle.X + userControl.Width))
                        xDiff2 = tempRight - (userControl.DisplayRectangle.X + userControl.Width);
                }
            }
            // With auto resize, the panel grows to fit instead, so overflow on the right and
            // bottom is not corrected by moving the controls.
            if (plrView.AutoResizePanel) // don't want to influence the dimensions
            {
                xDiff2 = 0;
                yDiff2 = 0;
            }

            // re-iterate all the values and update the controls
            foreach (Control control in selectionService.GetSelectedComponents())
            {
                // The root itself can be in the selection, and it is never moved.
                if (control != userControl)
                {
                    pt = control.Location;
                    control.Location = new Point(pt.X - xDiff1 - xDiff2, pt.Y - yDiff1 - yDiff2);
                }
            }
        }
        #endregion // public methods

        #region Private Methods
        // Purpose: To add all the services to the design host
        // Arguments: None
        // Return: Nothing
        private void AddServices()
        {
            // The host's ServiceContainer entry is shared by the menu, serialization and undo
            // services as their service provider.
            var serializationService = designerHost.GetService(typeof(ServiceContainer)) as IServiceContainer;

            // add a menu command service, so we can add menu items to our designer
            menuService = new PlrMenuCommandService(serializationService, this);
            designerHost.AddService(typeof(IMenuCommandService), menuService);

            // above that we also have to add a message list service
            designerHost.AddService(typeof(PlrView), plrView);

            // and the custom toolbox, we can also add items to the toolbox like this
            designerHost.AddService(typeof(IToolboxService), new Toolbox.ToolboxService());

            //we can also do this in other ways, by handling the services request by un/mounting ISite of the component!!!!!!!
            designerHost.AddService(typeof(DesignerOptionService), new PlrDesignerOptionService());

            // add the naming service, we need this one since we request the Primary selection on some occasions
            designerHost.AddService(typeof(INameCreationService), new NameCreationService());

            // add a component serialisation service, that will container our own code serialisation editor
            designerHost.AddService(typeof(ComponentSerializationService), new PlrSerializationService(serializationService));

            // Add an Undo Engine
            undoEngine = new PlrUndoEngine(serializationService);
            // The undo engine is created disabled so that the initial loading in StartDesign is
            // not recorded.
            undoEngine.Enabled = false;
            designerHost.AddService(typeof(UndoEngine), undoEngine);



        }

        // Purpose: To dispose all the services
        // Arguments: None
        // Return: Nothing
        private void RemoveServices()
        {
            // The engine is disabled before it is unregistered and disposed, so that removing the
            // services does not produce undo units.
            undoEngine.Enabled = false;
            designerHost.RemoveService(typeof(UndoEngine));
            designerHost.RemoveService(typeof(ComponentSerializationService));
            designerHost.RemoveService(typeof(INameCreationService));
            designerHost.RemoveService(typeof(DesignerOptionService));
            designerHost.RemoveService(typeof(PlrView));
            designerHost.RemoveService(typeof(IToolboxService));
            designerHost.RemoveService(typeof(IMenuCommandService));
            undoEngine.Dispose();
            undoEngine = null;
            menuService.Dispose();
            menuService = null;
        }

        // Purpose: To add Menu Commands
        // Arguments: None
        // Return: Nothing
        private void AddMenuCommands()
        {
            // create a menu command, that will call the event when picked
            menuService.AddCommand(new MenuCommand(new EventHandler(OnGroup), PlrMenuCommands.Group));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnUnGroup), PlrMenuCommands.Ungroup));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnDelete), PlrMenuCommands.Delete));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnUndo), PlrMenuCommands.Undo));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnRedo), PlrMenuCommands.Redo));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnCopy), PlrMenuCommands.Copy));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnPaste), PlrMenuCommands.Paste));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnPasteIgnoreMouse), PlrMenuCommands.PasteIgnoreMouse));          
            menuService.AddCommand(new MenuCommandExtended(new EventHandler(OnShowProperties), PlrMenuCommands.ShowProperties));

            // StopDesign is shown checked for as long as the designer is active.
            var cmd = new MenuCommand(new EventHandler(OnStopDesign), PlrMenuCommands.StopDesign);
            cmd.Checked = true;
            menuService.AddCommand(cmd);

            cmd = new MenuCommand(new EventHandler(OnToggleToolbox), PlrMenuCommands.ToggleToolbox);
            cmd.Checked = toolboxVisible;
            menuService.AddCommand(cmd);
            menuService.AddCommand(new MenuCommand(new EventHandler(OnToggleLibrary), PlrMenuCommands.ToggleLibrary));

            menuService.AddCommand(new MenuCommand(new EventHandler(OnTogglePropertyWindow), PlrMenuCommands.TogglePropertyWindow));

            cmd = new MenuCommand(new EventHandler(OnToggleDynamicRegions), PlrMenuCommands.ToggleDynamicRegions);
            cmd.Checked = bAdornerVisible; 
            menuService.AddCommand(cmd);

            menuService.AddCommand(new MenuCommand(new EventHandler(OnToggleDynamics), PlrMenuCommands.ToggleDynamics));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnToggleFrameLine), PlrMenuCommands.ToggleFrameLine));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnSendBackward), PlrMenuCommands.SendBackward));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnBringForward), PlrMenuCommands.BringForward));
            menuService.AddCommand(new MenuCommand(new EventHandler(OnSelectAll), PlrMenuCommands.SelectAll));
        }

        // Purpose: To remove Menu Commands
        // Arguments: None
        // Return: Nothing
        private void RemoveMenuCommands()
        {
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.Delete));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.Undo));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.Redo));

            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.StopDesign));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.ToggleToolbox));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.Copy));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.Paste));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.PasteIgnoreMouse));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.ShowProperties));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.ToggleDynamicRegions));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.ToggleDynamics));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.ToggleFrameLine));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.SendBackward));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.BringForward));
            menuService.RemoveCommand(menuService.FindCommand(PlrMenuCommands.SelectAll));
        }

        // Purpose: To pick a tool in the toolbox
        // Arguments: item is the toolboxitem we picked
        // Return: Nothing
        public void ToolPicked(ToolboxItem item)
        {
            var service = designerHost?.GetDesigner(designerHost.RootComponent) as IToolboxUser;
            service?.ToolPicked(item);
        }

        #endregion // private methods

        #region Adorners and Glyphs
        public bool AdornerVisible
        {
            get { return bAdornerVisible; }
        }

        public bool OnlyDisplaySelectedAdorners
        {
            get
            { return plrView.Surface.OnlyDisplaySelectedAdorners; }
        }

        public Adorner MovableAdorner
        {
            get { return movableControlsAdorner; }
        }

        public MovableGlyphSet GetMovableGlyphSet(Control ctrl)
        {
            return controlGlyphSets.Find(el => el.Control == ctrl);
        }

        public bool IsControlSelected(Control ctrl)
        {
            ISelectionService selectionService = (ISelectionService)designSurface.GetService(typeof(ISelectionService));

            return selectionService.GetComponentSelected(ctrl);
        }

        public void UpdateDynamicRegions()
        {
            if (designerHost == null)
                return;

            var mainUserControl = designerHost.RootComponent as UserControl;

            foreach (var ctrl in mainUserControl.Controls)
            {
                var view = PlrSurface.GetViewFromControl((Control)ctrl);
                UpdateMovableRegion(view);
            }
        }

        public void UpdateMovableRegion(IView view)
        {
            if (view == null)
                return;

            var xmlRect = plrView.GetDynamicRegion(view);
            var dynReg = GetMovableGlyphSet(view.MainControl);

            if (xmlRect.Size != Size.Empty)
                dynReg.MovableRegion = xmlRect.Size;
        }

		#endregion

		#region Component Changed Methods

		private void OnTransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
		{
			// Buffered changes are applied to the glyph sets once per transaction, so the repeated
			// change events raised while a transaction is open update each outline only once.
			foreach (ComponentChangedEventArgs changedEventArgs in updateAdornersBuffer)
			{
				// A non-control entry is skipped, and the remaining entries are still processed.
				if (!(changedEventArgs.Component is Control))
					continue;

				// all the events deliver the control as the first part
				Control adornedControl = (Control)changedEventArgs.Component;

				foreach (MovableGlyphSet glyphSet in controlGlyphSets)
				{
					if (adornedControl == glyphSet.Control)
					{
						glyphSet.OnControlTransaction(changedEventArgs.Member.Name);
					}
				}
			}

			updateAdornersBuffer.Clear();

			// After each transaction the selection is pulled back inside the panel first, and the
			// panel boundaries are measured afterwards from the corrected positions.
			UpdateSelectedControlLocation();
			UpdatePanelBoundariesAndCorner(false);

            // important: this now refreshes the correct points when we select a Plr-view Group
            if(movableControlsAdorner != null)
			    movableControlsAdorner.Enabled = bAdornerVisible; // when selecting from selection service the dynamic region adorners disappear!!!
		}

		// Purpose: React when a component was changed, Changes are added to the buffer
		//          so we do not get duplicate events when things are adjusted
		// Arguments: sender is the designer host delivering the event
		//            args are the arguments that describe the change event
		// Return: Nothing
		private void OnComponentChanged(object sender, ComponentChangedEventArgs args)
		{
			IDesignerHost designerHost = (IDesignerHost)sender;

			// Changes made inside a transaction are buffered and handled in OnTransactionClosed.
			// Transactions whose description contains "Description" are skipped entirely.
			if (designerHost.TransactionDescription != null) // called multiple time but only in the case of troubles, not for our purposes
			{
				if (designerHost.TransactionDescription.Contains("Description"))
					return;

				updateAdornersBuffer.Add(args);
			}
			else
			{
				PropertyDescriptor changedProperty = args.Member as PropertyDescriptor;
				Control eventControl = args.Component as Control;

				if (changedProperty == null || eventControl == null)
					return;

				// Changes made outside a transaction are handled right away. Only Size and
				// Location affect the outlines.
				if (changedProperty.Name == "Size")
				{
					MovableGlyphSet glyphSet = controlGlyphSets.Find(el => el.Control == eventControl);
					glyphSet?.CheckAdornersValidity();
				}
				else if (changedProperty.Name == "Location")
				{
					MovableGlyphSet glyphSet = controlGlyphSets.Find(el => el.Control == eventControl);
					glyphSet?.OnControlTransaction("Location");
				}
			}
		}

		// Purpose: React when a component was removed
		// Update the untouched dynamic list and remove the adorners
		// Arguments: sender is the designer host delivering the event
		//            args are the arguments that describe the change event
		// Return: Nothing
		private void OnComponentRemoved(object sender, ComponentEventArgs args)
		{
			Control control = args.Component as Control;
			MovableGlyphSet glyphSet = null;
			if (control == null)
				return;

			IView view = PlrSurface.GetViewFromControl(control);
			// A removed view is first marked hidden, and its stored region is saved before it is
			// dropped from the panel. An undo that adds it back goes through OnComponentAdded with
			// its old Guid.
			view.Hidden = true;

			if (view is IViewWithProperties2 viewProp)
			{
				viewProp.BeforePropertiesShown -= OnBeforePropertiesShown;
				viewProp.PropertiesApplied -= OnViewPropertiesApplied;
			}

			glyphSet = GetMovableGlyphSet(control);
			if (glyphSet != null)
			{
				// The region is written back before the glyph set is disposed, so that a re-add
				// through undo restores the outline.
				plrView.SetDynamicRegion(view, new Rectangle(control.Location, glyphSet.MovableRegion));

				glyphSet.Dispose();
				controlGlyphSets.Remove(glyphSet);
			}

			plrView.RemoveView(view);

			movableControlsAdorner.Invalidate();
		}

		// Purpose: React when a control was added
		// Update the untouched dynamic list and add the adorners
		// Arguments: sender is the designer host delivering the conrol added event event
		//            args are the arguments that describe the ameevent
		// Return: Nothing
		private void OnComponentAdded(object sender, ComponentEventArgs args)
		{
			Control control = args.Component as Control;
			if (control == null)
				return;

			IView view = PlrSurface.GetViewFromControl(control);
			view.Hidden = false;

			Guid viewGuid = PlrSurface.GetGuidFromControl(control);
			PlrViewInstance viewInfo = null;

			// A control without a Guid is new, for example from the toolbox or a paste. A control
			// with a Guid is an existing view coming back, for example through undo, and keeps its
			// identity.
			if (viewGuid == Guid.Empty) // new control
				viewInfo = plrView.AddView(view);
			else // old control
				viewInfo = plrView.AddView(view, viewGuid);

			if (viewInfo != null)
			{
				// Dynamic settings stored on the control are applied to the new instance, so that
				// copied or restored dynamics come with it.
				string dynamicSettings = PlrSurface.GetDynamicSettingsFromControl(control);
				viewInfo.SetDynamicSettings(dynamicSettings);
			}

			if (view is IViewWithProperties2 viewProp)
			{
				viewProp.BeforePropertiesShown += OnBeforePropertiesShown;
				viewProp.PropertiesApplied += OnViewPropertiesApplied;
			}

			Size movableRegion = plrView.GetDynamicRegion(view).Size;
			MovableGlyphSet glyphSet = new MovableGlyphSet(this, control);

			// An empty stored size leaves the glyph set's default region.
			if (movableRegion != Size.Empty)
				glyphSet.MovableRegion = movableRegion;

			controlGlyphSets.Add(glyphSet);
			movableControlsAdorner.Invalidate();
		    // The added control takes focus, so that keyboard commands act on it.
		    control.Focus();
		}

		// Purpose: Update connection and dynamic regions when user clicks on properties view
		// Arguments:
		// Return: Nothing
		private void OnBeforePropertiesShown(IViewPreferencesNode prefNode, IView view)
		{
			if (view == null)
				return;

			MovableGlyphSet glyphset = controlGlyphSets.Find(el => el.Control == view.MainControl);
			if (glyphset != null)
			{
				// The current outline is written to the view before the property window reads it,
				// so the window shows the size that was edited on the surface.
				plrView.SetDynamicRegion(view, new Rectangle(view.MainControl.Location, glyphset.MovableRegion));
			}
		}

		// Purpose: Update when view properties are shown and OK is pressed
		// Arguments: prefNode behind the window
		//				view that was shown or hidden
		// Return: Nothing
		private void OnViewPropertiesApplied(IViewPreferencesNode prefNode, IView view)
		{
			if (view == null)
				return;

			Size dynSize = plrView.GetDynamicRegion(view).Size;

			if (dynSize != Size.Empty)
			{
				MovableGlyphSet glyphset = controlGlyphSets.Find(mgs => mgs.Control == view.MainControl);
				if (glyphset != null)
				{
					// The outline is first moved to the control's location and then resized to the
					// size that was applied in the properties.
					glyphset.OnControlTransaction("Location");
					glyphset.MovableRegion = dynSize;
					MovableAdorner.Invalidate();
				}
			}

			UpdatePanelBoundariesAndCorner(false);

			OnPropertiesApplied(this, new EventArgs());
		}

		public void OnPropertiesApplied(object sender, EventArgs args)
		{
			PropertiesApplied?.Invoke(sender, args);
		}

		public static void AddViewToDesigner(IServiceProvider serviceProvider, IView view)
		{
			view.MainControl.Tag = view;
			AddViewToDesignerHelp(serviceProvider, view.MainControl);
		}

		public static void AddViewToDesigner(IServiceProvider serviceProvider, ContainedView cv)
		{
			// While the control is being sited, its Tag holds the contained view, so the add
			// handler can resolve the Guid and settings. Afterwards the Tag is set back to the
			// view itself.
			cv.View.MainControl.Tag = cv;
			AddViewToDesignerHelp(serviceProvider, cv.View.MainControl);
			cv.View.MainControl.Tag = cv.View;
		}

		private static void AddViewToDesignerHelp(IServiceProvider serviceProvider, Control mainControl)
		{
			var plrView = serviceProvider.GetService(typeof(PlrView)) as PlrView;
			var designerHost = serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost;
			// The control is parented to the running panel only while it is added to the
			// container, and is detached again right after. The caller then adds it to the design
			// root.
			plrView.MainControl.Controls.Add(mainControl);
			designerHost.Container.Add(mainControl);
			plrView.MainControl.Controls.Remove(mainControl);
		}
		#endregion

		#region Menu Panel Functions
		// Purpose: To delete a next control
		// Arguments: None
		// Return: Nothing
		private void OnDelete(object sender, EventArgs e)
		{
			// get the selected component
			ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
			// An empty selection returns before any transaction is opened, so no empty undo step
			// is created.
			if (selectionService.GetSelectedComponents().Count == 0)
				return;
			
            bool success = false;
            
            // add an undo option
			DesignerTransaction designertransaction = designerHost.CreateTransaction(string.Format("Deleting {0} components", 
								selectionService.GetSelectedComponents().Count) );

            // remome sub componentn
            foreach (Control control in selectionService.GetSelectedComponents())
            {
                IView view = PlrSurface.GetViewFromControl(control);
                // The panel's own view is never deleted.
                if (view != null && view != plrView)
                {
                    designerHost.Container.Remove(control);
                    control.Parent = null;
                    success = true;
                }
            }

			// A transaction that removed nothing is cancelled, so the undo history only gets real
			// deletions.
			if (success) 
				designertransaction.Commit();
			else 
				designertransaction.Cancel();
		
			UpdatePanelBoundariesAndCorner(false);
		}

		// Purpose: To add a new control to the plr surface
		// Arguments: user is a button in the toolbox
		// Return: Nothing
		private void OnGroup(object sender, EventArgs e)
		{
            UserControl userControl = (UserControl)designerHost.RootComponent;

            ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            ICollection selComps = selectionService.GetSelectedComponents();
            // With exactly one selected item, Group acts as Ungroup. If that item is not a group,
            // nothing happens.
            if (selComps.Count == 1)//if a single group item is selected, we just "ungroup" it, to remove it.
            {
                OnUnGroup(sender, e);
                return;
            }

            // add an undo option
            DesignerTransaction designertransaction = designerHost.CreateTransaction(String.Format("Grouping {0} components", selComps.Count));

            // Controls that have no contained view are left out of the group.
            var views = selComps.Cast<Control>().Select(plrView.GetContainedView).Where(cv => cv != null).ToList();
            Grouper grouper = new Grouper();
            var view = grouper.Group(plrView.ViewHost3, views);

            // remove the checked entities from the udcs and db
            foreach (var entry in views)
            {
                // The member controls are removed from the surface before the group control is
                // sited, so the undo unit records the removal and the addition together.
                userControl.Controls.Remove(entry.View.MainControl);
                designerHost.Container.Remove(entry.View.MainControl);
            }

            //move the processcontrol 
            AddViewToDesigner(designerHost, view);
            userControl.Controls.Add(view.MainControl);

            // and select it after it has been added
            selectionService.SetSelectedComponents(new Collection<Component>() { view.MainControl });

            // finalize undo state
            designertransaction.Commit();

            //move processcontrol so it can be seen in View (location based on encompassing panels)
            int xpos = Math.Max(view.MainControl.Left, 0);
            int ypos = Math.Max(view.MainControl.Top, 0);
            view.MainControl.Location = new Point(xpos, ypos);

            // and notify that the group got added, the property window will update
            // the properties of the view
            OnGroupChanged(true);
		}

		// Purpose: To delete a group control
		// Arguments: None
		// Return: Nothing
		private void OnUnGroup(object sender, EventArgs e)
		{
			// get the selected component
            ISelectionService selectionService = (ISelectionService) designerHost.GetService(typeof(ISelectionService));
            var groupItem = (selectionService.PrimarySelection as Control)?.Tag as qualelia.Client.View.Plr.ViewObjects.Group.Group;
            // Only a primary selection whose Tag is a group can be ungrouped.
            if (groupItem == null) return;

            Grouper grouper = new Grouper();
            var views = grouper.Ungroup(plrView, groupItem);

            // add an undo option
            DesignerTransaction designertransaction = designerHost.CreateTransaction("Ungrouping");

            var surfUserControl = (UserControl)designerHost.RootComponent;
            // add the controls
            var collection = new Collection<Component>();
            foreach (var cv in views)
            {   
                // The member views are sited and added before the group is removed, so nothing
                // disappears from the surface in between.
                AddViewToDesigner(designerHost, cv);
                surfUserControl.Controls.Add(cv.View.MainControl);
                collection.Add((cv.View.MainControl as Component));
            }

            // remove the checked entities from the udcs and db
            surfUserControl.Controls.Remove(groupItem.MainControl);
            designerHost.Container.Remove(groupItem.MainControl);

            // and add the previous selected items to the selection service
            selectionService.SetSelectedComponents(collection);
            
            // finalize undo state
            designertransaction.Commit();

            // and notify that the group got removed, the property window will update
            // the properties of the view
            OnGroupChanged(false); 
		}

		// Purpose: To Undo a menu command
		// Arguments: None
		// Return: Nothing
		private void OnUndo(object sender, EventArgs e)
		{
			PlrUndoEngine undoEngine1 = (PlrUndoEngine)designerHost.GetService(typeof(UndoEngine));
			if (undoEngine1 != null)
				undoEngine1.DoUndo();
		}

		// Purpose: To Redo a menu command
		// Arguments: None
		// Return: Nothing
		private void OnRedo(object sender, EventArgs e)
		{
			PlrUndoEngine undoEngine1 = (PlrUndoEngine)designerHost.GetService(typeof(UndoEngine));
			if (undoEngine1 != null)
				undoEngine1.DoRedo();
		}

		// Purpose: To Close the Designer
		// Arguments: None
		// Return: Nothing
		private void OnStopDesign(object sender, EventArgs e)
		{
			StopDesign();
		}

		// Purpose: To show of hide the toolbox
		// Arguments:       
		private void OnToggleToolbox(object sender, EventArgs e)
		{
            designerWindowManager.ToggleWindow(plrView, DesignerWindowType.Toolbox);
		}

        // Purpose: To show of hide the control library
        // Arguments: None
        // Return: Nothing
        private void OnToggleLibrary(object sender, EventArgs e)
        {
            designerWindowManager.ToggleWindow(plrView, DesignerWindowType.ControlLibrary);
        }

		// Purpose: To copy a component
		// Arguments: None
		// Return: Nothing
		private void OnCopy(object sender, EventArgs e)
		{
            ISelectionService selectionService = (ISelectionService)designSurface.GetService(typeof(ISelectionService));
            ICollection selectedItems = selectionService.GetSelectedComponents();
			if (selectedItems.Count == 0) return;

            // serialize list of view objects
            var userControl = designerHost.RootComponent as UserControl;

            // min is the lowest child index among the selection, and each copy stores its index
            // relative to that. For example, indexes 4 and 6 are stored as 0 and 2. For a root
            // with no children, min stays at -1.
            var min = userControl.Controls.Count - 1;
            foreach (Control ctrl in selectedItems)
                if (userControl.Controls.GetChildIndex(ctrl, false) < min)
                    min = userControl.Controls.GetChildIndex(ctrl, false);

            var viewCopies = new List<PlrViewCopy>(selectedItems.Count);
            foreach (Control control in selectedItems)
            {
                var view = PlrSurface.GetViewFromControl(control);
                if (view == null || view == plrView) continue;

                // The current outline is written to the view before copying, so the copy carries
                // the size that was edited on the surface.
                plrView.SetDynamicRegion(view);

                // The parent's window handle marks which panel the copy came from. Paste compares
                // it with its own handle to decide how far to offset.
                viewCopies.Add(new PlrViewCopy(view, parentControl.Handle.ToString(), plrView.GetDynamicSettings(view), plrView.GetDynamicRegion(view).Size,
                        min == -1 ? -1 : userControl.Controls.GetChildIndex(view.MainControl) - min));
            }

			if (viewCopies.Count > 0)
			{
				// set data in clipboard
				Clipboard.SetData("Plr.Copy", viewCopies);
                UpdatePasteIcon();
			}
		}

        public void UpdatePasteIcon()
        {
            // Only PasteIgnoreMouse is enabled or disabled here.
            MenuCommand menuCommand1 = menuService?.FindCommand(PlrMenuCommands.PasteIgnoreMouse);
            if (menuCommand1 != null)
                menuCommand1.Enabled = Clipboard.ContainsData("Plr.Copy");
        }

		// Purpose: To Toggle Dynamic Regions
		// Arguments: None
		// Return: Nothing
		private void OnToggleDynamicRegions(object sender, EventArgs e)
		{
			bAdornerVisible = !bAdornerVisible;
			movableControlsAdorner.Enabled = bAdornerVisible;
			movableControlsAdorner.Invalidate();

			// update checked status of menu
			MenuCommand command = (MenuCommand)sender;
			command.Checked = bAdornerVisible;
		}

		// Purpose: To show or hide the dynamics window
		// Arguments: None
		// Return: Nothing
		private void OnToggleDynamics(object sender, EventArgs e)
		{
			dynamicsUIManager.ToggleDynamicsForm();
		}

		// Purpose: To show or hide the simulation window
		// Return: Nothing
		private void OnToggleFrameLine(object sender, EventArgs e)
		{
            // Toggle SimulatioForm + StatusBar
            dynamicsUIManager.ToggleSimulatorForm();
		}

		// Purpose: To bring forward a control
		// Arguments: 
		// Return: Nothing
		private void OnBringForward(object sender, EventArgs e)
		{
			// get the selected component
			ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            if (selectionService.PrimarySelection is Control control)
                ControlIndexReordering.BringForward(control);
        }

		// Purpose: To send backward a control
		// Arguments:
		// Return: Nothing
		private void OnSendBackward(object sender, EventArgs e)
		{
			// get the selected component
			ISelectionService selectionService = (ISelectionService)designerHost.GetService(typeof(ISelectionService));
            if (selectionService.PrimarySelection is Control control)
                ControlIndexReordering.SendBackward(control);
        }

		// Purpose: To paste a new control
		// Return: Nothing
		private void OnPasteIgnoreMouse(object sender, EventArgs e)
		{
			InternalPaste(true);
        }

        // Purpose: To paste a new control
        // Return: Nothing
        private void OnPaste(object sender, EventArgs e)
        {
            InternalPaste(false);
        }

        private void InternalPaste(bool bIgnoreMouse)
		{
			int pasteXOffset = xOffset;
			int pasteYOffset = yOffset;

			if (!Clipboard.ContainsData("Plr.Copy"))
			{
				UpdatePasteIcon();
				return;
			}

			// get xml of control
		    List<PlrViewCopy> viewCopies = Clipboard.GetData("Plr.Copy") as List<PlrViewCopy>;
		    if (viewCopies == null || viewCopies.Count == 0) return;
			
			// add an undo option
			DesignerTransaction designertransaction = designerHost.CreateTransaction(String.Format("Pasting {0} components ({1})",viewCopies.Count, 
                                                                                                   DateTime.Now.ToString("HH:mm:ss.fff")));

            var surfUserControl = (designerHost.RootComponent as UserControl);

            // to clear selection later
            var copies = new List<Control>();
            // minPos is the top-left corner of all the copies together. Mouse pastes keep each
            // copy's offset from that corner.
            var minPos = viewCopies[0].Location;
            foreach (PlrViewCopy viewCopy in viewCopies)
            {
                if (viewCopy.Location.X < minPos.X) 
                    minPos.X = viewCopy.Location.X;
                if (viewCopy.Location.Y < minPos.Y)
                    minPos.Y = viewCopy.Location.Y;
            }
            // The cursor position is read once before the loop, so all items are placed relative
            // to the same point.
            var curPos = surfUserControl.PointToClient(Cursor.Position);

            IView view = null;
            foreach (PlrViewCopy viewCopy in viewCopies)
			{
                // create an instance from the controlType
                try
                {
                    view = ViewObjectManager.CreateViewObject(viewCopy.ViewType, plrView.ViewHost3, plrView);
                    var xml = new XmlDocument();
                    xml.LoadXml(viewCopy.Configuration);
                    view.LoadFromXml(xml);
                }
                catch (Exception ex)
                {
                    // A copy that fails to load becomes an error view holding its raw
                    // configuration, and the paste goes on with the other items.
                    view = new qualelia.View.Utility.ErrorView(ex.Message, ex.ToString(), viewCopy.ViewType, viewCopy.Configuration);
                    qualeliaLogger.DebugFormat("Error loading view: {0}", ex.ToString());
                }

                AddViewToDesigner(designerHost, view);

                // check wether we have moved it to a different panel
                if (viewCopy.PanelId != parentControl.Handle.ToString())
                {
                    // For a paste from another panel, auto resize keeps the source position and
                    // grows the panel to fit. Without auto resize, the offset pulls the item back
                    // inside. For example, item X=90 with width 30 on a 100-wide panel gives a
                    // paste X offset of -20.
                    if (plrView.AutoResizePanel)
                    {
                        pasteXOffset = pasteYOffset = 0;
                        if (surfUserControl.Width < viewCopy.Location.X + viewCopy.Size.Width)
                            surfUserControl.Width = viewCopy.Location.X + viewCopy.Size.Width;
                        if (surfUserControl.Height < viewCopy.Location.Y + viewCopy.Size.Height)
                            surfUserControl.Height = viewCopy.Location.Y + viewCopy.Size.Height;
                    }
                    else
                    {
                        pasteXOffset = Math.Min(0, -(viewCopy.Size.Width - surfUserControl.Width + viewCopy.Location.X));
                        pasteYOffset = Math.Min(0, -(viewCopy.Size.Height - surfUserControl.Height + viewCopy.Location.Y));
                    }
                }
                else if (surfUserControl.Width < viewCopy.Location.X + xOffset + viewCopy.Size.Width ||
                        surfUserControl.Height < viewCopy.Location.Y + yOffset + viewCopy.Size.Height)
                {
                    pasteXOffset = pasteYOffset = 0;
                }
                else
                {
                    pasteXOffset = 10;
                    pasteYOffset = 10;
                }

                var p = new Point(viewCopy.Location.X + pasteXOffset, viewCopy.Location.Y + pasteYOffset); //use ordinary paste offset!

                if (!bIgnoreMouse)
                {
                    var cms = menuService as PlrMenuCommandService;
                    if (cms != null)
                    {
                        var menuPt = surfUserControl.PointToClient(cms.MenuPosition);
                        // The context menu position is used when there is one. Otherwise the
                        // cursor is used.
                        p = new Point(viewCopy.Location.X - minPos.X + menuPt.X, viewCopy.Location.Y - minPos.Y + menuPt.Y);
                    }
                    else
                        p = new Point(viewCopy.Location.X - minPos.X + curPos.X, viewCopy.Location.Y - minPos.Y + curPos.Y);
                }

                // Clamping keeps at least 20 px inside the right and bottom edges, and 5 px from
                // the left and top. For example, on a 200-wide panel X=195 becomes 180, and X=2
                // becomes 5.
                if (p.X + 20 > surfUserControl.Width)
                    p.X = surfUserControl.Width - 20;
                else if (p.X - 5 < 0)
                    p.X = 5;
                if (p.Y + 20 > surfUserControl.Height)
                    p.Y = surfUserControl.Height - 20;
                else if (p.Y - 5 < 0)
                    p.Y = 5;

                view.MainControl.Location = p;
                view.MainControl.Size = viewCopy.Size;
                plrView.SetDynamicSettings(view, viewCopy.DynamicConfiguration);
                MovableGlyphSet glyphSet = controlGlyphSets.Find(mgs => mgs.Control == view.MainControl);
                if (glyphSet != null)
                {
                    glyphSet.OnControlTransaction("Location");
                    glyphSet.MovableRegion = viewCopy.AdornerSize;
                }
                surfUserControl.Controls.Add(view.MainControl);
                // The relative z-order of the copies is applied through their stored child index.
                // A value of -1 keeps the default position.
                if(viewCopy.ChildIndex > -1)
                    surfUserControl.Controls.SetChildIndex(view.MainControl, viewCopy.ChildIndex);
                copies.Add(view.MainControl);

                // The stored locations move with the offset and the panel id is set to this panel.
                // The clipboard is rewritten at the end, so repeated pastes cascade by (10,10)
                // each time.
                viewCopy.Location.X += pasteXOffset;
                viewCopy.Location.Y += pasteYOffset;
                viewCopy.PanelId = parentControl.Handle.ToString(); //if we immediately copy this new item, it should be pasted on top!
			}

            // finalize undo state
            designertransaction.Commit();

            // and select all the new items
            ISelectionService selectionService = (ISelectionService)designSurface.GetService(typeof(ISelectionService));
            selectionService.SetSelectedComponents(copies, SelectionTypes.Replace);

            UpdatePanelBoundariesAndCorner(false);

            plrView.ApplySettings();

            //reset clipboard to update positions
            Clipboard.SetData("Plr.Copy", viewCopies);
        }

        public static bool CanPaste()
        {
            // Reading the clipboard can throw, for example when another process has it open. In
            // that case paste is reported as not possible.
            try
            {
                return Clipboard.ContainsData("Plr.Copy");
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Purpose: To Select All controls
        // Return: Nothing
        private void OnSelectAll(object sender, EventArgs e)
        {
            List<Control> controls = new List<Control>();

            // add an undo option
            DesignerTransaction designertransaction = designerHost.CreateTransaction("SelectAll");

            foreach (var item in plrView.GetContainedViews(null))
                controls.Add(item.View.MainControl);

            if (controls.Count <= 0)
            {
                designertransaction.Cancel();
                return;
            }

            // and select all the new items
            ISelectionService selectionService = (ISelectionService)designSurface.GetService(typeof(ISelectionService));
            if (selectionService == null)
            {
                designertransaction.Cancel();
                return;
            }

            // If the primary selection is among the views, the views are added to the selection so
            // the primary item is kept. Otherwise the selection is replaced.
            if (controls.Cast<object>().Contains(selectionService.PrimarySelection))
                selectionService.SetSelectedComponents(controls, SelectionTypes.Add);
            else
                selectionService.SetSelectedComponents(controls, SelectionTypes.Replace);

            // finalize undo state
            designertransaction.Commit();

            UpdatePanelBoundariesAndCorner(false);
        }

		public void ApplySettings()
		{
			ApplySettingsToSurface(this, new EventArgs());
		}

		// Purpose: To toggle the visibility of the properties window
		// Arguments:
		// Return: Nothing
		private void OnTogglePropertyWindow(object sender, EventArgs e)
		{
			designerWindowManager.ToggleWindow(plrView, DesignerWindowType.Properties);
		}

		// Purpose: To show the properties of the current control
		private void OnShowProperties(object sender, EventArgs e)
		{
			ISelectionService selectionService = designerHost.GetService(typeof(ISelectionService)) as ISelectionService;
			Control primary = selectionService?.PrimarySelection as Control;
			if (primary == null) return;
			
		    IView currentSelectedView = null;
		    PlrView plrViewSelected = null;

		    PropCommandEventArgs args = e as PropCommandEventArgs;
            if (args?.View != null)
            {
                currentSelectedView = args.View;
                plrViewSelected = currentSelectedView as PlrView;

                // For a child view, a property window opens for that view only. The panel itself
                // goes through the surface's own property dialog further down.
                if (plrViewSelected == null)
                {
                    qualelia.Client.View.Plr.PropertyModel.UI.PropertyWindowManager m_propertyWindowManager = new Client.View.Plr.PropertyModel.UI.PropertyWindowManager();
                    m_propertyWindowManager.PropertiesSaved += (o, args1) => PropertiesApplied?.Invoke(o, args1);
                    m_propertyWindowManager.ShowPropertyWindow(plrView.ViewHost3, plrView, new List<IView> { currentSelectedView }, plrView.MainControl);
                }
            }
			else
			{
			    currentSelectedView = PlrSurface.GetViewFromControl(primary);
			    plrViewSelected = currentSelectedView as PlrView;
			    if (plrViewSelected == null)
			    {
			        // Views are collected from all selected controls, so several views can be
			        // edited together. Controls that have no view are skipped.
			        var selectedViews = new List<IView>(selectionService.GetSelectedComponents().OfType<Control>().Select(PlrSurface.GetViewFromControl).Where(v => v!=null).ToList());
			        var m_propertyWindowManager = new Client.View.Plr.PropertyModel.UI.PropertyWindowManager();
                    m_propertyWindowManager.PropertiesSaved += (o, args1) => PropertiesApplied?.Invoke(o, args1);
                    m_propertyWindowManager.ShowPropertyWindow(plrView.ViewHost3, plrView, selectedViews, plrView.MainControl);
			    }
			}

            if (plrViewSelected == null) // "propertyview",  also fe. udc
                return;

			var mainUserControl = designerHost.RootComponent as UserControl;
			int iControls = mainUserControl.Controls.Count;
			for (int i = 0; i < iControls; ++i)
			{
				// Index i is used, because nothing is removed from the collection in this loop.
				var control1 = mainUserControl.Controls[i];
				IView view = PlrSurface.GetViewFromControl(control1);
				var glyphSet = controlGlyphSets.Find(el => el.Control == control1);
				if (glyphSet != null) // not find only due to design mode ...
				{
					plrView.SetDynamicRegion(view, new Rectangle(control1.Location, glyphSet.MovableRegion));
				}
			}

			plrView.Surface.UpdateSize(primary.Size); 
			plrView.Surface.ShowProperties(ApplySettingsToSurface);
		}

		// Purpose: To do the work of applying the properties in the view
		private void ApplySettingsToSurface(object sender, EventArgs e)
		{
			if (designerHost == null)
				return;

			var userControl = designerHost.RootComponent as UserControl;
			// This passes true, so the panel is not grown to fit here. The size from the
			// properties is applied as it stands.
			UpdatePanelBoundariesAndCorner(true);

			plrView.Surface.ApplySettings(userControl);

			var componentChanged = (IComponentChangeService)designSurface.GetService(typeof(IComponentChangeService));
			// The change notification makes the panel's background image update at once and not
			// only at the end of a transaction.
			componentChanged.OnComponentChanged(userControl, null, null, null); //really needed here for panel background image (when resizing only taken into account at transaction end)  

			plrView.ApplySettings();
		}
		#endregion

		#region Load and Save To Xml
		// Function name  : SaveToXml
		// Description    : Save the viewobjects to an XmlTextWriter
		// Argument       : xmlOut is the XMlTextWriter to save to
		public void SaveToXml(XmlTextWriter xmlOut)
        {
			xmlOut.WriteStartElement("Designer");
			XmlHelper.AddElement(xmlOut, "ToolboxFormState", toolboxFormState);
			XmlHelper.AddElement(xmlOut, "ToolboxVisible", toolboxVisible);
            xmlOut.WriteEndElement();
        }
		// Function name  : LoadFromXml
		// Description    : Load the viewobjects from an XmlElement
		// Argument       : parentNode is the XmlElement that contains all viewobjects
		public void LoadFromXml(XmlElement parentNode)
		{
			// If the element is missing, node is null. The current values are passed as the
			// defaults for the two settings.
			var node = parentNode["Designer"];
			toolboxFormState = XmlHelper.LoadElementString(node, "ToolboxFormState", toolboxFormState);
			toolboxVisible = XmlHelper.LoadElementBool(node, "ToolboxVisible", toolboxVisible);
		}
		#endregion
    }
}
