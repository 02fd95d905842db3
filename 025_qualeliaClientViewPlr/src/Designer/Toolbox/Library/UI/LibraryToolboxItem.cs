/*
 * Wraps a serialized library control as a designer toolbox item. Serialize and Deserialize carry
 * the SerializedControl alongside the base item data. CreateComponentsCore rebuilds a live view
 * from it when the item is created on a PLR design surface.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.Serialization;
using qualelia.Client.View.Plr.Designer.Serialization;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
	internal class LibraryToolboxItem : ToolboxItem
	{
		public SerializedControl Control { get; set; }

		protected override void Serialize(SerializationInfo info, StreamingContext context)
		{
			base.Serialize(info, context);
			info.AddValue(nameof(Control), Control);
		}

		protected override void Deserialize(SerializationInfo info, StreamingContext context)
		{
			base.Deserialize(info, context);
			Control = info.GetValue(nameof(Control), typeof(SerializedControl)) as SerializedControl;
		}

		protected override IComponent[] CreateComponentsCore(IDesignerHost host)
		{
			var plrView = host.GetService(typeof(PlrView)) as PlrView;
			// If the host offers no PlrView service, nothing is created and an empty array is
			// returned.
			if (plrView == null)
			{
				return new IComponent[] { };
			}

			var components = new List<IComponent>();

			var view = CreateView(Control, host, plrView);
			if (view != null)
			{
				components.Add(view.MainControl);
			}

			return components.ToArray();
		}

		/// <summary>
		/// Deserializes the control and gives the view a name unique within plrView, based on
		/// DisplayName. It then registers the view with the designer and applies the stored dynamic
		/// configuration. Returns null if deserialization yields no view, so no component is added.
		/// </summary>
		private IView CreateView(SerializedControl control, IDesignerHost host, PlrView plrView)
		{
			var controlDeserializer = new ControlDeserializer(plrView.ViewHost3);
			var view = controlDeserializer.Deserialize(control);
			if (view == null)
			{
				return null;
			}

			var nameCreator = (NameCreationService)host.GetService(typeof(INameCreationService));
			view.ViewName = nameCreator.CreateUniqueName(plrView, DisplayName);

			PlrDesigner.AddViewToDesigner(host, view);

			plrView.SetDynamicSettings(view, control.DynamicConfiguration);
			
			return view;
		}
	}
}
