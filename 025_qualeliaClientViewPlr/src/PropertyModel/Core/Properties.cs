/*
 * Builds one fixed catalogue of property descriptors as public static fields. Each descriptor
 * pairs an internal Name with a display Text taken from the localized resources, plus settings for
 * its kind such as numeric bounds, enum captions, file filters, a folder flag or channel filters.
 * When the class is first initialized, the field initializers run top to bottom. List is then
 * filled by reflecting over the public fields and keeping each value that is a PropertyDescriptor,
 * and the static constructor sorts it by display text. List holds the same descriptor instances as
 * the fields, so a setting changed on a descriptor is seen through both.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Client.View.Plr.ViewObjects.FileScanner;
using qualelia.Client.View.Plr.ViewObjects.Flatness;
using qualelia.Client.View.Plr.ViewObjects.Label;
using qualelia.Client.View.Plr.ViewObjects.Shape;
using qualelia.Client.View.Plr.ViewObjects.SimplePicture;
using PropertyDescriptor = qualelia.Client.View.Plr.PropertyModel.Core.Descriptor.PropertyDescriptor;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class Properties // ReSharper disable InconsistentNaming
    {
        /// <summary>
        /// Name is a string literal that matches the field name, so renaming the field leaves it
        /// unchanged, unlike the entries built with nameof. Text reads the resource accessor once,
        /// during type initialization, and stores the result; a later change of UI culture does not
        /// update it.
        /// </summary>
        public static StringPropertyDescriptor Name = new()
        {
            Name = "Name", 
            Text = Resources.Properties_Name_Name
        };

        /// <summary>
        /// No Minimum or Maximum is set for Width, Height, Left and Top, so these keep whatever
        /// bounds IntPropertyDescriptor has by default, unlike CornerRadius or BarCount below.
        /// </summary>
        public static IntPropertyDescriptor Width = new()
        {
            Name = "Width", 
            Text = Resources.Properties_Width_Width
        };

        public static IntPropertyDescriptor Height = new()
        {
            Name = "Height", 
            Text = Resources.Properties_Height_Height
        };

        public static IntPropertyDescriptor Left = new()
        {
            Name = "Left", 
            Text = Resources.Properties_Left_Left
        };
        public static IntPropertyDescriptor Top = new()
        {
            Name = "Top", 
            Text = Resources.Properties_Top_Top
        };

        /// <summary>
        /// AllowTransparency is not set here, so LineColor keeps the descriptor's default for that
        /// flag. Among the ColorPropertyDescriptor fields only BackColor and GripperColor set it to
        /// true.
        /// </summary>
        public static ColorPropertyDescriptor LineColor = new()
        {
            Name = "LineColor", 
            Text = Resources.Properties_LineColor_Line_color
        };

        /// <summary>
        /// Only an upper bound of 1000 is given; the lower bound stays at the descriptor's default.
        /// </summary>
        public static IntPropertyDescriptor CornerRadius = new()
        {
            Name = "CornerRadius", 
            Text = Resources.Properties_CornerRadius_Corner_radius, 
            Maximum = 1000
        };

        /// <summary>
        /// Upper bound of 100 only, with no Minimum set.
        /// </summary>
        public static IntPropertyDescriptor LineWidth = new()
        {
            Name = "LineWidth", 
            Maximum = 100, 
            Text = Resources.Properties_LineWidth_Line_width
        };

        /// <summary>
        /// Type names the enum and EnumValueTexts adds a caption for each of its four members. The
        /// keys are fully qualified because the simple name ShapeType, used as a value inside this
        /// class, binds to this static field. typeof(ShapeType) still reaches the enum because
        /// typeof looks up only types.
        /// </summary>
        public static EnumPropertyDescriptor ShapeType = new()
        {
            Name = "ShapeType",
            Type = typeof(ShapeType),
            Text = Resources.Properties_ShapeType_Shape_type,
            EnumValueTexts =
            {
                {ViewObjects.Shape.ShapeType.Rectangle, Resources.Properties_ShapeType_Rectangle},
                {ViewObjects.Shape.ShapeType.Line, Resources.Properties_ShapeType_Line},
                {ViewObjects.Shape.ShapeType.Ellipse, Resources.Properties_ShapeType_Ellipse},
                {ViewObjects.Shape.ShapeType.Polygon, Resources.Properties_ShapeType_Polygon}
            }
        };

        /// <summary>
        /// Inside the object initializer, Text on the left names the new descriptor's own member,
        /// not this static field of the same name.
        /// </summary>
        public static UserStringPropertyDescriptor Text = new()
        {
            Name = "Text", 
            Text = Resources.Properties_Text_Text
        };

        /// <summary>
        /// GenericPropertyDescriptor receives the CLR type directly, here System.Drawing.Font.
        /// typeof resolves to that type even though this class has a field named Font.
        /// </summary>
        public static GenericPropertyDescriptor Font = new()
        {
            Name = "Font", 
            Text = Resources.Properties_Font_Font, 
            Type = typeof(Font)
        };

        /// <summary>
        /// ContentAlignment from System.Drawing is also the type of ImageAlign and ButtonTextAlign.
        /// </summary>
        public static GenericPropertyDescriptor TextAlign = new()
        {
            Name = "TextAlign", 
            Text = Resources.Properties_TextAlign_Text_alignment, 
            Type = typeof(ContentAlignment)
        };

        public static ColorPropertyDescriptor ForeColor = new()
        {
            Name = "ForeColor", 
            Text = Resources.Properties_ForeColor_Fore_color
        };

        /// <summary>
        /// Together with GripperColor, this is one of only two colour descriptors that set
        /// AllowTransparency to true.
        /// </summary>
        public static ColorPropertyDescriptor BackColor = new()
        {
            Name = "BackColor", 
            Text = Resources.Properties_BackColor_Back_color, 
            AllowTransparency = true
        };

        public static ColorPropertyDescriptor GripperColor = new()
        {
            Name = "GripperColor", 
            Text = Resources.Properties_GripperColor_Gripper_color, 
            AllowTransparency = true
        };

        /// <summary>
        /// Text is a fixed literal rather than a resource, so this caption is the same in every UI
        /// culture. Name uses nameof and follows a rename of the field. The keys are written as
        /// System.Windows.Forms.Orientation because the bare name binds to this field.
        /// </summary>
        public static EnumPropertyDescriptor Orientation = new()
        {
            Name = nameof(Orientation), 
            Text = "Orientation", 
            Type = typeof(Orientation),
            EnumValueTexts =
            {
                {System.Windows.Forms.Orientation.Horizontal, Resources.Properties_Orientation_Horizontal},
                {System.Windows.Forms.Orientation.Vertical, Resources.Properties_Orientation_Vertical}
            }
        };

        public static BoolPropertyDescriptor ShowTitle = new()
        {
            Name = "ShowTitle", 
            Text = Resources.Properties_ShowTitle_Show_title
        };

        /// <summary>
        /// Given a lower bound of 1 and an upper bound of 100.
        /// </summary>
        public static IntPropertyDescriptor BarCount = new()
        {
            Name = "BarCount", 
            Text = Resources.Properties_BarCount_Bar_count, 
            Minimum = 1, 
            Maximum = 100
        };

        /// <summary>
        /// Given a lower bound of 50 and an upper bound of 50000.
        /// </summary>
        public static IntPropertyDescriptor UpdateInterval = new()
        {
            Name = "UpdateInterval", 
            Text = Resources.Properties_UpdateInterval_Update_interval, 
            Minimum = 50, 
            Maximum = 50000
        };

        /// <summary>
        /// The enum members are written without qualification because no field in this class is
        /// named Alignment or Style, so the names reach the imported enums.
        /// </summary>
        public static EnumPropertyDescriptor FlatnessAlignment = new()
        {
            Name = "FlatnessAlignment", 
            Text = Resources.Properties_FlatnessAlignment_Alignment, 
            Type = typeof(Alignment),
            EnumValueTexts =
            {
                {Alignment.horizontal, Resources.Properties_FlatnessAlignment_Horizontal},
                {Alignment.vertical, Resources.Properties_FlatnessAlignment_Vertical}
            }
        };

        /// <summary>
        /// No caption table is given; the descriptor carries only the Windows Forms AnchorStyles
        /// type.
        /// </summary>
        public static GenericPropertyDescriptor AxisPlacement = new()
        {
            Name = "AxisPlacement", 
            Text = Resources.Properties_AxisPlacement_Axis_placement, 
            Type = typeof(AnchorStyles)
        };

        public static ColorPropertyDescriptor GridColor = new()
        {
            Name = "GridColor", 
            Text = Resources.Properties_GridColor_Grid_color
        };

        public static ColorPropertyDescriptor NoChannelColor = new()
        {
            Name = "NoChannelColor", 
            Text = Resources.Properties_NoChannelColor_Grid_color
        };

        public static ColorPropertyDescriptor WithinLimitColor = new()
        {
            Name = "WithinLimitColor", 
            Text = Resources.Properties_WithinLimitColor_Within_limit_color
        };

        public static ColorPropertyDescriptor OutsideLimitColor = new()
        {
            Name = "OutsideLimitColor", 
            Text = Resources.Properties_OutsideLimitColor_Outside_limit_color
        };
        
        public static ColorPropertyDescriptor ProfileColor = new()
        {
            Name = "ProfileColor", 
            Text = Resources.Properties_ProfileColor_Profile_color
        };

        public static ColorPropertyDescriptor StripColor = new()
        {
            Name = "StripColor", 
            Text = Resources.Properties_StripColor_Strip_color
        };

        /// <summary>
        /// Maps each of three Style members to its own resource caption.
        /// </summary>
        public static EnumPropertyDescriptor FlatnessStyle = new()
        {
            Name = "FlatnessStyle", 
            Text = Resources.Properties_FlatnessStyle_Style, 
            Type = typeof(Style),
            EnumValueTexts =
            {
                {Style.bars, Resources.Properties_FlatnessStyle_Bars},
                {Style.dots, Resources.Properties_FlatnessStyle_Dots},
                {Style.lines, Resources.Properties_FlatnessStyle_Lines}
            }
        };

        /// <summary>
        /// typeof(TextImageRelation) resolves to the Windows Forms enum, not to this field of the
        /// same name.
        /// </summary>
        public static GenericPropertyDescriptor TextImageRelation = new()
        {
            Name = "TextImageRelation", 
            Text = Resources.Properties_TextImageRelation_Text_image_location, 
            Type = typeof(TextImageRelation)
        };

        public static GenericPropertyDescriptor ImageAlign = new()
        {
            Name = "ImageAlign", 
            Text = Resources.Properties_ImageAlign_Image_alignment, 
            Type = typeof(ContentAlignment)
        };

        /// <summary>
        /// GetFolderPath is evaluated once, during type initialization, so InitialDirectory keeps
        /// the Pictures folder path found at that moment. The filter string comes from a shared
        /// resource.
        /// </summary>
        public static PathPropertyDescriptor ImagePath = new()
        {
            Name = nameof(ImagePath), 
            Text = Resources.Properties_ImagePath_Image_path, 
            Filter = Resources.ImageFileFilter, 
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };

        public static BoolPropertyDescriptor ShowTooltip = new()
        {
            Name = "ShowTooltip", 
            Text = Resources.Properties_ShowTooltip_Show_tooltip
        };

        /// <summary>
        /// Maps four LabelMode members. The keys are qualified because LabelMode alone binds to
        /// this field.
        /// </summary>
        public static EnumPropertyDescriptor LabelMode = new()
        {
            Name = nameof(LabelMode), 
            Text = Resources.Properties_LabelMode_Label_mode, 
            Type = typeof(LabelMode),
            EnumValueTexts =
            {
                {ViewObjects.Label.LabelMode.Static, Resources.Properties_LabelMode_Static_text},
                {ViewObjects.Label.LabelMode.Dynamic, Resources.Properties_LabelMode_Dynamic_text},
                {ViewObjects.Label.LabelMode.Time, Resources.Properties_LabelMode_Time_text},
                {ViewObjects.Label.LabelMode.SystemInfo, Resources.Properties_LabelMode_System_info}
            }
        };

        /// <summary>
        /// Same pattern as LabelMode: three captions, with keys qualified to avoid binding to the
        /// UnitType field.
        /// </summary>
        public static EnumPropertyDescriptor UnitType = new()
        {
            Name = "UnitType", 
            Text = Resources.Properties_UnitType_Unit_type, 
            Type = typeof(UnitType),
            EnumValueTexts =
            {
                {ViewObjects.Label.UnitType.Default, Resources.Properties_UnitType_Default},
                {ViewObjects.Label.UnitType.Custom, Resources.Properties_UnitType_Custom},
                {ViewObjects.Label.UnitType.NoUnit, Resources.Properties_UnitType_No_unit}
            }
        };

        public static UserStringPropertyDescriptor CustomUnit = new()
        {
            Name = "CustomUnit", 
            Text = Resources.Properties_CustomUnit_Custom_unit
        };

        public static StringPropertyDescriptor TimeFormat = new()
        {
            Name = "TimeFormat", 
            Text = Resources.Properties_TimeFormat_Time_format
        };

        /// <summary>
        /// Type is the SizeMode enum nested in the SimplePicture class. The keys spell out the
        /// namespace and the class in full.
        /// </summary>
        public static EnumPropertyDescriptor SizeMode = new()
        {
            Name = "SizeMode", 
            Text = Resources.Properties_SizeMode_Size_mode, 
            Type = typeof(SimplePicture.SizeMode),
            EnumValueTexts =
            {
                {ViewObjects.SimplePicture.SimplePicture.SizeMode.Center, Resources.Properties_SizeMode_Center},
                {ViewObjects.SimplePicture.SimplePicture.SizeMode.Fit, Resources.Properties_SizeMode_Fit},
                {ViewObjects.SimplePicture.SimplePicture.SizeMode.Stretch, Resources.Properties_SizeMode_Stretch}
            }
        };

        /// <summary>
        /// Built like SizeMode, using the PathModeSetting enum nested in the SimplePicture class,
        /// with three captions.
        /// </summary>
        public static EnumPropertyDescriptor PathMode = new()
        {
            Name = nameof(PathMode), 
            Text = Resources.Properties_PathMode_Path_mode, 
            Type = typeof(SimplePicture.PathModeSetting),
            EnumValueTexts =
            {
                {ViewObjects.SimplePicture.SimplePicture.PathModeSetting.Static, Resources.Properties_PathMode_Static},
                {ViewObjects.SimplePicture.SimplePicture.PathModeSetting.Dynamic, Resources.Properties_PathMode_Dynamic},
                {ViewObjects.SimplePicture.SimplePicture.PathModeSetting.MonitorFolder, Resources.Properties_PathMode_MonitorFolder}
            }
        };

        /// <summary>
        /// Sets SelectFolder and gives no Filter or InitialDirectory, unlike ImagePath. Folder
        /// below is built the same way.
        /// </summary>
        public static PathPropertyDescriptor MonitorFolder = new()
        {
            Name = "MonitorFolder", 
            Text = Resources.Properties_MonitorFolder_Monitor_folder, 
            SelectFolder = true
        };

        /// <summary>
        /// The captions are literal extensions rather than resources. Each pair is passed to the
        /// collection's Add with the enum value as key, so listing Bmp, Png, Jpg here while the
        /// enum declares Jpg = 0, Png = 1, Bmp = 2 does not change which caption a value gets.
        /// </summary>
        public static EnumPropertyDescriptor ImageFileExtension = new()
        {
            Name = "ImageFileExtension", 
            Text = Resources.Properties_ImageFileExtension_File_extension, 
            Type = typeof(ImageFileExtensionEnum),
            EnumValueTexts =
            {
                {ImageFileExtensionEnum.Bmp, ".bmp"},
                {ImageFileExtensionEnum.Png, ".png"},
                {ImageFileExtensionEnum.Jpg, ".jpg"}
            }
        };

        public static BoolPropertyDescriptor SaveInLayout = new()
        {
            Name = "SaveInLayout", 
            Text = Resources.Properties_SaveInLayout_Backup_picture_in_layout
        };

        public static UserStringPropertyDescriptor DefaultText = new()
        {
            Name = "DefaultText", 
            Text = Resources.Properties_DefaultText_Default_text
        };
        
        /// <summary>
        /// Upper bound of 1000, with the lower bound left at the default.
        /// </summary>
        public static IntPropertyDescriptor MaximumLength = new()
        {
            Name = "MaximumLength", 
            Text = Resources.Properties_MaximumLength_Maximum_number_of_characters, 
            Maximum = 1000
        };

        /// <summary>
        /// Uses the same type as Font but has its own Name and caption.
        /// </summary>
        public static GenericPropertyDescriptor ButtonFont = new()
        {
            Name = "ButtonFont", 
            Text = Resources.Properties_ButtonFont_Button_font, 
            Type = typeof(Font)
        };

        public static GenericPropertyDescriptor ButtonTextAlign = new()
        {
            Name = "ButtonTextAlign", 
            Text = Resources.Properties_ButtonTextAlign_Button_text_alignment, 
            Type = typeof(ContentAlignment)
        };

        public static BoolPropertyDescriptor ButtonVisible = new()
        {
            Name = "ButtonVisible", 
            Text = Resources.Properties_ButtonVisible_Button_visible
        };

        /// <summary>
        /// CommandButtonEvent is written unqualified because no field here uses that name. The
        /// three events each get a resource caption.
        /// </summary>
        public static EnumPropertyDescriptor ButtonEvent = new()
        {
            Name = "ButtonEvent", 
            Text = Resources.Properties_ButtonEvent_Perform_action_when_button_is, 
            Type = typeof(CommandButtonEvent),
            EnumValueTexts =
            {
                {CommandButtonEvent.OnPress, Resources.Properties_ButtonEvent_pressed},
                {CommandButtonEvent.OnRelease, Resources.Properties_ButtonEvent_released},
                {CommandButtonEvent.WhilePressed, Resources.Properties_ButtonEvent_while_pressed}
            }
        };

        /// <summary>
        /// Typed with the Windows Forms HorizontalAlignment enum and given no caption table.
        /// </summary>
        public static GenericPropertyDescriptor HorizontalTextAlignment = new()
        {
            Name = "HorizontalTextAlignment", 
            Text = Resources.Properties_HorizontalTextAlignment_Horizontal_text_alignment, 
            Type = typeof(HorizontalAlignment)
        };

        /// <summary>
        /// OnImage, OffImage, DisabledOnImage and DisabledOffImage share the image-and-SVG filter
        /// and the Pictures start folder, and each builds its Name with nameof.
        /// </summary>
        public static PathPropertyDescriptor OnImage = new()
        {
            Name = nameof(OnImage), 
            Text = Resources.Properties_OnImage_On_image, 
            Filter = Resources.ImageAndSvgFileFilter, 
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };

        public static PathPropertyDescriptor OffImage = new()
        {
            Name = nameof(OffImage), 
            Text = Resources.Properties_OffImage_Off_image, 
            Filter = Resources.ImageAndSvgFileFilter, 
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };

        public static PathPropertyDescriptor DisabledOnImage = new()
        {
            Name = nameof(DisabledOnImage), 
            Text = Resources.Properties_DisabledOnImage_Disabled_on_image, 
            Filter = Resources.ImageAndSvgFileFilter, 
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };

        public static PathPropertyDescriptor DisabledOffImage = new()
        {
            Name = nameof(DisabledOffImage), 
            Text = Resources.Properties_DisabledOffImage_Disabled_off_image, 
            Filter = Resources.ImageAndSvgFileFilter, 
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };

        public static BoolPropertyDescriptor HideTabs = new()
        {
            Name = "HideTabs", 
            Text = Resources.Properties_HideTabs_Hide_tabs
        };

        public static BoolPropertyDescriptor HideTabsSubLayouts = new()
        {
            Name = "HideTabsSubLayouts", 
            Text = Resources.Properties_HideTabsSubLayouts_Hide_tabs_sub_layouts
        };

        public static BoolPropertyDescriptor LockSubLayouts = new()
        {
            Name = "LockSubLayouts", 
            Text = Resources.Properties_LockSubLayouts_Lock_sub_layouts
        };

        /// <summary>
        /// Upper bound of 500, with the lower bound left at the default.
        /// </summary>
        public static IntPropertyDescriptor StartupLayout = new()
        {
            Name = "StartupLayout", 
            Text = Resources.Properties_StartupLayout_Startup_layout, 
            Maximum = 500
        };

        /// <summary>
        /// Only Name and Text are set; any other behaviour comes from HDTimeAxisPropertyDescriptor
        /// itself.
        /// </summary>
        public static HDTimeAxisPropertyDescriptor HDTimeAxis = new()
        {
            Name = "HDTimeAxis", 
            Text = Resources.Properties_HDTimeAxis_Buttons
        };

        /// <summary>
        /// EnableCondition and VisibleCondition share one descriptor type. They are told apart by
        /// the PropertyType value, Enabled here and Visible below.
        /// </summary>
        public static SignalOrUserConditionPropertyDescriptor EnableCondition = new()
        {
            Name = "EnableCondition", 
            Text = Resources.Properties_EnableCondition_Enabled, 
            Type = SignalOrUserConditionPropertyDescriptor.PropertyType.Enabled
        };

        public static SignalOrUserConditionPropertyDescriptor VisibleCondition = new()
        {
            Name = "VisibleCondition", 
            Text = Resources.Properties_VisibleCondition_Visible, 
            Type = SignalOrUserConditionPropertyDescriptor.PropertyType.Visible
        };

        /// <summary>
        /// The filter flags are combined with a bitwise OR. This target accepts numeric, string and
        /// PascalScript channels, the union of what TargetTextChannel and NumericTargetChannel
        /// accept.
        /// </summary>
        public static ChannelPropertyDescriptor TargetChannel = new()
        {
            Name = "TargetChannel", 
            Text = Resources.Properties_TargetChannel_Target_channel, 
            Filter = ChannelTreeFilter.Numeric | ChannelTreeFilter.String | ChannelTreeFilter.PascalScript
        };

        /// <summary>
        /// Narrowest channel filter in the catalogue: numeric only.
        /// </summary>
        public static ChannelPropertyDescriptor DataSource = new()
        {
            Name = "DataSource", 
            Text = Resources.Properties_DataSource_Data_source, 
            Filter = ChannelTreeFilter.Numeric
        };
        
        /// <summary>
        /// Numeric or string channels, without PascalScript.
        /// </summary>
        public static ChannelPropertyDescriptor DynamicText = new()
        {
            Name = "DynamicText", 
            Text = Resources.Properties_DynamicText_Dynamic_text, 
            Filter = ChannelTreeFilter.Numeric | ChannelTreeFilter.String
        };
        
        /// <summary>
        /// Typed as FillColorPropertyDescriptor rather than ColorPropertyDescriptor. BlinkColor
        /// uses the same type.
        /// </summary>
        public static FillColorPropertyDescriptor FillColor = new()
        {
            Name = "FillColor", 
            Text = Resources.Properties_FillColor_Fill_color
        };
        
        public static BoolPropertyDescriptor IncludeSubFolders = new()
        {
            Name = "IncludeSubFolders", 
            Text = Resources.Properties_IncludeSubFolders_Include_sub_folders
        };
        
        public static StringPropertyDescriptor Pattern = new()
        {
            Name = "Pattern", 
            Text = Resources.Properties_Pattern_File_matches_pattern
        };
        
        /// <summary>
        /// A DynValuePropertyDescriptor that is given a channel filter, here numeric only.
        /// </summary>
        public static DynValuePropertyDescriptor SelectNthNewest = new()
        {
            Name = "SelectNthNewest", 
            Text = Resources.Properties_SelectNthNewest_Select_n_th_newest,
            Filter = ChannelTreeFilter.Numeric
        };
        
        /// <summary>
        /// String or PascalScript channels only; its caption comes from a different resource entry
        /// than TargetChannel's.
        /// </summary>
        public static ChannelPropertyDescriptor TargetTextChannel = new()
        {
            Name = "TargetTextChannel",
            Text = Resources.Properties_TargetTextChannel_Target_channel,
            Filter = ChannelTreeFilter.String | ChannelTreeFilter.PascalScript
        };
        
        /// <summary>
        /// Type is assigned after the caption table; the two are separate members, so the order
        /// within the initializer does not matter. Two sort modes get captions.
        /// </summary>
        public static EnumPropertyDescriptor FileScannerSortMode = new()
        {
            Name = "FileScannerSortMode",
            Text = Resources.Properties_FileScannerMode_Scan_mode,
            EnumValueTexts =
            {
                { ViewObjects.FileScanner.FileScannerSortMode.WriteTime, Resources.Properties_FileScannerSortMode_Time_modified },
                { ViewObjects.FileScanner.FileScannerSortMode.CreationTime, Resources.Properties_FileScannerSortMode_Time_created}
            },
            Type = typeof(FileScannerSortMode)
        };
        
        public static PathPropertyDescriptor Folder = new()
        {
            Name = "Folder",
            Text = Resources.Properties_Folder_Folder,
            SelectFolder = true
        };
        
        /// <summary>
        /// No bounds are set, so the descriptor's defaults apply.
        /// </summary>
        public static IntPropertyDescriptor MaximumNumberOfResults = new()
        {
            Name = "MaximumNumberOfResults",
            Text = Resources.Properties_MaximumNumberOfResults_Maximum_number_of_results
        };
        
        public static BoolPropertyDescriptor ShowPathInTextBox = new()
        {
            Name = "ShowPathInTextBox",
            Text = Resources.Properties_ShowPathInTextBox_Show_path_in_textbox
        };
        
        public static BoolPropertyDescriptor ShowPathInPopup = new()
        {
            Name = "ShowPathInPopup",
            Text = Resources.Properties_ShowPathInPopup_Show_path_in_popup
        };
        
        public static BoolPropertyDescriptor Checked = new()
        {
            Name = "Checked",
            Text = Resources.Properties_Checked_Checked
        };
       
        /// <summary>
        /// Reuses TargetChannel's caption resource, so the two have equal Text. List.Sort is not
        /// stable, so their order relative to each other in List is not fixed.
        /// </summary>
        public static ChannelPropertyDescriptor NumericTargetChannel = new()
        {
            Name = "NumericTargetChannel", 
            Text = Resources.Properties_TargetChannel_Target_channel, 
            Filter = ChannelTreeFilter.Numeric | ChannelTreeFilter.PascalScript
        };
        
        /// <summary>
        /// Inside this initializer, Minimum and Maximum name the new descriptor's bound members,
        /// not the static fields called Minimum and Maximum. Range is -100000 to 100000.
        /// </summary>
        public static IntPropertyDescriptor Minimum = new()
        {
            Name = "Minimum",
            Text = Resources.Properties_Minimum_Minimum,
            Minimum = -100000,
            Maximum = 100000
        };
        
        /// <summary>
        /// Same range as Minimum, -100000 to 100000, and the same name binding applies to its bound
        /// members.
        /// </summary>
        public static IntPropertyDescriptor Maximum = new()
        {
            Name = "Maximum",
            Text = Resources.Properties_Maximum_Maximum,
            Minimum = -100000,
            Maximum = 100000
        };
        
        /// <summary>
        /// Shares the Minimum caption resource, and MaximumFloat shares Maximum's, so each pair has
        /// equal sort keys in List.
        /// </summary>
        public static FloatPropertyDescriptor MinimumFloat = new()
        {
            Name = "MinimumFloat",
            Text = Resources.Properties_Minimum_Minimum
        };
        
        public static FloatPropertyDescriptor MaximumFloat = new()
        {
            Name = "MaximumFloat",
            Text = Resources.Properties_Maximum_Maximum
        };
        
        /// <summary>
        /// Float descriptors such as SmallChange, LargeChange, Value, Rotation and ScaleX set no
        /// bounds here.
        /// </summary>
        public static FloatPropertyDescriptor SmallChange = new()
        {
            Name = "SmallChange",
            Text = Resources.Properties_SmallChange_Small_change
        };
        
        public static FloatPropertyDescriptor LargeChange = new()
        {
            Name = "LargeChange",
            Text = Resources.Properties_LargeChange_Large_change
        };

        public static FloatPropertyDescriptor Value = new()
        {
            Name = "Value",
            Text = Resources.Properties_Value_Value
        };
        
        /// <summary>
        /// Maps all four Windows Forms TickStyle members, qualified because TickStyle alone binds
        /// to this field.
        /// </summary>
        public static EnumPropertyDescriptor TickStyle = new()
        {
            Name = "TickStyle",
            Text = Resources.Properties_TickStyle_Tick_style,
            Type = typeof(TickStyle),
            EnumValueTexts =
            {
                { System.Windows.Forms.TickStyle.TopLeft, Resources.Properties_TickStyle_TopLeft },
                { System.Windows.Forms.TickStyle.BottomRight, Resources.Properties_TickStyle_BottomRight },
                { System.Windows.Forms.TickStyle.Both, Resources.Properties_TickStyle_Both },
                { System.Windows.Forms.TickStyle.None, Resources.Properties_TickStyle_None }
            }
        };
        
        public static FillColorPropertyDescriptor BlinkColor = new()
        {
            Name = "BlinkColor",
            Text = Resources.Properties_BlinkColor_Blink_color
        };
        
        public static BoolPropertyDescriptor BlinkEnabled = new()
        {
            Name = "BlinkEnabled", 
            Text = Resources.Properties_BlinkEnabled_Blink_enabled
        };
        
        /// <summary>
        /// Two BlinkMode members, qualified to avoid binding to the BlinkMode field.
        /// </summary>
        public static EnumPropertyDescriptor BlinkMode = new()
        {
            Name = "BlinkMode",
            Text = Resources.Properties_BlinkMode_Blink_mode,
            Type = typeof(BlinkMode),
            EnumValueTexts =
            {
                { ViewObjects.Shape.BlinkMode.BlinkColor, Resources.Properties_BlinkMode_Blink_color },
                { ViewObjects.Shape.BlinkMode.BlinkTransparent, Resources.Properties_BlinkMode_Blink_transparent }
            }
        };
        
        /// <summary>
        /// Given a lower bound of 50 and an upper bound of 5000.
        /// </summary>
        public static IntPropertyDescriptor BlinkPeriod = new()
        {
            Name = "BlinkPeriod",
            Text = Resources.Properties_BlinkPeriod_Blink_period__ms_,
            Minimum = 50,
            Maximum = 5000
        };
        
        public static FloatPropertyDescriptor Rotation = new()
        {
            Name = nameof(Rotation),
            Text = Resources.Properties_Rotation_Rotation
        };

        /// <summary>
        /// Only Name and Text are set; PercentagePropertyDescriptor supplies the rest.
        /// </summary>
        public static PercentagePropertyDescriptor FillGrade = new()
        {
            Name = "FillGrade",
            Text = Resources.Properties_FillGrade_FillGrade
        };
        
        /// <summary>
        /// Five direction captions, with Name built by nameof.
        /// </summary>
        public static EnumPropertyDescriptor FillGradeDirection = new()
        {
            Name = nameof(FillGradeDirection),
            Text = Resources.Properties_FillGradeDirection_Fill_grade_direction,
            Type = typeof(FillGradeDirection),
            EnumValueTexts =
            {
                { ViewObjects.Shape.FillGradeDirection.FromBottom, Resources.Properties_FillGradeDirection_From_the_bottom },
                { ViewObjects.Shape.FillGradeDirection.FromLeft, Resources.Properties_FillGradeDirection_From_the_left },
                { ViewObjects.Shape.FillGradeDirection.FromTop, Resources.Properties_FillGradeDirection_From_the_top },
                { ViewObjects.Shape.FillGradeDirection.FromRight, Resources.Properties_FillGradeDirection_From_the_right },
                { ViewObjects.Shape.FillGradeDirection.Outwards, Resources.Properties_FillGradeDirection_Outwards }
            }
        };
        
        /// <summary>
        /// Text is the fixed literal "Path", not a resource. The Filter string is taken from a
        /// resource entry and the start folder is Pictures.
        /// </summary>
        public static PathPropertyDescriptor SvgPath = new()
        {
            Name = "SvgPath",
            Text = "Path",
            Filter = Resources.Properties_SvgPath_Scalable_Vector_Graphics____svg______svg,
            InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures)
        };
        
        /// <summary>
        /// OverrideLineColor, OverrideFillColor, OverrideLineWidth, OverrideRotation,
        /// OverrideScaleX and OverrideScaleY are plain boolean descriptors with only Name and Text.
        /// </summary>
        public static BoolPropertyDescriptor OverrideLineColor = new()
        {
            Name = "OverrideLineColor",
            Text = Resources.Properties_OverrideLineColor_Override_line_color
        };
        
        public static BoolPropertyDescriptor OverrideFillColor = new()
        {
            Name = "OverrideFillColor",
            Text = Resources.Properties_OverrideFillColor_Override_fill_color
        };
        
        public static BoolPropertyDescriptor OverrideLineWidth = new()
        {
            Name = "OverrideLineWidth",
            Text = Resources.Properties_OverrideLineWidth_Override_line_width
        };
        
        public static BoolPropertyDescriptor OverrideRotation = new()
        {
            Name = "OverrideRotation",
            Text = Resources.Properties_OverrideRotation_Override_rotation
        };
        
        public static FloatPropertyDescriptor ScaleX = new()
        {
            Name = "ScaleX",
            Text = Resources.Properties_ScaleX_Scale_width
        };
        
        public static BoolPropertyDescriptor OverrideScaleX = new()
        {
            Name = "OverrideScaleX",
            Text = Resources.Properties_OverrideScaleX_Override_scale_width
        };
        
        public static FloatPropertyDescriptor ScaleY = new()
        {
            Name = "ScaleY",
            Text = Resources.Properties_ScaleY_Scale_height
        };
        
        public static BoolPropertyDescriptor OverrideScaleY = new()
        {
            Name = "OverrideScaleY",
            Text = Resources.Properties_OverrideScaleY_Override_scale_height
        };
        
        public static BoolPropertyDescriptor AutomaticallyHideToolbar = new()
        {
            Name = "AutomaticallyHideToolbar",
            Text = Resources.Properties_AutomaticallyHideToolbar_Automatically_hide_toolbar
        };
        
        public static BoolPropertyDescriptor AutomaticallyExtendQPanel = new()
        {
            Name = "AutomaticallyExtendQPanel",
            Text = Resources.Properties_AutomaticallyExtendQPanel_Automatically_extend_QPanel
        };
        
        public static BoolPropertyDescriptor UseBackgroundImage = new()
        {
            Name = "UseBackgroundImage", 
            Text = Resources.Properties_UseBackgroundImage_Use_background_image
        };
        
        /// <summary>
        /// Only Name and Text are set; PictureTransformPropertyDescriptor supplies the rest.
        /// </summary>
        public static PictureTransformPropertyDescriptor PictureTransform = new()
        {
            Name = "PictureTransform", 
            Text = Resources.Properties_PictureTransform
        };
        
        /// <summary>
        /// NumberFormat is the last descriptor before List. Static field initializers run in
        /// textual order, so a descriptor field declared below List would still be null when
        /// GetAllDescriptors runs and would be dropped by its null filter.
        /// </summary>
        public static NumberFormatPropertyDescriptor NumberFormat = new()
        {
            Name = "NumberFormat", 
            Text = Resources.Properties_NumberFormat_Number_Format,
               
        };
        // ReSharper restore InconsistentNaming
        public static List<PropertyDescriptor> List = GetAllDescriptors();

        /// <summary>
        /// Runs after every static field initializer, so List is already filled when the sort
        /// happens.
        /// </summary>
        static Properties()
        {
            // Orders by the display Text using string.CompareTo, which compares by the current
            // culture. For example, the literal captions "Orientation" and "Path" sort with
            // Orientation first. Every descriptor needs a non-null Text, because the comparison
            // calls CompareTo on it.
            List.Sort((x, y) => x.Text.CompareTo(y.Text));
        }

        /// <summary>
        /// Builds a new, unsorted list on each call; only the List field holds the sorted copy.
        /// GetFields with no flags returns the public instance and static fields. The order in
        /// which reflection returns fields is not guaranteed, so callers must not rely on it.
        /// </summary>
        public static List<PropertyDescriptor> GetAllDescriptors()
        {
            // GetValue(null) reads each static field. The as cast turns any value that is not a
            // PropertyDescriptor into null, and the Where step drops those. This covers the List
            // field itself, which is null while it is being initialized and a list afterwards. The
            // nested enum is a type, not a field, so it never appears.
            return typeof(Properties)
                .GetFields()
                .Select(x =>x.GetValue(null) as PropertyDescriptor)
                .Where(x => x != null)
                .ToList();
        }

        /// <summary>
        /// Nested enum used as the Type of the ImageFileExtension descriptor above.
        /// </summary>
        public enum ImageFileExtensionEnum
        {
            /// <summary>
            /// The explicit values fix each name's integer regardless of declaration order.
            /// Changing them changes which member a given integer converts to, for example 2 to
            /// Bmp.
            /// </summary>
            Jpg = 0,
            Png = 1,
            Bmp = 2
        }
    }
}
