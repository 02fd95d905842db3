/*
 * Property descriptors for a property grid that wrap an existing PropertyDescriptor and replace
 * its name, description and category with localized text. Texts come from a GenericLocalizer under
 * base.DisplayName, base.Description and base.Category. The base name comes from the constructor
 * or from a LocalizedPropertyAttributeBase on the property, and each missing text falls back to
 * the wrapped descriptor's own. Value access is delegated to the wrapped descriptor, except in the
 * Special variants, which read and write a shared dictionary entry by key. The extension methods
 * adjust categories across a whole collection afterwards.
 */
using qualelia.Utility;
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    /// <summary>
    /// Marks a property with its localization base name; InternalConstructor uses the first one it
    /// finds when no base name is passed in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LocalizedPropertyAttributeBase : Attribute
    {
        /// <summary>
        /// Prefix for the localizer keys, e.g. "X" yields "X.DisplayName", "X.Description" and
        /// "X.Category".
        /// </summary>
        public string BaseName;

        public LocalizedPropertyAttributeBase(string baseName)
        {
            BaseName = baseName;
        }

    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal class LocalizedPropertyAttribute : LocalizedPropertyAttributeBase
    {
        public LocalizedPropertyAttribute(string baseName) : base(baseName) { }
        
    }

    public static class PropertyDescriptorCollectionExt
    {
        //move all inherited categories a level up
        public static void MoveCategoryUp(this PropertyDescriptorCollection coll, int increment, int startIndex = 0)
        {
            // Entries that are not LocalizedPropertyDescriptorBase are skipped, and calling this
            // twice adds the increment twice.
            for(int i = startIndex; i < coll.Count; ++i)
            {
                (coll[i] as LocalizedPropertyDescriptorBase)?.MoveCategoryUp(increment);
            }
        }

        //use this one after MoveCategoryUp!
        //sets the category of all elements after startIndex to the category of the element at startIndex
        public static void ForceSameCategory(this PropertyDescriptorCollection coll, int startIndex)
        {
            if (startIndex >= coll.Count)
            {
                return;
            }
            // The reference category is read from the entry at startIndex even when that entry is
            // not a localized descriptor; only later localized entries are changed.
            string cat = coll[startIndex].Category;
            for (int i = startIndex + 1; i < coll.Count; ++i)
            {
                (coll[i] as LocalizedPropertyDescriptorBase)?.SetCategory(cat);
            }
        }
    }

    public abstract class LocalizedPropertyDescriptorBase : PropertyDescriptor
    {
        /// <summary>
        /// Source of the localized texts; it is read only while InternalConstructor runs.
        /// </summary>
        private GenericLocalizer localizer;

        /// <summary>
        /// When set, this handler decides ShouldSerializeValue instead of the wrapped descriptor.
        /// </summary>
        protected ShouldBeBoldInPropertyGridHandler shouldBeBoldInPropertyGridHandler;

        protected PropertyDescriptor basePropertyDescriptor;

        /// <summary>
        /// These hold the texts chosen at construction; the Set methods and MoveCategoryUp
        /// overwrite them later.
        /// </summary>
        protected string localizedName;
        protected string localizedDescription;
        protected string localizedCategory;
        /// <summary>
        /// Independent of the wrapped descriptor's IsReadOnly, except in the constructor that
        /// copies it.
        /// </summary>
        protected bool _readOnly;
        /// <summary>
        /// Null means the wrapped descriptor's converter is used.
        /// </summary>
        protected TypeConverter converter;

        /// <summary>
        /// Copies the wrapped descriptor's read-only state. Every constructor assigns localizer
        /// before calling InternalConstructor, because the text lookups there need it.
        /// </summary>
        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp)
            : base(baseProp)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, baseProp.IsReadOnly, null, null);
        }


        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp, bool readOnly)
            : base(baseProp)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, readOnly, null, null);
            
        }


        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp, bool readOnly, TypeConverter converter)
            : base(baseProp)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, readOnly, converter, null);
            
           
        }


        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName)
            : base(baseProp)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, readOnly, converter, locBaseName);
        }


        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName,
            string forcedDisplayName, string forcedDescription, string forcedCategory)
            : base(baseProp)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, readOnly, converter, locBaseName, forcedDisplayName, forcedDescription, forcedCategory);
        }


        public LocalizedPropertyDescriptorBase(GenericLocalizer localizer, PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName, Attribute[] attributes)
            : base(baseProp, attributes)
        {
            this.localizer = localizer;
            InternalConstructor(baseProp, readOnly, converter, locBaseName);
        }

        /// <summary>
        /// Identifies the descriptor; the key-based subclasses return their dictionary key instead
        /// of the property name.
        /// </summary>
        public virtual string Tag
        {
            get 
            {
                return Name;
            }
        }

        public override string DisplayName
        {
            get 
            {
                return localizedName;
            }
        }

        public override string Description
        {
            get 
            {
                return localizedDescription;
            }
        }

        public override string Category
        {
            get 
            {
                return localizedCategory;
            }
        }

        public override bool IsReadOnly  
        { 
            get 
            {
                return _readOnly;
            }
        }

        public override TypeConverter Converter
        {
            get 
            {
                if (converter != null)
                {
                    return converter;
                }
                else
                {
                    return base.Converter;
                }
            }
        }
        //add tabulator tabs to the front moves category up (for multilevel properties)
        public void MoveCategoryUp(int increment)
        {
            // A zero or negative increment leaves the category unchanged; e.g. an increment of 2
            // turns "General" into two tab characters followed by "General".
            if (increment <= 0)
                return;

            string preFix = new string('\t', increment);
            localizedCategory = preFix + localizedCategory;
        }

        public void SetReadOnly(bool value)
        {
            _readOnly = value;
        }
        public void SetCategory(string value)
        {
            localizedCategory = value;
        }
        public void SetDisplayName(string value)
        {
            localizedName = value;
        }
        public void SetDescription(string value)
        {
            localizedDescription = value;
        }
        public void ChangeShouldBeBoldInPropertyGridHandler(ShouldBeBoldInPropertyGridHandler newHandler)
        {
            shouldBeBoldInPropertyGridHandler = newHandler;
        }
        protected void InternalConstructor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName)
        {
            InternalConstructor(baseProp, readOnly, converter, locBaseName, null, null, null);
        }
        protected void InternalConstructor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName,
            string forcedDisplayName,
            string forcedDescription,
            string forcedCategory)
        {
            basePropertyDescriptor = baseProp;

            _readOnly = readOnly;

            this.converter = converter;
            //if it is not defined, try to extract it from attributes
            if (locBaseName == null)
            {
                AttributeCollection attributes = baseProp.Attributes;

                // Stops at the first LocalizedPropertyAttributeBase, or subclass of it, in the
                // attribute collection.
                for (int i = 0; i < attributes.Count; i++)
                {
                    var attr = attributes[i] as LocalizedPropertyAttributeBase;

                    if (attr != null)
                    {
                        locBaseName = attr.BaseName;
                        break;
                    }
                }
            }


            // Forced texts apply only inside this branch; with no base name from either source,
            // the wrapped descriptor's texts are used and any forced values are ignored.
            if (locBaseName != null)
            {
                string s;

                if (forcedDisplayName == null)
                {
                    s = locBaseName + ".DisplayName";
                    localizedName = localizer.GetString(s);

                    // A null from the localizer falls back to the wrapped descriptor's display
                    // name, and the same rule holds for description and category below.
                    if (localizedName == null)
                    {
                        localizedName = baseProp.DisplayName;
                    }
                }
                else
                {
                    localizedName = forcedDisplayName;
                }


                if (forcedDescription == null)
                {
                    s = locBaseName + ".Description";
                    localizedDescription = localizer.GetString(s);

                    if (localizedDescription == null)
                    {
                        localizedDescription = baseProp.Description;
                    }
                }
                else
                {
                    localizedDescription = forcedDescription;
                }


                // The Special descriptors always pass a null forced category, so their category
                // comes from the localizer or from the wrapped descriptor.
                if (forcedCategory == null)
                {
                    s = locBaseName + ".Category";
                    localizedCategory = localizer.GetString(s);

                    if (localizedCategory == null)
                    {
                        localizedCategory = baseProp.Category;
                    }
                }
                else
                {
                    localizedCategory = forcedCategory;
                }


            }
            else
            {
                localizedName = baseProp.DisplayName;
                localizedDescription = baseProp.Description;
                localizedCategory = baseProp.Category;
            }



        }

        // Other standard property methods - boilerplate implementations:

        public override AttributeCollection Attributes
        {
            get
            {
                return basePropertyDescriptor.Attributes;
            }
        }

        public override bool CanResetValue(Object component)
        {
            return basePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get
            {
                return basePropertyDescriptor.ComponentType;
            }
        }

        public override object GetValue(Object component)
        {
            return basePropertyDescriptor.GetValue(component);
        }

        public override string Name
        {
            get
            {
                return basePropertyDescriptor.Name;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return basePropertyDescriptor.PropertyType;
            }
        }

        public override void ResetValue(Object component)
        {
            basePropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(Object component)
        {
            // Read-only properties never report a changed value, so the grid does not show them in
            // bold; for the rest, the handler, if set, replaces the wrapped descriptor's answer.
            if (IsReadOnly)
            {
                return false;
            }
            if (shouldBeBoldInPropertyGridHandler == null)
            {
                return basePropertyDescriptor.ShouldSerializeValue(component);
            }
            else
            {
                return shouldBeBoldInPropertyGridHandler(component);
            }
        }
        public override void SetValue(Object component, Object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }
    }

    /// <summary>
    /// Binds the base descriptor to the AlviTroLocalizer instance.
    /// </summary>
    class LocalizedPropertyDescriptor : LocalizedPropertyDescriptorBase
    {
        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp)
            : base(AlviTroLocalizer.instance, baseProp)
        {
        }

        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp, bool readOnly)
            : base(AlviTroLocalizer.instance, baseProp, readOnly)
        {
        }

        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter)
            : base(AlviTroLocalizer.instance, baseProp, readOnly, converter)
        {

        }

        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName)
            : base(AlviTroLocalizer.instance, baseProp, readOnly, converter, locBaseName)
        {
        }

        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName,
            string forcedDisplayName,
            string forcedDescription,
            string forcedCategory)
            : base(AlviTroLocalizer.instance, baseProp, readOnly, converter, locBaseName, forcedDisplayName, forcedDescription, forcedCategory)
        {
        }


        public LocalizedPropertyDescriptor(PropertyDescriptor baseProp, bool readOnly, TypeConverter converter, string locBaseName, Attribute[] attributes)
            : base(AlviTroLocalizer.instance, baseProp, readOnly, converter, locBaseName, attributes)
        {
        }

    }

    /// <summary>
    /// Exposes one entry of a shared name-to-value dictionary as a grid property; the wrapped
    /// descriptor supplies the type, attributes and default converter, but the value lives under
    /// key.
    /// </summary>
    public class SpecialLocalizedPropertyDescriptor : LocalizedPropertyDescriptorBase
    {
        /// <summary>
        /// Held by reference, so edits made through the grid are visible in the caller's
        /// dictionary.
        /// </summary>
        protected Dictionary<string, StaticOrSignalValue> namesToValues;
        protected string key;

        /// <summary>
        /// Raised with a null sender after each SetValue.
        /// </summary>
        public EventHandler Changed;

        public SpecialLocalizedPropertyDescriptor(GenericLocalizer localizer, string localizedBaseName,
            string forcedDisplayName, string forcedDescription,
            Dictionary<string, StaticOrSignalValue> namesToValues, string key,
            PropertyDescriptor baseProp, bool readOnly, TypeConverter converter)
             : base(localizer, baseProp, readOnly, converter, localizedBaseName, forcedDisplayName, forcedDescription, null )
        {
            this.key = key;
            this.namesToValues = namesToValues;
        }

        public override void SetValue(object component, object value)
        {
            // A value that is not a StaticOrSignalValue is stored as null, since the as cast
            // yields null.
            namesToValues[key] = value as StaticOrSignalValue;

            Changed?.Invoke(null, EventArgs.Empty);
        }
        public override object GetValue(object component)
        {
            // The dictionary indexer throws KeyNotFoundException if key was never added.
            return namesToValues[key];
        }

        public override string Tag
        {
            get 
            {
                // Several descriptors that wrap the same base property are told apart by this key.
                return key;
            }
        }

    }

    /// <summary>
    /// The base localization name is fixed to "PlaceholderValue", so all instances share those
    /// localizer keys unless display name or description is forced; the category always comes from
    /// "PlaceholderValue.Category" or the wrapped descriptor.
    /// </summary>
    public class PlaceholderValueLocalizedPropertyDescriptor : SpecialLocalizedPropertyDescriptor
    {
        public PlaceholderValueType placeholderValueType;
        public StaticValue DefaultValue;

        public PlaceholderValueLocalizedPropertyDescriptor(string forcedDisplayName, string forcedDescription,
           Dictionary<string, StaticOrSignalValue> namesToValues, string placeholderName, PlaceholderValueType placeholderValueType, StaticValue defaultValue,
           PropertyDescriptor baseProp, bool readOnly, TypeConverter converter) : base(AlviTroLocalizer.instance,
                "PlaceholderValue", forcedDisplayName, forcedDescription, namesToValues, placeholderName, baseProp, readOnly, converter)
        {
            this.placeholderValueType = placeholderValueType;
            this.DefaultValue = defaultValue;
        }

        private bool AllowAny
        {
            get
            {
                // True for the three Any_ types, which permit analog, digital and text values
                // alike.
                return placeholderValueType == PlaceholderValueType.Any_DefaultValueNumeric ||
                    placeholderValueType == PlaceholderValueType.Any_DefaultValueText ||
                    placeholderValueType == PlaceholderValueType.Any_DefaultValueDigital;
            }
        }

        public bool AllowAnalog
        {
            get
            {
                // Beyond the Any_ types, only Numeric allows analog values; likewise a Text
                // placeholder allows only AllowText.
                return AllowAny || placeholderValueType == PlaceholderValueType.Numeric;
            }
        }

        public bool AllowDigital
        {
            get
            {
                return AllowAny || placeholderValueType == PlaceholderValueType.Digital;
            }
        }

        public bool AllowText
        {
            get
            {
                return AllowAny || placeholderValueType == PlaceholderValueType.Text;
            }
        }

        public bool ValueIsDefault
        {
            get
            {
                StaticOrSignalValue val;
                // A missing entry counts as not default.
                if (namesToValues.TryGetValue(key, out val))
                {
                    return val.IsDefault();
                }
                return false;
            }
        }

    }


   


    /// <summary>
    /// Uses the same key-based storage as SpecialLocalizedPropertyDescriptor, but for
    /// StaticOrStringValue entries and without a Changed event.
    /// </summary>
    public class SpecialLocalizedPropertyDescriptor2 : LocalizedPropertyDescriptorBase
    {
        protected Dictionary<string, StaticOrStringValue> namesToValues;
        protected string key;

        public SpecialLocalizedPropertyDescriptor2(GenericLocalizer localizer, string localizedBaseName,
            string forcedDisplayName, string forcedDescription,
            Dictionary<string, StaticOrStringValue> namesToValues, string key,
            PropertyDescriptor baseProp, bool readOnly, TypeConverter converter)
            : base(localizer, baseProp, readOnly, converter, localizedBaseName, forcedDisplayName, forcedDescription, null)
        {
            this.key = key;
            this.namesToValues = namesToValues;
        }

        public override void SetValue(object component, object value)
        {
            // A value of another type is stored as null.
            namesToValues[key] = value as StaticOrStringValue;
        }
        public override object GetValue(object component)
        {
            return namesToValues[key];
        }

        public override string Tag
        {
            get
            {
                return key;
            }
        }

    }
}
