/*
 * Serializable records for OPC items: an item's handles, error code, access rights and canonical
 * variant type; its browse properties; and a single value read with its client handle and error
 * code.
 */
using System;

using System.Runtime.InteropServices;

namespace qualelia
{
    [Serializable]
    public class OPCItemInfo
    {
        /// <summary>
        /// Only ItemID is set; the handles and error code stay 0, and the access and type fields
        /// keep their default values.
        /// </summary>
        public OPCItemInfo(string itemID)
        {
            ItemID = itemID;
        }

        public OPCItemInfo(string itemID, int clientHandle, int serverHandle, int errorCode,
            AccessFlags access, VarEnum canonicalDataType)
        {
            ItemID = itemID;
            ClientHandle = clientHandle;
            ServerHandle = serverHandle;
            ErrorCode = errorCode;
            AccessRights = access;
            CanonicalDataType = canonicalDataType;
        }

        public string ItemID;
        public Int32 ClientHandle;
        public Int32 ServerHandle;
        public Int32 ErrorCode;
        public AccessFlags AccessRights;
        public VarEnum CanonicalDataType;
    }

    [Serializable]
    public class OPCItemProperties
    {
        /// <summary>
        /// Chains to the full constructor with an array length of -1.
        /// </summary>
        public OPCItemProperties(string itemID, string description, AccessFlags access,
            VarEnum dataType)
            : this(itemID, description, access, dataType, -1)
        { }

        public OPCItemProperties(string itemID, string description, AccessFlags access,
            VarEnum dataType, int arrayLength)
        {
            ItemID = itemID;
            AccessRights = access;
            CanonicalDataType = dataType;
            ArrayLength = arrayLength;
            Description = description;
        }

        public string ItemID;
        public AccessFlags AccessRights;
        public VarEnum CanonicalDataType;
        public int ArrayLength;
        public string Description;
    }

    /// <summary>
    /// This is a struct, so copies are independent, but DataValue is an object reference and is
    /// shared between copies.
    /// </summary>
    [Serializable]
    public struct OPCItemData
    {
        public OPCItemData(int clientHandle, object dataValue, int errorCode)
        {
            ClientHandle = clientHandle;
            DataValue = dataValue;
            ErrorCode = errorCode;
        }

        public Int32 ClientHandle;
        public object DataValue;
        public Int32 ErrorCode;
    }
}
