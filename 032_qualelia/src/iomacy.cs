/*
 * Shows a drop-down-only combo box of address book names taken from iocbde.iocc, framed by a
 * leading "no address book" entry and a trailing "create" entry, plus a custom entry when the
 * chosen name is not in that list. The list is rebuilt from iocbde.iocc whenever iocbde.iocd no
 * longer matches the value saved at the last fill, checked on drop-down and when ioma is set.
 * Picking the create entry calls SimotionAddressBookManager.Instance.CreateAddressBook and either
 * selects the new name or restores the earlier text. The static efb adds EditValue and GetImage to
 * iocbde.ioca and iocbde.iocb once, so property editing offers the same entries and images.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;

internal class iomacy : iomah
{
  /// <summary>
  /// Text captured when the drop-down opens, restored when address book creation returns nothing.
  /// </summary>
  protected string iome;
  protected iomai iomf;
  protected iomai iomg;
  /// <summary>
  /// Extra entry for a name absent from iocbde.iocc, or null when there is none; FillItems puts it
  /// just before the create entry.
  /// </summary>
  protected iomai iomh;
  /// <summary>
  /// True while FillItems rebuilds Items, so OnSelectedIndexChanged ignores the selection changes
  /// the rebuild causes.
  /// </summary>
  protected bool iomi;
  /// <summary>
  /// Value of iocbde.iocd at the last FillItems; a different current value means the item list is
  /// stale.
  /// </summary>
  protected int iomj;
  /// <summary>
  /// Shared by every instance and by the static EditValue and GetImage; Dispose leaves it alone and
  /// only releases the per-instance list in base.ioma.
  /// </summary>
  private static ImageList addressbookImages;

  public iomacy()
  {
    efb();
    base.ioma = iomadt.ioma();
    iome = null;
    iomf = new iomai( iocah.ioca( "NoAddressbook" ), iomadt.ccr );
    iomg = new iomai( iocah.ioca( "CreateAddressbook" ), iomadt.ccq );
    iomh = null;
    iomi = false;
    DropDownStyle = ComboBoxStyle.DropDownList;
    FillItems();
  }

  protected override void Dispose( bool disposing )
  {
    if (disposing && base.ioma != null)
    {
      ImageList images = base.ioma;
      base.ioma = null;
      images.Dispose();
    }

    base.Dispose( disposing );
  }

  /// <summary>
  /// Only anchor, location, size and tab index are carried over; the original's Parent must be set,
  /// and the replacement is added before the original is removed and disposed.
  /// </summary>
  public static iomacy ReplaceComboBox( ComboBox comboBox )
  {
    iomacy replacement = new iomacy();
    replacement.Anchor = comboBox.Anchor;
    replacement.Location = comboBox.Location;
    replacement.Size = comboBox.Size;
    replacement.TabIndex = comboBox.TabIndex;
    comboBox.Parent.Controls.Add( replacement );
    comboBox.Parent.Controls.Remove( comboBox );
    comboBox.Dispose();
    return replacement;
  }

  [Browsable( false )]
  public string ioma
  {
    get
    {
      // The two fixed entries map to an empty name, so callers never see their display text as an
      // address book name.
      if (Text == iomf.ioma || Text == iomg.ioma)
        return "";
      return Text;
    }

    set
    {
      if (string.IsNullOrEmpty( value ))
      {
        if (iomh != null)
          SetCustomEntry( null );
        SelectedItem = iomf;
        Text = (string)iomf.ioma;
      }
      else
      {
        // Refresh first so the known-name check below runs against current names.
        if (!IsItemListCurrent())
          FillItems();
        bool found = false;
        if (iocbde.iocc != null && iocbde.iocc.Length != 0)
        {
          foreach (string name in iocbde.iocc)
          {
            if (name == value)
            {
              found = true;
              break;
            }
          }
        }

        // An unknown name such as "X" gets a custom entry so it can be selected; setting a known
        // name later drops that entry again.
        if (!found)
          SetCustomEntry( value );
        else if (iomh != null)
          SetCustomEntry( null );
        SelectedItem = value;
        Text = value;
      }
    }
  }

  protected void SetCustomEntry( string name )
  {
    // Same name again returns early, avoiding a needless rebuild.
    if (iomh != null && iomh.ioma == name)
      return;
    if (name != null)
      iomh = new iomai( name, iomadt.ccp );
    else
      iomh = null;
    FillItems();
  }

  protected override void OnDropDown( System.EventArgs e )
  {
    base.OnDropDown( e );
    iome = Text;
    // After a rebuild the selection is lost, so the text saved in iome is selected again.
    if (!IsItemListCurrent())
    {
      FillItems();
      SelectedItem = iome;
    }
  }

  private bool IsItemListCurrent()
  {
    return iomj == iocbde.iocd;
  }

  /// <summary>
  /// Items are rebuilt in a fixed order: none entry, each known name, the optional custom entry,
  /// then the create entry.
  /// </summary>
  private void FillItems()
  {
    iomi = true;
    Items.Clear();
    iomj = iocbde.iocd;
    Items.Add( iomf );
    if (iocbde.iocc != null && iocbde.iocc.Length != 0)
    {
      foreach (string name in iocbde.iocc)
        Items.Add( new iomai( name, iomadt.ccs ) );
    }

    if (iomh != null)
      Items.Add( iomh );
    Items.Add( iomg );
    base.ioma();
    iomi = false;
  }

  protected override void OnSelectedIndexChanged( System.EventArgs e )
  {
    base.OnSelectedIndexChanged( e );
    if (iomi)
      return;
    // Only the create entry triggers work; every other pick is just the new selection.
    if (Text == iomg.ioma)
    {
      string created = SimotionAddressBookManager.Instance.CreateAddressBook();
      if (!string.IsNullOrEmpty( created ))
      {
        FillItems();
        SelectedItem = created;
        Text = created;
      }
      else
      {
        // Creation was cancelled or failed, so the text from before the drop-down is put back; an
        // empty one selects nothing.
        SelectedItem = string.IsNullOrEmpty( iome ) ? null : iome;
        Text = iome;
      }
    }
  }

  protected override void OnTextChanged( System.EventArgs e )
  {
    base.OnTextChanged( e );
  }

  public static void efb()
  {
    // The static null check makes the hookup run once, however many instances are built.
    if (addressbookImages == null)
    {
      addressbookImages = iomadt.ioma();
      iocbde.ioca += new System.Func<ITypeDescriptorContext, System.IServiceProvider, object, object>( EditValue );
      iocbde.iocb += new System.Func<object, System.Drawing.Image>( GetImage );
    }
  }

  private static object EditValue( ITypeDescriptorContext context, System.IServiceProvider provider, object value )
  {
    IWindowsFormsEditorService editorService = provider.GetService( typeof( IWindowsFormsEditorService ) ) as IWindowsFormsEditorService;
    // Without an editor service the value is returned unchanged.
    if (editorService == null)
      return value;
    using (ImageListBox list = new ImageListBox())
    {
      list.BorderStyle = BorderStyle.None;
      list.Images = addressbookImages;
      iomai noneItem = new iomai( iocah.ioca( "NoAddressbook" ), iomadt.ccr );
      iomai createItem = new iomai( iocah.ioca( "CreateAddressbook" ), iomadt.ccq );
      _ = context.Instance;
      string current = value?.ToString();
      // Starts on the none entry for an empty value; a known name replaces it in the loop, and an
      // unknown one leaves nothing selected.
      iomai selected = string.IsNullOrEmpty( current ) ? noneItem : null;
      list.Items.Add( noneItem );
      if (iocbde.iocc != null && iocbde.iocc.Length != 0)
      {
        foreach (string name in iocbde.iocc)
        {
          list.Items.Add( new iomai( name, iomadt.ccs ) );
          if (name == current)
            selected = list.Items[list.Items.Count - 1] as iomai;
        }
      }

      list.Items.Add( createItem );
      Control editorControl = editorService as Control;
      // Width is half the editor control's width, or 200 when the service is not a Control.
      list.AdjustWidth( editorControl != null ? editorControl.Width / 2 : 200 );
      list.SelectedItem = selected;
      // Any selection change closes the drop-down, so DropDownControl returns right after one
      // click.
      list.SelectedValueChanged += (sender, e) => editorService.CloseDropDown();
      editorService.DropDownControl( list );
      // None gives an empty string, create gives the new name or keeps the old value when creation
      // returns empty, and any other item gives its text.
      if (list.SelectedItem == noneItem)
        value = string.Empty;
      else if (list.SelectedItem == createItem)
      {
        string created = SimotionAddressBookManager.Instance.CreateAddressBook();
        if (!string.IsNullOrEmpty( created ))
          value = created;
      }
      else if (list.SelectedItem != null)
      {
        value = list.SelectedItem.ToString();
      }

      // Detaches the shared image list from the list box before the using block disposes it.
      list.Images = null;
    }

    return value;
  }

  private static System.Drawing.Image GetImage( object value )
  {
    string name = value as string;
    // Empty or non-string values get the ccr image, names in iocbde.iocc get ccs, and any other
    // name gets ccp.
    if (string.IsNullOrEmpty( name ))
      return addressbookImages.Images[iomadt.ccr];
    foreach (string known in iocbde.iocc)
    {
      if (known == name)
        return addressbookImages.Images[iomadt.ccs];
    }

    return addressbookImages.Images[iomadt.ccp];
  }
}
