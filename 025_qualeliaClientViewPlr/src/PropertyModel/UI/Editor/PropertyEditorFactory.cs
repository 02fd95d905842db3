/*
 * Chooses the editor class for a descriptor by testing its runtime type in a fixed order and
 * returning the first match. A descriptor type with no matching branch raises an exception. Some
 * editors take the descriptor for limits or choices, some need the view host, and some are built
 * with neither.
 */
using System;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    internal class PropertyEditorFactory
    {
        public PropertyEditor CreateEditor(IViewHost3 viewHost, PropertyDescriptor descriptor)
        {
            // Conflicts are tested first, so a ConflictingPropertyDescriptor gets the conflict
            // editor, built from the host alone, before any other test runs.
            if (descriptor is ConflictingPropertyDescriptor)
            {
                return new ConflictingPropertyEditor(viewHost);
            }
            // Order matters only if one descriptor type derives from another, since the first
            // matching test wins.
            if (descriptor is StringPropertyDescriptor stringPropertyDescriptor)
            {
                return new StringPropertyEditor(stringPropertyDescriptor);
            }
            // Integer descriptors supply the minimum and maximum that bound the up-down control.
            if (descriptor is IntPropertyDescriptor intPropertyDescriptor)
            {
                return new IntegerPropertyEditor(intPropertyDescriptor);
            }
            // The float, bool, time-axis and fill-colour editors are built with no arguments.
            if (descriptor is FloatPropertyDescriptor)
            {
                return new FloatPropertyEditor();
            }
            if (descriptor is ColorPropertyDescriptor colorPropertyDescriptor)
            {
                return new ColorPropertyEditor(colorPropertyDescriptor);
            }
            if (descriptor is EnumPropertyDescriptor enumPropertyDescriptor)
            {
                return new EnumPropertyEditor(enumPropertyDescriptor);
            }
            if (descriptor is GenericPropertyDescriptor genericPropertyDescriptor)
            {
                return new GenericPropertyEditor(genericPropertyDescriptor);
            }
            if (descriptor is BoolPropertyDescriptor)
            {
                return new BoolPropertyEditor();
            }
            if (descriptor is PathPropertyDescriptor pathPropertyDescriptor)
            {
                return new PathEditor(pathPropertyDescriptor);
            }
            if (descriptor is HDTimeAxisPropertyDescriptor)
            {
                return new HDTimeAxisPropertyEditor();
            }
            // The signal-or-condition, user-string, dynamic-value and picture-transform editors
            // receive only the view host. The channel editor receives the host together with its
            // descriptor.
            if (descriptor is SignalOrUserConditionPropertyDescriptor)
            {
                return new SignalOrUserConditionPropertyEditor(viewHost);
            }
            if (descriptor is ChannelPropertyDescriptor channelDescriptor)
            {
                return new ChannelPropertyEditor(viewHost, channelDescriptor);
            }
            if (descriptor is UserStringPropertyDescriptor)
            {
                return new UserStringPropertyEditor(viewHost);
            }
            if (descriptor is FillColorPropertyDescriptor)
            {
                return new FillColorPropertyEditor();
            }
            if (descriptor is DynValuePropertyDescriptor)
            {
                return new DynValuePropertyEditor(viewHost);
            }
            if (descriptor is PercentagePropertyDescriptor percentaged)
            {
                return new PercentagePropertyEditor(percentaged);
            }
            if (descriptor is PictureTransformPropertyDescriptor)
            {
                return new PictureTransformPropertyEditor(viewHost);
            }
            if (descriptor is NumberFormatPropertyDescriptor nDescriptor)
            {
                return new NumberFormatPropertyEditor(nDescriptor);
            }
            // Any other descriptor type ends here with a general Exception. So does a null
            // descriptor, since every is test above is false for null.
            throw new Exception("Unsupported property type");
        }
    }
}
