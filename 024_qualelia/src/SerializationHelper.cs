/*
 * Reflection-based field serialization for ISerializable types. Serialize writes a
 * "<TypeName>.Version" entry and then each field declared on the given type, keyed by field name,
 * and Deserialize reads the same names back into the object. Only instance fields declared
 * directly on the passed type are covered, public or not, skipping those marked [NonSerialized]
 * and, in the overloads that take it, one named field. Read failures are swallowed field by field,
 * so missing entries leave fields untouched, and GetVersion returns 0 when no version entry was
 * written.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace qualelia
{
    public class SerializationHelper
    {
        public static void Serialize(object obj, Type type, SerializationInfo info)
        {
            // Writes version 1 when no version is given.
            Serialize(obj, type, info, 1);
        }

        public static void Serialize(object obj, Type type, SerializationInfo info, int version)
        {
            // Example: for ClientInfo the key is "ClientInfo.Version".
            info.AddValue(type.Name + ".Version", version);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo[] fields = type.GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                // IsNotSerialized is true for fields marked [NonSerialized]; those fields are
                // skipped both here and when reading.
                if (!fi.IsNotSerialized)
                {
                    info.AddValue(fi.Name, fi.GetValue(obj));
                }
            }
        }

        public static void Serialize(object obj, Type type, SerializationInfo info, int version, string ignoreField)
        {
            info.AddValue(type.Name + ".Version", version);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo[] fields = type.GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                // The ignored field is matched by exact, case-sensitive name, so the same name
                // should go to Deserialize for both sides to agree.
                if (!fi.IsNotSerialized && fi.Name != ignoreField)
                {
                    info.AddValue(fi.Name, fi.GetValue(obj));
                }
            }
        }

        public static int GetVersion(SerializationInfo info, Type type)
        {
            // GetInt32 throws when the entry is missing, so a stream written without a version
            // reads as version 0.
            try { return info.GetInt32(type.Name + ".Version"); }
            catch (System.Exception) { return 0; }
        }

        public static void Deserialize(object obj, Type type, SerializationInfo info)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo[] fields = type.GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                if (!fi.IsNotSerialized)
                {
                    try
                    {
                        // GetValue converts the stored value or throws when its type does not fit;
                        // any failure is caught below and leaves this field as it was, and the
                        // loop goes on with the next field.
                        object value = info.GetValue(fi.Name, fi.FieldType);
                        fi.SetValue(obj, value);
                    }
                    catch (System.Exception) { }
                }
            }
        }

        public static void Deserialize(object obj, Type type, SerializationInfo info, string ignoreField)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo[] fields = type.GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                if (!fi.IsNotSerialized && fi.Name != ignoreField)
                {
                    try
                    {
                        object value = info.GetValue(fi.Name, fi.FieldType);
                        fi.SetValue(obj, value);
                    }
                    catch (System.Exception) { }
                }
            }
        }
    }
}
