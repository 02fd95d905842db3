/*
 * Maps a text-input view object's settings to and from properties. These cover the text field's
 * default text, font, alignment, colours and maximum length, and the button's text, font,
 * alignments, visibility and event, plus the target channel and number format. Both methods cast
 * the view to TextInputViewObject, so this class only fits views of that type; the provider maps
 * "TextInput" to it. Save reads only the list it is given and does no merging, so it relies on the
 * caller passing a complete list. ViewSpecificPropertyPersister does this by unioning with Load
 * first.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Core;
    using static Core.Properties;
    using Persisters;
    using QPanelSettings;
    using ViewObjects.TextInput;

    internal class TextInput : IPropertyPersister
    {
        private readonly IView view;

        public TextInput(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // If the view is not a TextInputViewObject, this cast throws InvalidCastException.
            var settings = ((TextInputViewObject)view).Settings;
            // Each entry here has a matching assignment in Save. Adding a setting means adding
            // both sides.
            return new List<Property>
            {
                DefaultText.Instantiate(settings.FixedText),
                Font.Instantiate(settings.TextFont),
                HorizontalTextAlignment.Instantiate(settings.TextAlign),
                ForeColor.Instantiate(settings.TextColor),
                BackColor.Instantiate(settings.TextBackColor),
                MaximumLength.Instantiate(settings.MaxLength),
                Text.Instantiate(settings.ButtonText),
                ButtonFont.Instantiate(settings.ButtonFont),
                ButtonTextAlign.Instantiate(settings.ButtonTextAlign),
                ImageAlign.Instantiate(settings.ButtonImageAlign),
                Properties.TextImageRelation.Instantiate(settings.ButtonTextImageRelation),
                ButtonVisible.Instantiate(settings.ButtonVisible),
                ButtonEvent.Instantiate(settings.ButtonEvent),
                TargetChannel.Instantiate(new qualelia.View.Utility.SettingSupport.ChannelId(settings.DestChannelID)),
                NumberFormat.Instantiate(settings.NumberFormatter),
            };
        }

        public void Save(IList<Property> values)
        {
            var settings = ((TextInputViewObject)view).Settings;
            var propertyCollection = new PropertyCollection(values);

            // The two text values go through GetUserString, while the other values use typed
            // getters or casts.
            settings.FixedText = propertyCollection.GetUserString(DefaultText);
            settings.TextFont = (System.Drawing.Font)propertyCollection.GetGeneric(Font);
            settings.TextAlign = (HorizontalAlignment)propertyCollection.GetGeneric(HorizontalTextAlignment);
            settings.TextColor = propertyCollection.GetColor(ForeColor);
            settings.TextBackColor = propertyCollection.GetColor(BackColor);
            settings.MaxLength = propertyCollection.GetInt(MaximumLength);
            settings.ButtonText = propertyCollection.GetUserString(Text);
            settings.ButtonFont = (System.Drawing.Font)propertyCollection.GetGeneric(ButtonFont);
            settings.ButtonTextAlign = (System.Drawing.ContentAlignment)propertyCollection.GetGeneric(ButtonTextAlign);
            settings.ButtonImageAlign = (System.Drawing.ContentAlignment)propertyCollection.GetGeneric(ImageAlign);
            // The descriptor is written as Properties.TextImageRelation because the bare name is
            // the System.Windows.Forms enum used in the cast.
            settings.ButtonTextImageRelation = (TextImageRelation)propertyCollection.GetGeneric(Properties.TextImageRelation);
            settings.ButtonVisible = propertyCollection.GetBool(ButtonVisible);
            // GetEnum returns a general value that must be cast to CommandButtonEvent.
            settings.ButtonEvent = (ViewObjects.CommandButton.CommandButtonEvent)propertyCollection.GetEnum(ButtonEvent);
            // Load wraps DestChannelID in a ChannelId, and .Value unwraps it here.
            settings.DestChannelID = propertyCollection.GetChannelId(TargetChannel).Value;
            settings.NumberFormatter = (qualelia.View.Utility.NumberFormatter)propertyCollection.Get(NumberFormat);
        }
    }
}
