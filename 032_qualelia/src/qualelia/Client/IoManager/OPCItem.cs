using qualelia.Utility;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using qualelia;

using qualelia.Client.IoManager;

namespace qualelia.Client.IoManager
  {
  /// <summary>
  /// Items sort by name in numeric-aware order. Most attributes stay at defaults until Initialize
  /// is called.
  /// </summary>
  internal class OPCItem : IComparable, IComparable<OPCItem>
    {
    // attributes
    private string itemName;

    #region Local operational variables and flags
    // Need to keep track of the exact id of the item (needed to retrieve a full tag that gets all the 
    private string itemID;
    private qualelia.AccessFlags accessRights;
    /// <summary>
    /// Values of 0 and above select one element of an array.
    /// </summary>
    private int index; // -1 indicates not an array! -2 indicates uninitialized
    private bool initialized; // indicates if all attributes have been filled in or not

    private int arrayLength;
    private string dataTypeString;
    private string description;
    private VarEnum dataType;


    private static string[] accessRightsStringValues = new string[]{
        ResourceHelper.GetString("AccessRightUnknown"),
        ResourceHelper.GetString("AccessRightRead"),
        ResourceHelper.GetString("AccessRightWrite"),
        ResourceHelper.GetString("AccessRightReadWrite")};

    #endregion

    // constructor
    public OPCItem(string itemName)
      {
      this.itemName = itemName;
      this.initialized = false;//this has to be filled in with some defaults...
      this.itemID = "";
      // -2 differs from -1 so that Initialize knows a valid index was never chosen and resets it
      // to 0 for arrays.
      this.index = -2; // -1 indicates not an array!
      this.accessRights = 0;
      this.dataType = VarEnum.VT_EMPTY;
      this.dataTypeString = "?";
      this.description = "";
      this.arrayLength = -1;
      }

    public string ItemTag
      {
      get
        {
        if (this.index < 0)	// if not an array item
          {
          return itemID;
          }
        else
          {
          // Builds the tag as "ID[3_]", with the trailing underscore, which differs from
          // ItemNameWithArray's "Name[3]".
          return String.Format("{0}[{1}_]", itemID, this.index.ToString());
          }
        }

      }

    public string ItemName
      {
      get
        {
        return this.itemName;
        }
      }

    public string ItemNameWithArray
      {
      get
        {
        if (index < 0)	// if not an array item
          return itemName;
        else
          return String.Format("{0}[{1}]", itemName, index.ToString());
        }
      }



    public string ItemID
      {
      get
        {
        return itemID;
        }
      }
    public string GetSignalName(bool bUseDescription)
      {
      string strName;
      if (bUseDescription && !String.IsNullOrEmpty(description)) // description should be used?
        {
        strName = description;
        }
      else if (itemID.EndsWith(itemName)) // bug id : 545 
        {
        strName = itemID;
        }
      else
        {
        strName = itemName;
        }

      if (this.index >= 0)
        return strName + "[" + index.ToString() + "]";
      else
        return strName;
      }


    public qualelia.AccessFlags AccessRights 
      { 
      get 
        {
        return accessRights;
        }
      }

    public string AccessRightsString
      {
      get
        {
        // Indexes the four-entry table by the numeric flag value, so only values 0 to 3 map to a
        // string.
        return accessRightsStringValues[(int)accessRights];
        }
      }

    public VarEnum DataType 
      { 
      get 
        {
        return dataType;
        }
      }

    public string DataTypeString
      {
      get
        {
        return dataTypeString;
        }
      set
        {
        dataTypeString = value;
        }
      }

    public string Description 
      { 
      get 
        { 
        return description;
        }
      set
        {
        description = value;
        }
      }        

    public int Index
      {
      get
        {
        return index;
        }
      set
        {
        index = value;
        }
      }

    public int ArrayLength 
      { 
      get 
        { 
        return arrayLength; 
        } 
      }

    public bool IsArray 
      { 
      get 
        { 
        return (dataType & VarEnum.VT_ARRAY) == VarEnum.VT_ARRAY; 
        } 
      }

    public bool IsDigital 
      { 
      get 
        { 
        // This tests bits rather than equality, so it is also true for any type whose value shares
        // VT_BOOL's bits.
        return (dataType & VarEnum.VT_BOOL) == VarEnum.VT_BOOL; 
        }
      }

    public bool Initialized 
      { 
      get 
        {
        return initialized;
        } 
      }
    #region Initialization

    public void Initialize(OPCItemProperties itemProp)
      {
      // Marked initialized even when no properties were given, which leaves the defaults in place.
      initialized = true;

      if (itemProp == null)
        return;

      itemID = itemProp.ItemID;

      accessRights = itemProp.AccessRights;

      dataType = itemProp.CanonicalDataType;

      arrayLength = itemProp.ArrayLength;
      
      // A negative array length means a scalar, giving index -1. Otherwise an index outside 0 to
      // length-1 falls back to the first element.
      if (arrayLength < 0)
        {
        index = -1;
        }
      else if (index < 0 || index >= arrayLength)
        {
        index = 0; // initialize with first item if array
        }
      
      // Set the datatype string
      if (arrayLength < 0)
        {
        dataTypeString = this.dataType.ToString();
        }
      else
        {
        // Remove the VT_ARRAY tag...the fact that it is an array is part of the string [](can have other dimensions as well...like [][3])
        VarEnum rawType = this.dataType & ~(VarEnum.VT_ARRAY);
        // For example, VT_I4 | VT_ARRAY becomes "VT_I4 []".
        this.dataTypeString = rawType.ToString() + " []"; // need a space between the type and the array symbol to get intitialize decoding correctly
        }

      description = itemProp.Description;
      }

    // Builds a full list of all possible items in the array
    public OPCItem[] GetAllItemsInArray()
      {
      // Returns an empty array for scalars and zero-length arrays.
      if (!IsArray || ArrayLength <= 0)
        {
        return new OPCItem[0];
        }

      OPCItem[] outItems = new OPCItem[ArrayLength];
      for (int i=0;i<outItems.Length;i++)
        {
        // Each copy is already initialized and keeps the parent's ID, differing only in index.
        outItems[i] = new OPCItem(this, i);
        }

      return outItems;
      }

    #endregion

    public qualelia.DataType GetDataType()
    {
      return OpcDataTypeConverter.ToDataType(dataType); //need to NOT be volatile here because we are basing this on the actual server data
    }   

    // protected method to allow making new item from base item...used to expand arrays to all underlying items
    protected OPCItem(OPCItem item, int arrayIndex)
      {
      this.index = arrayIndex;

      // copy the rest of the information
      this.initialized = true;
      this.itemID = item.ItemID;
      this.dataType = item.dataType;
      this.dataTypeString = item.dataTypeString;
      this.description = item.description;
      this.itemName = item.itemName;
      this.accessRights = item.accessRights;
      this.arrayLength = item.arrayLength;
      }


#region IComparable members

    public int CompareTo(object obj)
    {
      return CompareTo(obj as OPCItem);
    }

    public int CompareTo(OPCItem other)
    {
      // A null or non-OPCItem argument sorts before this item.
      if (other == null)
        {
        return 1;
        }
      return qualelia.Utility.StringNumericComparer.Compare(itemName, other.itemName);
    }

#endregion
  }
}
