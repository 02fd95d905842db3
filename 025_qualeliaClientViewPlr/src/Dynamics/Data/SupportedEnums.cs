/*
 * Registers the enum types allowed as dynamic property values, each under a fixed name. Any uses
 * the name as its type tag when saving and maps the tag back to the type when loading, so the
 * manager keeps one dictionary in each direction. A single instance is built when the class is
 * first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Client.View.Plr.ViewObjects.Shape;
using qualelia.Client.View.Plr.ViewObjects.SimplePicture;
using qualelia.Client.View.Plr.ViewObjects.Flatness;
using qualelia.Client.View.Plr.ViewObjects.Label;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Client.View.Plr.ViewObjects.FileScanner;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class SupportedEnum
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }

    public class SupportedEnumManager
    {
        /// <summary>
        /// Names and types must each be unique, since both dictionaries are built from this list.
        /// The names end up in stored data, so data saved under a renamed entry no longer matches
        /// an enum branch in Any. Generic type names such as Alignment, Style and SizeMode get a
        /// prefix to keep the names distinct.
        /// </summary>
        private static readonly List<SupportedEnum> SupportedEnums = new List<SupportedEnum>
        {
            new SupportedEnum
            {
                Name = nameof(ShapeType),
                Type = typeof(ShapeType)
            },
            new SupportedEnum
            {
                Name = nameof(BlinkMode),
                Type = typeof(BlinkMode)
            },
            new SupportedEnum
            {
                Name = nameof(FillGradeDirection),
                Type = typeof(FillGradeDirection)
            },
            new SupportedEnum
            {
                Name = nameof(Orientation),
                Type = typeof(Orientation)
            },
            new SupportedEnum
            {
                Name = nameof(TickStyle),
                Type = typeof(TickStyle)
            },
            new SupportedEnum
            {
                Name = nameof(ContentAlignment),
                Type = typeof(ContentAlignment)
            },
            new SupportedEnum
            {
                Name = "FlatnessAlignment",
                Type = typeof(Alignment)
            },
            new SupportedEnum
            {
                Name = "FlatnessStyle",
                Type = typeof(Style)
            },
            new SupportedEnum
            {
                Name = nameof(TextImageRelation),
                Type = typeof(TextImageRelation)
            },
            new SupportedEnum
            {
                Name = nameof(LabelMode),
                Type = typeof(LabelMode)
            },
            new SupportedEnum
            {
                Name = nameof(UnitType),
                Type = typeof(UnitType)
            },
            new SupportedEnum
            {
                Name = "SimplePictureSizeMode",
                Type = typeof(SimplePicture.SizeMode)
            },
            new SupportedEnum
            {
                Name = nameof(SimplePicture.PathModeSetting),
                Type = typeof(SimplePicture.PathModeSetting)
            },
            new SupportedEnum
            {
                Name = nameof(PropertyModel.Core.Properties.ImageFileExtensionEnum),
                Type = typeof(PropertyModel.Core.Properties.ImageFileExtensionEnum)
            },
            new SupportedEnum
            {
                Name = nameof(CommandButtonEvent),
                Type = typeof(CommandButtonEvent)
            },
            new SupportedEnum
            {
                Name = nameof(FileScannerSortMode),
                Type = typeof(FileScannerSortMode)
            },
            new SupportedEnum
            {
                Name = nameof(AnchorStyles),
                Type = typeof(AnchorStyles)
            },
            new SupportedEnum
            {
                Name = "HorizontalAlignment",
                Type = typeof(HorizontalAlignment)
            }
        };

        /// <summary>
        /// Static field initializers run in declaration order, so SupportedEnums is filled before
        /// this constructor reads it; moving Instance above the list would hand the constructor a
        /// null list.
        /// </summary>
        public static readonly SupportedEnumManager Instance = new SupportedEnumManager();
        private readonly Dictionary<string, Type> nameDictionary;
        private readonly Dictionary<Type, string> typeDictionary;


        private SupportedEnumManager()
        {
            // ToDictionary throws on a duplicate key, so a repeated name or type makes type
            // initialization fail.
            nameDictionary = SupportedEnums.ToDictionary(e => e.Name, e => e.Type);
            typeDictionary = SupportedEnums.ToDictionary(e => e.Type, e => e.Name);
        }

        public bool IsEnumSupported(Type type)
        {
            return typeDictionary.ContainsKey(type);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered type; Any calls IsEnumSupported first.
        /// </summary>
        public string GetEnumName(Type type)
        {
            return typeDictionary[type];
        }

        public Type GetEnumType(string name)
        {
            return nameDictionary[name];
        }

        /// <summary>
        /// Any uses this to recognise an enum tag when loading.
        /// </summary>
        public bool IsEnumName(string name)
        {
            return nameDictionary.ContainsKey(name);
        }

        /// <summary>
        /// Enum.ToObject does not check that the number names a defined member, so flag
        /// combinations pass: for AnchorStyles, 5 gives Top | Left (1 | 4).
        /// </summary>
        public object InstantiateEnum(string name, int value)
        {
            return Enum.ToObject(GetEnumType(name), value);
        }
    }
}
