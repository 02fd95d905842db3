// The client registers the view API's shortcuts (qualelia.Client.View), never WinForms' menu Shortcut enum.
global using Shortcut = qualelia.Client.View.Shortcut;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.Client.View;

namespace qualelia.Client
{
	/// <summary>
	/// What the client reads and sets through its shortcut manager (ClientInstanceControl.ShortCutManager):
	/// the display style, the ActiveX settings, the layouts and the active view are the owning client's.
	/// The client registers itself as owner when it creates its manager.
	/// </summary>
	internal static class ClientShortcuts
	{
		private static readonly ConditionalWeakTable<IShortcutManager, ClientInstanceControl> owners =
			new ConditionalWeakTable<IShortcutManager, ClientInstanceControl>();

		internal static void SetOwner(IShortcutManager manager, ClientInstanceControl owner)
		{
			if (manager == null)
				return;
			owners.Remove(manager);
			owners.Add(manager, owner);
		}

		private static ClientInstanceControl Owner(IShortcutManager manager)
		{
			ClientInstanceControl owner;
			if (manager == null || !owners.TryGetValue(manager, out owner))
				throw new InvalidOperationException("The shortcut manager belongs to no client.");
			return owner;
		}

		extension(IShortcutManager manager)
		{
			/// <summary>The display style asked for (ibaas.ibaa: none, ibaas.ibab: normal).</summary>
			internal ibaas DisplayStyle
			{
				get { return Owner(manager).DisplayStyleSetting; }
				set { Owner(manager).DisplayStyleSetting = value; }
			}

			internal ActiveXConfiguration ActiveXConfig
			{
				get { return Owner(manager).Configuration.ActiveXConfig; }
			}

			/// <summary>The layouts the server holds for the client (none while no server is attached).</summary>
			internal List<LayoutInfo> Layouts
			{
				get { return Owner(manager).LayoutModel?.Layouts ?? new List<LayoutInfo>(); }
			}

			internal LayoutInfo ActiveLayout
			{
				get { return Owner(manager).ActiveLayoutInfo; }
			}

			/// <summary>The view of the active layout, null when none is active.</summary>
			internal LayoutView ActiveView
			{
				get { return Owner(manager).ActiveLayoutView; }
			}

			/// <summary>The docked components take the language and state of the client again.</summary>
			internal void UpdateComponents()
			{
				Owner(manager).UpdateDockedComponents();
			}

			/// <summary>The services the client hands to views (the language manager, ...).</summary>
			internal object GetService(Type serviceType)
			{
				return Owner(manager).ServiceHost?.GetService(serviceType);
			}
		}
	}

	public partial class ClientInstanceControl
	{
		internal LayoutInfo ActiveLayoutInfo { get { return m_layoutInfo?.Layout; } }

		internal LayoutView ActiveLayoutView { get { return ht.GetActiveView()?.View as LayoutView; } }

		internal void UpdateDockedComponents()
		{
			if (componentManager == null)
				return;
			componentManager.UpdateCaptions();
			componentManager.UpdateStatus();
		}
	}
}
