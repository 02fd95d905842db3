/*
 * Pairs a protectable element with the protection scheme assigned to it, and supplies the display
 * strings and sort order for a list of such pairs. The scheme can be swapped or left null; when it
 * is null, every scheme-derived string falls back to "-". The type string is the localized plural
 * name for the element's protection type. CompareTo orders entries by that localized type text
 * first and then by element name, using culture-sensitive string comparison.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using cytaRio.Shared;
using qualelia.Utility;

namespace qualelia.Client.IoManager.Protection
{
  //FOR SORTING LISTVIEW
  internal class ProtectableElement : IComparable<ProtectableElement>
  {
    protected IProtectableElement element;
    /// <summary>
    /// May be null. SchemeVersion, SchemeId and SchemeName then return "-" instead of reading the
    /// scheme.
    /// </summary>
    protected CProtectionScheme scheme;

    /// <summary>
    /// Selection flag for the list. It is read and written only through Selected and plays no part
    /// in sorting.
    /// </summary>
    protected bool bSelected;

    internal ProtectableElement(IProtectableElement element, CProtectionScheme scheme)
    {
      this.element = element;
      this.scheme = scheme;
    }

    public IProtectableElement Element
    {
      get { return element; }
    }

    public CProtectionScheme Scheme
    {
      get { return scheme; }
      set { scheme = value; }
    }

    public bool Selected
    {
      get { return bSelected; }
      set { bSelected = value; }
    }

    public string Name
    {
      get { return element.Name; }
    }

    public string SchemeVersion
    {
      get
      {
        if (scheme != null)
        {
          return scheme.Identifier.GetVersionString();
        }
        return "-";
      }
    }

    public string SchemeId
    {
      get
      {
        if (scheme != null)
        {
          return scheme.Identifier.GetIdString();
        }
        return "-";
      }
    }

    public string SchemeName
    {
      get
      {
        if (scheme != null)
        {
          return scheme.Name;
        }
        return "-";
      }
    }

    public string ElementType
    {
      get { return GetProtectionTypePluralString(element.ProtectionType); }
    }

    /// <summary>
    /// Any type not listed here yields String.Empty. Because an empty string compares before any
    /// non-empty text, such elements sort ahead of every named type.
    /// </summary>
    public static string GetProtectionTypePluralString(ProtectionElementType elementType)
    {
      if (elementType == ProtectionElementType.DigitalInput)
        return IOManagerResources.ProtectionDigitalInputPluralName;
      else if (elementType == ProtectionElementType.InputChannel)
        return IOManagerResources.ProtectionAnalogInputPluralName;
      else if (elementType == ProtectionElementType.DisplayGroup)
        return IOManagerResources.ProtectionDisplayGroupPluralName;
      else if (elementType == ProtectionElementType.Measures)
        return IOManagerResources.ProtectionSignalPluralName;
      else if (elementType == ProtectionElementType.Dashboard)
        return IOManagerResources.ProtectionWindowPluralName;
      else if (elementType == ProtectionElementType.ScriptFiles)
        return IOManagerResources.ProtectionScriptPluralName;
      else if (elementType == ProtectionElementType.GeneralSettings)
        return IOManagerResources.ProtectionParameterPluralName;
      else if (elementType == ProtectionElementType.Reports)
        return IOManagerResources.ProtectionReportPluralName;
      else if (elementType == ProtectionElementType.EventLogging) //Event logging
        return IOManagerResources.ProtectionAutomaticNotificationsPluralName;
      else if (elementType == ProtectionElementType.GlobalSettings)
        return IOManagerResources.ProtectionGlobalSettingsPluralName;
      return String.Empty;
    }

    /// <summary>
    /// other must not be null, since its ElementType is read directly. Example: two digital inputs
    /// named "B" and "A" have equal type text, so result is 0 and the name comparison puts "A"
    /// first.
    /// </summary>
    public int CompareTo(ProtectableElement other)
    {
      string thisElement = this.ElementType;
      string otherElement = other.ElementType;
      int result = thisElement.CompareTo(otherElement);
      if (result != 0)
        return result;
      return this.Name.CompareTo(other.Name);
    }
  }
}
