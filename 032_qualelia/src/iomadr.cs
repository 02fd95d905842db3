/*
 * A drop-down list for picking an address book name with an image per item, plus static hooks that
 * supply iocmt with a selection drop-down and an image lookup. RebuildItems always places itemNone
 * first and itemCreate last. Between them go the iocmt.iocc entries that pass the project type
 * filter, followed by an optional detached item for a name not found among them. RebuildItems
 * records iocmt.iocd as the generation, and the AddressbookName setter and OnDropDown rebuild when
 * it no longer matches. Choosing itemCreate calls iomads.ioma.efn and selects the name it returns,
 * or restores the text from before the drop-down opened.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using qualelia.IoConfiguration;







internal class iomadr : iomah
{
    #region fields
    /// <summary>
    /// Read by OnSelectedIndexChanged to restore the selection when creating an address book
    /// returns no name.
    /// </summary>
    protected string textBeforeDropDown;      // selected item before dropdown
    protected iomai itemNone;    // first static item (no adb)
    protected iomai itemCreate;    // last static item (new adb)
    protected iomai itemDetached; // optional dynamic item
    protected bool updatingItems;    // flag signals program modification of items -> ignore events
    /// <summary>
    /// Compared with iocmt.iocd. Setting it to 0 makes the next check fail unless iocd is also 0.
    /// </summary>
    protected int generation;     // last adb generation
    /// <summary>
    /// Set to Both by the constructor, which lets every entry through MatchesProjectType.
    /// </summary>
    protected qualelia.IoConfiguration.S7ProjectType projectTypeFilter;

    /// <summary>Image list must be static for design-time (multiple instances).</summary>
    private static ImageList artwork;
    #endregion

    #region lifecycle
    /// <summary>
    /// InitArtwork runs first so that the static image list and the iocmt hooks exist before any
    /// instance is used. Each instance also gets its own image list in base.ioma, which Dispose
    /// releases.
    /// </summary>
    public iomadr()
    {
        InitArtwork();

        base.ioma = iomadt.ioma();
        textBeforeDropDown = null;
        itemNone = new iomai(iocah.ioca("NoAddressbook"), iomadt.ccr);
        itemCreate = new iomai(iocah.ioca("CreateAddressbook"), iomadt.ccq);
        itemDetached = null;
        updatingItems = false;
        projectTypeFilter = qualelia.IoConfiguration.S7ProjectType.Both;
        DropDownStyle = ComboBoxStyle.DropDownList;
        RebuildItems();
    }

    protected override void Dispose(bool disposing)
    {
        // The field is cleared before the list is disposed, so base.ioma never holds a disposed
        // list.
        if (disposing && base.ioma != null)
        {
            ImageList temp = base.ioma;
            base.ioma = null;
            temp.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>Simple retrofitting by hand - just replace a combobox.</summary>
    /// <param name="cb">Combobox to be revamped.</param>
    /// <returns>Box with embedded image.</returns>
    [SuppressMessage("Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "no other useful types")]
    public static iomadr Retrofit(ComboBox cb)
    {
        // Only anchor, location, size and tab index are copied. The new box is added to cb's
        // parent, which must not be null, and cb is then removed and disposed.
        iomadr result = new iomadr();
        result.Anchor = cb.Anchor;
        result.Location = cb.Location;
        result.Size = cb.Size;
        result.TabIndex = cb.TabIndex;
        cb.Parent.Controls.Add(result);
        cb.Parent.Controls.Remove(cb);
        cb.Dispose();
        return result;
    }
    #endregion lifecycle

    #region properties

    /// <summary>Gets or sets the addressbook name.
    /// </summary>
    /// <value>The empty string if no addressbook is selected.</value>
    [Browsable(false)]
    public string AddressbookName
    {
        // Both static items read as "", so callers only ever see a real name or the empty string.
        get { return (Text == itemNone.ioma || Text == itemCreate.ioma) ? "" : Text; }
        set
        {
            // Null or empty selects itemNone and discards any detached item.
            if (String.IsNullOrEmpty(value))
            {
                if (itemDetached != null) 
                    SetDetachedItem(null);
                SelectedItem = itemNone;
                Text = (string)itemNone.ioma;
                return;
            }

            if (!IsCurrentGeneration())      // generation changed?
                RebuildItems();    // rebuild dynamic items

            bool found = false;
            // A name counts as found only if it exists in iocmt.iocc and also passes the current
            // filter.
            if (iocmt.iocc != null && iocmt.iocc.Length > 0)
            {
                foreach (iocayv adb in iocmt.iocc)
                {
                    if (adb.ioca == value)
                    {
                        if (MatchesProjectType(adb))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            // A name missing from the filtered list is still shown, as a detached item with image
            // ccp, placed just before itemCreate. A found name removes any earlier detached item.
            if (!found)
                SetDetachedItem(value);    // add dynamic item, delete current one
            else if (itemDetached != null)
                SetDetachedItem(null);     // delete dynamic item

            SelectedItem = value;
            Text = value;
        }
    }

    /// <summary>Set S7 project type to filter choices by type (not persisted).</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public qualelia.IoConfiguration.S7ProjectType ProjectTypeFilter
    {
        get { return projectTypeFilter; }
        set
        {
            // Reassigning AddressbookName to itself runs the setter: the list is rebuilt with the
            // new filter, and a current name the filter now excludes becomes the detached item.
            // For example, switching to TiaProject while a Step7 entry is selected shows that
            // entry as detached.
            if (projectTypeFilter != value)
            {
                projectTypeFilter = value;
                generation = 0;
                AddressbookName = AddressbookName;    // update more expensive text and list
            }
        }
    }

    #endregion properties

    #region methods/events

    /// <param name="adbName">Name of detached adb. Set null to delete current one.</param>
    protected void SetDetachedItem(string adbName)
    {
        // Passing the name already detached does nothing, so no rebuild happens.
        if (itemDetached != null && itemDetached.ioma == adbName)
            return;

        if (adbName != null)
            itemDetached = new iomai(adbName, iomadt.ccp);
        else
            itemDetached = null;
        RebuildItems();
    }

    protected override void OnDropDown(EventArgs e)
    {
        base.OnDropDown(e);
        // The text is saved before the list opens, for the restore path in OnSelectedIndexChanged.
        textBeforeDropDown = Text;
        if (!IsCurrentGeneration())      // generation changed?
        {
            // The rebuild clears the selection, so the saved text is selected again right after
            // it.
            RebuildItems();    // rebuild dynamic items
            SelectedItem = textBeforeDropDown;
        }
    }

    private bool IsCurrentGeneration()    // new generation?
    {
        return generation == iocmt.iocd;
    }


    /// <summary>
    /// Entries with iocb set count as TIA projects and the others as Step projects. HasFlag lets a
    /// combined filter accept both kinds.
    /// </summary>
    private bool MatchesProjectType(iocayv info)
    {
        if (projectTypeFilter == qualelia.IoConfiguration.S7ProjectType.Both)
            return true;
        if (info.iocb && projectTypeFilter.HasFlag(qualelia.IoConfiguration.S7ProjectType.TiaProject))
            return true;
        if (!info.iocb && projectTypeFilter.HasFlag(qualelia.IoConfiguration.S7ProjectType.StepProject))
            return true;
        return false;
    }


    #region items

    private void RebuildItems()     // rebuild adb items
    {
        // The flag makes OnSelectedIndexChanged ignore the index changes caused by clearing and
        // refilling the items.
        updatingItems = true;
        Items.Clear();

        generation = iocmt.iocd;
        Items.Add(itemNone);
        if (iocmt.iocc != null && iocmt.iocc.Length > 0)
        {
            foreach (iocayv adb in iocmt.iocc)
            {
                if (MatchesProjectType(adb))
                    Items.Add(new iomai(adb.ioca, adb.iocb ? iomadt.cco : iomadt.ccn));
            }
        }
        if (itemDetached != null)
            Items.Add(itemDetached);
        Items.Add(itemCreate);
        base.ioma();
        updatingItems = false;
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        if (updatingItems)         // sync with program?
            return;       // skip changes

        // On success, the list is rebuilt so it includes the new name before that name is
        // selected. Selecting it raises this event again, but Text is no longer itemCreate, so
        // there is no loop. On failure, the pre-drop-down text is restored, or the selection is
        // cleared if that text was empty.
        if (Text == itemCreate.ioma)    // new addressbook
        {
            string adb = iomads.ioma.efn();   // generate
            if (!String.IsNullOrEmpty(adb))
            {
                RebuildItems();
                SelectedItem = adb;
                Text = adb;
            }
            else
            {
                SelectedItem = string.IsNullOrEmpty(textBeforeDropDown) ? null : textBeforeDropDown;   // restore selection
                Text = textBeforeDropDown;
            }
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
    }
    #endregion

    #endregion methods/events



    #region retrofit
    /// <summary>
    /// Runs only while artwork is null, so the two iocmt hooks are subscribed once per process
    /// however many boxes are created.
    /// </summary>
    public static void InitArtwork()      // init artwork?
    {
        if (artwork == null)
        {
            artwork = iomadt.ioma();
            iocmt.ioca += EditAddressbook;
            iocmt.iocb += GetAddressbookImage;
        }
    }

    /// <summary>Revamped dropdown for addressbook selection.</summary>
    /// <returns>Selected addressbook name or the unchanged value.</returns>
    private static object EditAddressbook(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        // Without an editor service, the value is returned unchanged.
        IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (svc == null)
            return value;

        using (ImageListBox vb = new ImageListBox())
        {
            vb.BorderStyle = BorderStyle.None;
            vb.Images = artwork;

            iomai optionNone = new iomai(iocah.ioca("NoAddressbook"), iomadt.ccr);
            iomai optionCreate = new iomai(iocah.ioca("CreateAddressbook"), iomadt.ccq);
            // When the edited instance is an iocaze with ioha set, only entries with iocb (TIA)
            // are offered.
            iocaze module = context.Instance as iocaze;
            bool onlyTia = module != null && module.ioha;
            string current = value?.ToString();
            // An empty value preselects itemNone; a name not in the list leaves nothing selected.
            iomai selected = string.IsNullOrEmpty(current) ? optionNone : null;

            vb.Items.Add(optionNone);
            if (iocmt.iocc != null && iocmt.iocc.Length > 0)
            {
                foreach (iocayv adb in iocmt.iocc)
                {
                    if (onlyTia && !adb.iocb)
                        continue;
                    vb.Items.Add(new iomai(adb.ioca, adb.iocb ? iomadt.cco : iomadt.ccn));
                    if (adb.ioca == current)
                        selected = vb.Items[vb.Items.Count - 1] as iomai;
                }
            }
            vb.Items.Add(optionCreate);

            Control svcCtrl = svc as Control;
            // The initial width is half the service control's width, or 200 when the service is
            // not a Control.
            vb.AdjustWidth(svcCtrl?.Width / 2 ?? 200);       // minimum initial width
            vb.SelectedItem = selected;

            // Any change of selection closes the drop-down, so a single click both picks an item
            // and returns.
            vb.SelectedValueChanged += delegate { svc.CloseDropDown(); };  // OnClick not covered by extended list
            svc.DropDownControl(vb);

            // Choosing none yields the empty string. Choosing create yields the new name, or keeps
            // the old value if efn returns none. Any other item yields its text.
            if (vb.SelectedItem == optionNone)      // off
                value = String.Empty;
            else if (vb.SelectedItem == optionCreate)   // New
            {
                string adb = iomads.ioma.efn();
                if (!String.IsNullOrEmpty(adb))
                    value = adb;
            }
            else if (vb.SelectedItem != null)
                value = vb.SelectedItem.ToString();
            // The box's reference to the shared static image list is cleared before the using
            // block disposes the box.
            vb.Images = null;
        }
        return value;
    }

    /// <summary>
    /// Empty or non-string values get the none image. A listed name gets the TIA or Step image
    /// according to iocb. An unknown name gets ccp, the same image as the detached item.
    /// </summary>
    private static Image GetAddressbookImage(object value)
    {
        string v = value as string;
        if (string.IsNullOrEmpty(v))
            return artwork.Images[iomadt.ccr];

        if (iocmt.iocc != null)
        foreach (iocayv adb in iocmt.iocc)
        {
            if (adb.ioca == v)
                return artwork.Images[adb.iocb ? iomadt.cco : iomadt.ccn];
        }

        return artwork.Images[iomadt.ccp];    // not found in list (internal)
    }
    #endregion
}
