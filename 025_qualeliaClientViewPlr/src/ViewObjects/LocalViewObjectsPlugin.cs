/*
 * Publishes a fixed catalogue of view kinds, creates a view from a type string, collects channel
 * identifiers from a view's XML, and builds a preferences tree for those views. The constructor
 * fills the catalogue once, and GetViews hands back that same array on every call. Both CreateView
 * overloads end in one switch over the type string, and the single-argument overload supplies
 * PlrViewPlugin.DefaultHost. GetChannels appends to a caller-owned list from several XML shapes,
 * and GetPreferences gathers each view's preference node, plus print nodes for some views, under
 * one GenericViewProperties root.
 */
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.Group;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Client.View.Plr.ViewObjects.SimplePicture;
using qualelia.Client.View.Plr.ViewObjects.NStatePicture;
using qualelia.Client.View.Plr.ViewObjects.Label;
using qualelia.Client.View.Plr.ViewObjects.TextInput;
using qualelia.Client.View.Plr.ViewObjects.InputComboBox;
using qualelia.Client.View.Plr.ViewObjects.HDTimeAxis;
using qualelia.Client.View.Plr.ViewObjects.TabbedLayout;
using qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox;
using qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip;
using qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch;
using qualelia.Client.View.Plr.ViewObjects.FileScanner;
using qualelia.Client.View.Plr.ViewObjects.FileSelector;
using qualelia.Client.View.Plr.ViewObjects.Slider;
using qualelia.Client.View.Plr.ViewObjects.Flatness;
using qualelia.Client.View.Plr.ViewObjects.NStateLabel;
using qualelia.Client.View.Plr.ViewObjects.SignalTreeControl;

namespace qualelia.Client.View.Plr.ViewObjects
{
    class LocalViewObjectsPlugin: IViewPlugin2
    {
        /// <summary>
        /// Builds the catalogue eagerly, so every Resources lookup for names and icons runs when
        /// the plugin is constructed, not when GetViews is first called.
        /// </summary>
        public LocalViewObjectsPlugin()
        {
            // Where the first argument is a literal, it equals a case label in CreateView. Some
            // entries pass the same icon resource twice, and the array order is the order GetViews
            // reports.
            views = new[]
                {
                    new ViewInfo("NStateLabel",
                                 Resources.NStateLabel,
                                 Resources.nstate_small,
                                 Resources.nstate_large),

                    new ViewInfo(LabelViewObject.PluginViewType,
                        Resources.Label_DisplayName,
                        Resources.label_small,
                        Resources.label_large),

                    new ViewInfo("FlatnessRotorView",
                        Resources.FlatnessRotorView,
                        Resources.flatness_small,
                        Resources.flatness_large),

                    new ViewInfo(CommandButton.CommandButtonViewObject.PluginViewType,
                        Resources.CommandButtonDescription,
                        Resources.close_small,
                        Resources.close_small),
                     
                    new ViewInfo("SimplePicture",
                        Resources.SimplePicture,
                        Resources.npic_small,
                        Resources.npic_large),

                    new ViewInfo("NStatePicture",
                        Resources.NStatePicture,
                        Resources.npic_small,
                        Resources.npic_large),
                    
                    new ViewInfo("TextInput",
                        Resources.TextInputObject,
                        Resources.textinput_small,
                        Resources.textinput_small),

                    new ViewInfo("InputComboBox",
                        Resources.InputComboBoxDisplayName,
                        Resources.combobox_small,
                        Resources.combobox_small),

                    new ViewInfo("TabbedLayouts",
                        Resources.TabbedLayoutsDisplayName,
                        Resources.tabbedlayouts_small,
                        Resources.tabbedlayouts_small),

                    new ViewInfo("HDTimeAxis",
                        Resources.HDTimeAxisDisplayName,
                        Resources.hdtimeaxis_small,
                        Resources.hdtimeaxis_small),

                    new ViewInfo("CheckBox",
                        Resources.CheckboxDescription,
                        Resources.checkbox_small,
                        Resources.checkbox_small),

                    new ViewInfo("RadioButtonStrip",
                        Resources.RadioButtonStripDescription,
                        Resources.radiobutton_small,
                        Resources.radiobutton_small),

                    new ViewInfo("Shape",
                        Resources.ShapeDescription,
                        Resources.shape_small,
                        Resources.shape_small),

                    new ViewInfo("Switch",
                        Resources.SwitchDescription,
                        Resources.switch_small,
                        Resources.switch_small),

                    new ViewInfo("FileScanner",
                        Resources.FileScannerDescription,
                        Resources.fileScanner,
                        Resources.fileScanner),

                    new ViewInfo("FileSelector",
                        Resources.FileSelectorDescription,
                        Resources.fileSelector,
                        Resources.fileSelector),

                    new ViewInfo("Slider",
                        Resources.SliderDescription,
                        Resources.slider_small,
                        Resources.slider_small),

                    new ViewInfo("Group",
                        Resources.GroupDescription,
                        Resources.group_small,
                        Resources.group_small),

                    new ViewInfo("Svg",
                        Resources.SvgDescription,
                        Resources.symbol,
                        Resources.symbol),

                    new ViewInfo("SignalTreeControl",
                        Resources.SignalTreeControl_Description,
                        Resources.signalTree,
                        Resources.signalTree),
                 };
            
        }
        #region IPlugin implementation
        /// <summary>
        /// The host is not stored. Views get their host through the CreateView argument, or from
        /// PlrViewPlugin.DefaultHost in the single-argument overload.
        /// </summary>
        public void SetHost(IViewHost host)
        {
        }
        /// <summary>
        /// Assigned only in the constructor. The readonly modifier fixes the reference, but it does
        /// not stop writes to the array's elements.
        /// </summary>
        readonly ViewInfo[] views;

        /// <summary>
        /// Returns the field itself rather than a copy, so every caller sees the same array
        /// instance.
        /// </summary>
        public ViewInfo[] GetViews()
        {
            return views;
        }

        # endregion

        #region IPlugin2 implementation

        public IView CreateView(string viewType)
        {
            // Delegates to the two-argument overload with the plugin-wide default host.
            return CreateView(viewType, PlrViewPlugin.DefaultHost);
        }

        public IView CreateView(string viewType, IViewHost host)
        {
            // A direct cast, unlike the 'as' in GetPreferences. A host that does not implement
            // IViewHost3 throws InvalidCastException here, and a null host passes through as null
            // to the view constructor.
            IViewHost3 host3 = (IViewHost3)host;
            // Matching is exact and case-sensitive. An unknown type string falls to the default
            // case and yields null, not an exception.
            switch (viewType)
            {
                case "Label":
                    return new LabelViewObject(host3);
                case "CloseButton":
                    return new CommandButton.CommandButtonViewObject(host3);
                case "NStateLabel":
                    return new NStateLabel.NStateLabel(host3);
                case "NStatePicture":
                    return new NStatePicture.NStatePicture(host3);
                case "FlatnessRotorView":
                    return new Flatness.FlatnessView(host3);
                case "TextInput":
                    return new TextInput.TextInputViewObject(host3);
                case "SimplePicture":
                    return new SimplePicture.SimplePicture(host3);
                case "InputComboBox":
                    return new ViewObjects.InputComboBox.InputComboBoxView(host3);
                case "TabbedLayouts":
                    return new ViewObjects.TabbedLayout.TabbedLayouts(host3);
                case "HDTimeAxis":
                    return new ViewObjects.HDTimeAxis.HDTimeAxis(host3);
                case "CheckBox":
                    // CheckBox, RadioButtonStrip, Switch and Slider are built as inner controls
                    // wrapped in Shared.BaseView with their type name. The other cases construct
                    // their view class directly.
                    return new Shared.BaseView("CheckBox", host3, new ToggleButton.CheckBox.CheckBox(host3));
                case "RadioButtonStrip":
                    return new Shared.BaseView("RadioButtonStrip", host3,
                        new RadioButtonStrip.RadioButtonStrip(host3));
                case "Shape":
                    return new ViewObjects.Shape.ShapeView(host3);
                case "Switch":
                    return new Shared.BaseView("Switch", host3,
                                new ToggleButton.Switch.Switch(host3));
                case "FileScanner":
                    return new FileScanner.FileScannerView(host3);
                // "FilePicker" falls through to the same branch as "FileSelector", although only
                // "FileSelector" is listed in the catalogue.
                case "FilePicker":
                case "FileSelector":
                    return new FileSelector.FileSelector(host3);
                case "Slider":
                    return new Shared.BaseView("Slider", host3, new Slider.SliderView(host3));
                case "Group":
                    return new Group.Group(host3);
                case "Svg":
                    return new Svg.SvgView(host3);
                case "SignalTreeControl":
                    return new SignalTreeControl.SignalTreeControl(host3);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Appends to the list without clearing it, and does not skip duplicates. An identifier
        /// found by two of the steps below, or listed twice in the XML, is added more than once.
        /// </summary>
        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            //get the child nodes (channels) belonging to this view
            XmlNodeList childNodes = parentNode.SelectNodes("descendant::ChannelID | descendant::channelID | descendant::ChannelId | descendant::channelId");

            foreach (XmlNode node in childNodes)
            {
                // A channel is skipped only when its Invalid attribute has exactly the value "1".
                // For example, <ChannelID Invalid="0">A</ChannelID> and <ChannelID>B</ChannelID>
                // add "A" and "B", but Invalid="1" or Invalid="true" behave differently: the first
                // is dropped and the second is kept.
                XmlAttribute invalid = node.Attributes["Invalid"];
                if (invalid == null || invalid.Value != "1")
                    channels.Add(node.InnerText);
            }
            // Channel elements contribute their Id attribute value, not their inner text. A
            // Channel element without an Id adds nothing.
            foreach (XmlNode node in parentNode.SelectNodes("descendant::Channel"))
            {
                XmlAttribute id = node.Attributes["Id"];
                if (id != null)
                    channels.Add(id.Value);
            }

            // Attributes is null for non-element nodes such as an XmlDocument, so the Group check
            // is skipped for them.
            if (parentNode.Attributes != null)
            {
                XmlAttribute type = parentNode.Attributes["Type"];
                // The comparison is case-sensitive. For a view whose own Type attribute is
                // "Group", Group.GetChannels runs after the generic scan and may add more entries
                // to the same list.
                if (type != null && type.Value == "Group")
                {
                    Group.Group.GetChannels(parentNode, channels);
                }
            }
        }


        #endregion



        #region IViewPlugin2 Members

        public IViewPreferences GetPreferences()
        {
            // Passes a null host, so inside the overload host3 is also null and every factory
            // receives null.
            return GetPreferences(null);
        }

        #endregion
        #region IViewPlugin3 Members

        /// <summary>
        /// Child order follows the Add calls below. Some views get only a preference node, and
        /// others are followed by a separate print-settings node.
        /// </summary>
        public IViewPreferences GetPreferences(IViewHost host)
        {
            GenericViewProperties baseNode = new GenericViewProperties();
            // Uses 'as', so a null host, or one that lacks IViewHost3, gives null here instead of
            // throwing as CreateView does.
            IViewHost3 host3 = host as IViewHost3;

            baseNode.Nodes.Add(NStateLabel.NStateLabel.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandButtonViewObject.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.InputComboBox.InputComboBoxView.CreatePreferencesNode(host3));
            // SimplePicture and NStatePicture receive the original host rather than host3. Each is
            // followed by a print node built from its display name, small icon and default print
            // settings.
            baseNode.Nodes.Add(SimplePicture.SimplePicture.CreatePreferencesNode(host));
            baseNode.Nodes.Add(new PrintPropertiesNode(Resources.SimplePicture, Resources.npic_small,
                qualelia.Client.View.Plr.ViewObjects.SimplePicture.SimplePicture.GetDefaultPrintSettings()));
            baseNode.Nodes.Add(NStatePicture.NStatePicture.CreatePreferencesNode(host)); 
            baseNode.Nodes.Add(new PrintPropertiesNode(Resources.NStatePicture, Resources.npic_small, NStatePicture.NStatePicture.GetDefaultPrintSettings()));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.FileSelector.FileSelector.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox.CheckBox.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch.Switch.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.FileScanner.FileScanner.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip.RadioButtonStrip.CreatePreferencesNode(host3));
            
            // Label, Flatness and TextInput are also each paired with a print node, built from a
            // new settings instance rather than a static default.
            baseNode.Nodes.Add(LabelViewObject.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(new PrintPropertiesNode(Resources.Label_DisplayName, Resources.label_small, new qualelia.Client.View.Plr.ViewObjects.Label.LabelViewObjectSettings.PrintSettings()));
            // The Flatness preference node is created without any host.
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.Flatness.FlatnessView.CreatePreferencesNode());
            baseNode.Nodes.Add(new PrintPropertiesNode(Resources.FlatnessRotorView, Resources.flatness_small, new qualelia.Client.View.Plr.ViewObjects.Flatness.SettingsPrint()));
            baseNode.Nodes.Add(TextInput.TextInputViewObject.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(new PrintPropertiesNode(Resources.TextInputObject, Resources.textinput_small, new TextInput.TextInputPrintSettings()));
           
            // Slider and SignalTreeControl get a preference node but no print node.
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.Slider.SliderView.CreatePreferencesNode(host3));
            baseNode.Nodes.Add(qualelia.Client.View.Plr.ViewObjects.SignalTreeControl.SignalTreeControl.CreatePreferencesNode(host3));
          
            // Returns a new tree on every call, so changes to one result do not reach the next.
            return baseNode;
        }



        #endregion
    }


    
}
