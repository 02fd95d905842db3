/*
 * Wraps a dynamic value editor in a user control. The constructor builds the editor and puts it
 * where the designer's placeholder text box sits. The Value setter pushes the property's
 * DynValueSettings and the descriptor's channel filter into the editor. The getter returns a new
 * property holding a Clone of the editor's current settings. Editor value changes are re-raised as
 * Changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
	public partial class DynValueControl : UserControl
	{
		private Property property;
		private readonly DynValueEditor dynValueEditor;

		public DynValueSettings DynValueSettings
		{
			get => dynValueEditor.DynamicValue;
			set => dynValueEditor.DynamicValue = value;
		}

		public Property Value
		{
			// The stored property must be set first; the returned property gets the result of
			// Clone, not the editor's own settings object.
			get => property.NewPropertyWithValue(dynValueEditor.DynamicValue.Clone());
			set
			{
				property = value;
                DynValueSettings dynValue = (DynValueSettings)value.Value;
				DynValuePropertyDescriptor d = (DynValuePropertyDescriptor)value.Descriptor;
                dynValueEditor.DynamicValue = dynValue;

                // The filter comes from the descriptor on every set, so each property can restrict
                // which channels the tree offers.
                dynValueEditor.Tree.Filter = d.Filter;
                dynValueEditor.MultiSource = true;

			}
		}

		public event EventHandler Changed;

		public DynValueControl(IViewHost3 viewHost3)
		{
			InitializeComponent();
			dynValueEditor = new DynValueEditor(viewHost3);
            dynValueEditor.ValueChanged += (object sender, CustomCombo.EventArgsValueChanged changed) =>
			{
				Changed?.Invoke(this, new EventArgs());
			};
			// Runs after InitializeComponent so the placeholder already exists to be replaced.
			ReplaceUtil.ReplaceControl(placeholder, dynValueEditor);
		}
		
	}
}
