/*
 * Provides a DevExpress grid cell editor that shows no text and instead draws alert and alarm
 * icons for its row, plus one glyph button that opens a modal events dialog. The repository item
 * holds the shared settings: grid view, profile, config, expression compiler and popup callback.
 * RegisterEdit ties the editor control, view-info and painter types to one editor name, and Assign
 * copies the settings into the item clones the grid makes. The active editor control and the
 * painter for idle cells both map a grid row to a data-source index and call the shared
 * DrawEventIcons, which picks icons by the row's type. GridView must be set before any painting or
 * click, since every path dereferences it. A comparer at the end orders strings and placeholders
 * by abbreviation, ignoring case.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using System.Drawing;

using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.Accessibility;
using DevExpress.Utils.Gesture;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;
using cytaRio.Shared.Inspectra;
using cytaRio.QuadaRo.Properties;




namespace cytaRio.Shared.Gui.Inspectra.Controls.Grid
{
  [UserRepositoryItem("EventsRepositoryItemButtonEdit")]
  public class EventsRepositoryItemButtonEdit : RepositoryItemButtonEdit {

    /// <summary>
    /// Built once in the static constructor; image 0 is the glyph that every instance's constructor
    /// puts on its button.
    /// </summary>
    public static ImageList ImageList;

    bool alarmActive;
    bool alertActive;
    public CExpressionCompilerBase ExpressionCompiler;
    /// <summary>
    /// Called with true just before the events dialog opens and with false after it closes.
    /// </summary>
    public EventPopupShown EventPopupShownHandler;

    /// <summary>
    /// Returns the same field as the GridView property; the control and painter reach the grid
    /// through this.
    /// </summary>
    public GridView GetGridView()
    {
      return this.gridView;
    }


    GridView gridView;

    public IConfig config;

    InspectraSpectrumProfile profile;
    List<object> sourceList;

    public IConfig Config
    {
      get { return this.config; }
      set { this.config = value; }
    }

    public InspectraSpectrumProfile Profile
    {
      get { return this.profile; }
      set { this.profile = value; }
    }


    public GridView GridView
    {
      get { return this.gridView; }
      set { this.gridView = value; }
    }


    /// <summary>
    /// Replaces sourceList with a new List holding the current elements, so later changes to the
    /// binding list do not reach it; whichever of Bands, Combinations or SourceList is set last
    /// wins.
    /// </summary>
    public BindingList<CInspectraBand> Bands
    {
      set 
      {
        sourceList = new List<object>();
        sourceList.AddRange(value);
      }
    }


    public BindingList<CInspectraCombination> Combinations
    {
      set
      {
        sourceList = new List<object>();
        sourceList.AddRange(value);
      }
    }


    public List<object> SourceList
    {
      get { return this.sourceList; }
      set { this.sourceList = value; }
    }

    public bool AlertActive
    {
      get { return this.alertActive; }
    }

    public bool AlarmActive
    {
      get { return this.alarmActive; }
    }

    /// <summary>
    /// Builds a 12x12, 24-bit list with magenta as transparent, scales the resource bitmap to 12x12
    /// and adds it with AddStrip. AddStrip cuts the strip into ImageSize-wide pieces, so a
    /// 12-pixel-wide bitmap yields exactly one image at index 0. Registration runs last.
    /// </summary>
    static EventsRepositoryItemButtonEdit()
    {
      ImageList = new ImageList();
      ImageList.ColorDepth = ColorDepth.Depth24Bit;
      ImageList.TransparentColor = Color.Magenta;
			ImageList.ImageSize = new System.Drawing.Size(12, 12);

			Bitmap bmp = Resources.LightningRed;
			var scaled = new Bitmap(12, 12);
			using (Graphics graphics = Graphics.FromImage(scaled))
			{
				graphics.DrawImage(bmp, 0, 0, 12, 12);
			}
			ImageList.Images.AddStrip(scaled);
			RegisterEdit();


    }

    /// <summary>
    /// Binds the name "EventsButtonEdit" to the control, item, view-info and painter types; both
    /// EditorTypeName overrides return this same string, which is how DevExpress pairs the item
    /// with its control.
    /// </summary>
    public static void RegisterEdit() {
      EditorClassInfo eci = new EditorClassInfo("EventsButtonEdit",
                                                typeof(EventsButtonEdit),
                                                typeof(EventsRepositoryItemButtonEdit),
                                                typeof(EventsEditViewInfo),
                                                new EventsEditPainter(),
                                                false,
                                                EditImageIndexes.ButtonEdit,
                                                typeof(ButtonEditAccessible));
      EditorRegistrationInfo.Default.Editors.Add(eci);
    }

    /// <summary>
    /// Clears the default buttons so the single glyph button added here is always Buttons[0], the
    /// index that HideButton, ShowButton, InvokeButton and the ButtonClick handler rely on.
    /// </summary>
    public EventsRepositoryItemButtonEdit() : base()
    {
      // Remove all fancy buttons and add some images.
      this.Buttons.Clear();

      // Glyph kind, empty caption, width 16, enabled, visible, not placed on the left, centered,
      // showing image 0 of the static list.
      EditorButton button = new EditorButton(ButtonPredefines.Glyph,
                                                "",
                                                16,
                                                 true,
                                                true,
                                                false,
                                                 DevExpress.Utils.HorzAlignment.Center,
                                                 ImageList.Images[0]);

      this.Buttons.Add(button);

      this.DoubleClick += new System.EventHandler(EventsRepositoryItemButtonEdit_DoubleClick);
      this.Click += new System.EventHandler(EventsRepositoryItemButtonEdit_Click);
      this.ButtonClick += new ButtonPressedEventHandler(EventsRepositoryItemButtonEdit_ButtonClick);
      this.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(EventsRepositoryItemButtonEdit_CustomDisplayText);
    }

    /// <summary>
    /// Blanks the text for every value so the cell shows only the drawn icons and the button.
    /// </summary>
    void EventsRepositoryItemButtonEdit_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
    {
      e.DisplayText = "";
    }

    /// <summary>
    /// Assumes the button added by the constructor is still at index 0; with an empty Buttons
    /// collection this throws.
    /// </summary>
    public void HideButton()
    {
      Buttons[0].Visible = false;
    }

    public void ShowButton()
    {
      Buttons[0].Visible = true;
    }

    public override string EditorTypeName
    {
      get { return "EventsButtonEdit"; }
    }

    /// <summary>
    /// DevExpress calls Assign when it clones the item for in-place editing; copying these fields
    /// lets the clone reach the same grid, compiler, profile, source list and callback. When the
    /// source is not an events item, only the base settings are copied.
    /// </summary>
    public override void Assign(RepositoryItem item)
    {
      base.Assign(item);
      EventsRepositoryItemButtonEdit ev = item as EventsRepositoryItemButtonEdit;

      if (ev == null)
        return;

      gridView = ev.GridView;
      alarmActive = ev.AlarmActive;
      alertActive = ev.AlertActive;
      this.ExpressionCompiler = ev.ExpressionCompiler;
      this.SourceList = ev.SourceList;
      Profile = ev.profile;
      this.EventPopupShownHandler = ev.EventPopupShownHandler;
    }

    private void EventsRepositoryItemButtonEdit_DoubleClick(object sender, EventArgs e)
    {
      EventsButtonEdit ebe = sender as EventsButtonEdit;

      if (ebe == null)
      {
        return;
      }
      ebe.GetTextBox();
    }

    private void EventsRepositoryItemButtonEdit_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Only button 0 opens the dialog. The focused row is mapped to a data-source index, and the
    /// row object is passed to the dialog either as src (band or combination) or as signal (any
    /// other IList item). The editor is closed afterwards even when no row was found.
    /// </summary>
    protected virtual void EventsRepositoryItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      if (e.Button.Index != 0)
        return;

      // edit!
      int FocusedRowHandle = GridView.FocusedRowHandle;
      // Negative for group rows and invalid handles, in which case no dialog opens. In a sorted
      // view, for example, row handle 3 may map to source index 7, which then indexes DataSource
      // directly.
      int DataSourceIndex = GridView.GetDataSourceRowIndex(FocusedRowHandle);

        if (DataSourceIndex >= 0)
        {
          object src = null;
          IEventSignal signal = null;

          // Order of checks matters: both BindingList types also implement IList, so they must be
          // tried before the generic IList branch, or their rows would be handed over as a signal,
          // which is null if they do not implement IEventSignal.
          BindingList<CInspectraBand> list = GridView.DataSource as BindingList<CInspectraBand>;
          BindingList<CInspectraCombination> list2 = GridView.DataSource as BindingList<CInspectraCombination>;
          System.Collections.IList list3 = GridView.DataSource as System.Collections.IList;
          if (list != null)
          {
            src = (GridView.DataSource as BindingList<CInspectraBand>)[DataSourceIndex];
          }
          else if (list2 != null)
          {
            src = (GridView.DataSource as BindingList<CInspectraCombination>)[DataSourceIndex];
          }
          else if (list3 != null)
          {
            signal = list3[DataSourceIndex] as IEventSignal;
          }
          if (this.EventPopupShownHandler != null)
            EventPopupShownHandler(true);

          // The dialog receives the same compiler and may change these two members, so they are
          // saved here and written back once it closes.
          ExpressionInputFilter filter = this.ExpressionCompiler.InputFilter;
          qualelia.Expressions.IFilterFunctions functions = this.ExpressionCompiler.FilterFunctions;

          InspectraEventsForm ief = new InspectraEventsForm(this.profile, src, signal, this.config, this.ExpressionCompiler);
          // ShowDialog blocks until the form closes, so the restore and callback below run only
          // after that.
          ief.ShowDialog(BMWizardForm.ParentFormForWizards);

          this.ExpressionCompiler.InputFilter = filter;
          this.ExpressionCompiler.FilterFunctions = functions;

          if (this.EventPopupShownHandler != null)
            EventPopupShownHandler(false);
        }

        GridView.CloseEditor();
    }
  }

  /// <summary>
  /// The static constructor registers the editor in case this control type is touched before the
  /// repository item.
  /// </summary>
  class EventsButtonEdit : ButtonEdit
  {
    static EventsButtonEdit()
    {
      EventsRepositoryItemButtonEdit.RegisterEdit();
    }
    
    public EventsButtonEdit()
      : base()
    {
    }

    /// <summary>
    /// Routes a click on button 0 through base OnClickButton, the same path a user click takes,
    /// using a fresh default appearance.
    /// </summary>
    public void InvokeButton()
    {
      var e = new EditorButtonObjectInfoArgs(this.Properties.Buttons[0], new DevExpress.Utils.AppearanceObject());
      base.OnClickButton(e);
      
    }


    /// <summary>
    /// An active editor sits on the focused row, so the icons are drawn for FocusedRowHandle over
    /// the base paint; nothing is drawn when the client area lies outside the clip.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      base.OnPaint(e);

      Graphics g = e.Graphics;
      GridView GridView = (this.ViewInfo.Item as EventsRepositoryItemButtonEdit).GetGridView();

      int FocusedRowHandle = GridView.FocusedRowHandle;

      Rectangle bRect = base.ClientRectangle;

      if (!bRect.IntersectsWith(e.ClipRectangle))
        return;

      int DataSourceIndex = GridView.GetDataSourceRowIndex(FocusedRowHandle);
      
      EventsEditPainter.DrawEventIcons(g, GridView, bRect, DataSourceIndex);
    }

    


    /// <summary>
    /// The back color is set on the item's appearance before base painting uses it. Used bands and
    /// combinations turn light green, and unused ones get GetBackColor's result. For signals, only
    /// those with compilation errors change the color, to red.
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
      GridView gridView = this.Properties.GetGridView();

      int FocusedRowHandle = this.Properties.GetGridView().FocusedRowHandle;
      int DataSourceIndex = gridView.GetDataSourceRowIndex(FocusedRowHandle);

      if (DataSourceIndex >= 0)
      {
        // GetRowHandle turns the source index back into a row handle; the three as-casts each give
        // null unless the row is of that type.
        CInspectraBand band = gridView.GetRow(gridView.GetRowHandle(DataSourceIndex)) as CInspectraBand;
        CInspectraCombination combi = gridView.GetRow(gridView.GetRowHandle(DataSourceIndex)) as CInspectraCombination;
        IEventSignal signal = gridView.GetRow(gridView.GetRowHandle(DataSourceIndex)) as IEventSignal;
        if (band != null)
        {
          if (band.IsUsed)
            this.Properties.Appearance.BackColor = System.Drawing.Color.LightGreen;
          else
            this.Properties.Appearance.BackColor = this.Properties.Appearance.GetBackColor();
        }
        else if (combi != null)
        {
          if (combi.IsUsed)
            this.Properties.Appearance.BackColor = System.Drawing.Color.LightGreen;
          else
            this.Properties.Appearance.BackColor = this.Properties.Appearance.GetBackColor();
        }
        else if (signal != null)
        {
          if (signal.HasCompilationErrors)
            this.Properties.Appearance.BackColor = System.Drawing.Color.Red;
        }
      }
      base.OnPaintBackground(e);
    }

    public override string EditorTypeName { get { return "EventsButtonEdit"; } }

    /// <summary>
    /// Hides the base Properties with a typed one; Content visibility makes the designer serialize
    /// the item's settings inline.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new EventsRepositoryItemButtonEdit Properties { get { return base.Properties as EventsRepositoryItemButtonEdit; } }

    /// <summary>
    /// MaskBox is the editor's inner text box.
    /// </summary>
    internal TextBox GetTextBox()
    {
      return this.MaskBox;
    }

    protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo) {
      base.OnClickButton(buttonInfo);
    }
    protected override void ParseEditorValue()
    {
      base.ParseEditorValue();
    }

    protected override void OnValidated(EventArgs e)
    {
      base.OnValidated(e);
    }

  }

  class EventsEditViewInfo : ButtonEditViewInfo
  {
    public EventsEditViewInfo(RepositoryItem item) : base(item) { }

    /// <summary>
    /// Reports that buttons are drawn whatever the base class's conditions would decide.
    /// </summary>
    protected override bool IsDrawButtons
    {
      get
      {
        return true;
      }
    }
    
  }

  class EventsEditPainter : ButtonEditPainter
  {
    public EventsEditPainter()
      : base()
    {
    }

    protected override void DrawRectangle(ControlGraphicsInfoArgs info, System.Drawing.Brush brush, Rectangle bounds, int thin)
    {
      base.DrawRectangle(info, brush, bounds, thin);
    }

    /// <summary>
    /// Paints cells whose editor is not active: the row is found by hit-testing the cell's top-left
    /// corner and mapped to a source index, then the icons are drawn over the base content.
    /// </summary>
    protected override void DrawContent(ControlGraphicsInfoArgs info)
    {
      Graphics g = info.Graphics;
      Rectangle bRect = info.Bounds;

      int handle = ((info.ViewInfo as ButtonEditViewInfo).Item as EventsRepositoryItemButtonEdit).GetGridView().CalcHitInfo(bRect.Location).RowHandle;
      GridView view = (((info.ViewInfo as ButtonEditViewInfo).Item as EventsRepositoryItemButtonEdit).GetGridView());
      int DataSourceIndex = ((info.ViewInfo as ButtonEditViewInfo).Item as EventsRepositoryItemButtonEdit).GetGridView().GetDataSourceRowIndex(handle);
      base.DrawContent(info);
      DrawEventIcons(g, view, info.Bounds, DataSourceIndex);

    }

    /// <summary>
    /// Draws nothing for a negative index or for rows that are neither bands, combinations nor
    /// signals. Bands use SomeAlertDefined and SomeAlarmDefined, and combinations use IsUsed of
    /// their alert and alarm events; both switch to the side-by-side layout. A signal gets exactly
    /// one icon, centered.
    /// </summary>
    public static void DrawEventIcons(Graphics g, GridView view, Rectangle bRect, int dataSourceIndex)
    {
      if (dataSourceIndex < 0)
        return;


      bool cellEditor = true;
      bool hasAlert = false;
      bool hasAlarm = false;


      object row = view.GetRow(view.GetRowHandle(dataSourceIndex));
      if (row is CInspectraBand || row is CInspectraCombination)
      {
        CInspectraBand band = row as CInspectraBand;
        CInspectraCombination combi = row as CInspectraCombination;

        if (band != null)
        {
          hasAlert = band.SomeAlertDefined;
          hasAlarm = band.SomeAlarmDefined;
        }
        else
        {
          hasAlert = combi.AlertBandEvent.IsUsed;
          hasAlarm = combi.AlarmBandEvent.IsUsed;
        }
        cellEditor = false;
      }
      else if (row is IEventSignal)
      {
        hasAlert = (row as IEventSignal).EventType == BandEventType.Alert;
        hasAlarm = !hasAlert; // can't be AlertAndAlarm for signal
      }


      {
        // Draw event icons.
        if (hasAlert)
        {
          // For width 100 in the side-by-side layout, alert x = (100-16)/2-16-2 = 24 and alarm x =
          // 42+2 = 44. Centered, x = 100/2-8 = 42. Icons are 16x16, one pixel below the top, taken
          // from images 0 and 1 of BandEventsImageList.
          int x = cellEditor ? bRect.Width / 2 - 8 : (bRect.Width - 16) / 2 - 16 - 2;
          int X = bRect.X + x;
          int Y = bRect.Y + 1;
          Rectangle pos = new Rectangle(new Point(X, Y), new System.Drawing.Size(16, 16));
          g.DrawImage(InspectraBandTableControl.BandEventsImageList.Images[0], pos);
        }
        if (hasAlarm)
        {
          // x = w/2-8  cellEditor
          // x = (w-16)/2 + 2 outside

          int x = cellEditor ? bRect.Width / 2 - 8 : (bRect.Width - 16) / 2 + 2;
          int X = bRect.X + x;
          int Y = bRect.Y + 1;
          Rectangle pos = new Rectangle(new Point(X, Y), new System.Drawing.Size(16, 16));
          g.DrawImage(InspectraBandTableControl.BandEventsImageList.Images[1], pos);
        }
      }

    }

    protected override void DrawButtons(ControlGraphicsInfoArgs info, EditorButtonObjectCollection collection, bool drawNormalDisabled)
    {
      base.DrawButtons(info, collection, drawNormalDisabled);


    }

    /// <summary>
    /// Left empty so no text is painted, matching the blank CustomDisplayText.
    /// </summary>
    protected override void DrawText(ControlGraphicsInfoArgs info)
    {

    }


  }


  /// <summary>
  /// Enable simple comparison of placeholders by their abbreviation
  /// </summary>
  public class GenericSimplePlaceholderByNameComparer : System.Collections.IComparer
  {
    public int Compare(object x, object y)
    {
      return ComparePlaceholdersByName(x, y);
    }

    /// <summary>
    /// Strings are compared as they are; other objects are compared by Placeholder abbreviation,
    /// and anything else, including null, becomes an empty string and sorts first. The comparison
    /// ignores case, so "abc" vs "ABD" is negative.
    /// </summary>
    public static int ComparePlaceholdersByName(object s1, object s2)
    {
      string xName = (s1 is string) ? s1 as string : GetPlaceholderName(s1);
      string yName = (s2 is string) ? s2 as string : GetPlaceholderName(s2);

      return string.Compare(xName, yName, true);
    }

    internal static string GetPlaceholderName(object placeholder)
    {
      cytaRio.Shared.Inspectra.Placeholder gridplaceholder = placeholder as cytaRio.Shared.Inspectra.Placeholder;

      if (gridplaceholder == null)
      {
        return string.Empty;
      }

      return gridplaceholder.Abbreviation;
    }
  }
}
