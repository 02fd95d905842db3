using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.Client.Data
{
	/// <summary>
	/// Channel id parser service the client registers under this name (ClientViewHost); the view API has
	/// IChannelIdParser and IChannelIdParser3, this is the step between them.
	/// </summary>
	public interface IChannelIdParser2 : IChannelIdParser
	{
		int GetProviderId(string id);
	}
}

namespace qualelia.Client.View
{

	/// <summary>Joystick service: moves the joystick between the views that support it (JoystickViewManager).</summary>
	public interface IJoystickManager
	{
		void AutoSelectJoystickView();
		void ActivateNextJoystickView(IView currentView);
		void ActivatePrevJoystickView(IView currentView);
		void ActivateJoystickView(IView view);
	}
}

/// <summary>IViewCommander of the client: sends view commands down the view tree of the root container.</summary>
internal class ClientViewCommander : IViewCommander
{
	private readonly IViewContainer root;

	public ClientViewCommander(IViewContainer root)
	{
		this.root = root;
	}

	public IViewTree CreateViewTree()
	{
		return CreateViewTree(root);
	}

	public IViewTree CreateViewTree(IViewContainer container)
	{
		return new ViewTreeControl(container ?? root);
	}

	public void SendCommand(IViewCommand command, IViewContainer container = null)
	{
		foreach (ContainedView cv in AllViews(container ?? root))
			Execute(cv.View, command);
	}

	public void SendCommand(IViewCommand command, List<string> viewGuids, string selectedGuid, IViewContainer container = null)
	{
		IViewContainer start = container ?? root;
		foreach (string path in viewGuids ?? new List<string>())
		{
			ContainedView cv = Find(start, path);
			if (cv != null)
				Execute(cv.View, command);
		}
		if (!string.IsNullOrEmpty(selectedGuid))
		{
			string parentPath = selectedGuid.Contains('+') ? selectedGuid.Substring(0, selectedGuid.LastIndexOf('+')) : null;
			IViewContainer owner = parentPath == null ? start : Find(start, parentPath)?.View as IViewContainer;
			ContainedView target = Find(start, selectedGuid);
			if (owner != null && target != null)
				owner.SetActiveView(target);
		}
	}

	/// <summary>Names of the views of the paths; a path that no longer exists gives an empty name.</summary>
	public List<string> GetNames(List<string> viewGuids)
	{
		var names = new List<string>();
		foreach (string path in viewGuids ?? new List<string>())
		{
			ContainedView cv = Find(root, path);
			names.Add(cv != null ? cv.View.ViewName : string.Empty);
		}
		return names;
	}

	public IViewContainer GetParentContainer(IView view)
	{
		return ParentOf(root, view);
	}

	private static IViewContainer ParentOf(IViewContainer container, IView view)
	{
		if (container == null || view == null) return null;
		foreach (ContainedView cv in container.GetContainedViews())
		{
			if (cv.View == view) return container;
			IViewContainer found = ParentOf(cv.View as IViewContainer, view);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>Follows a '+'-separated GUID path from the container.</summary>
	private static ContainedView Find(IViewContainer container, string path)
	{
		ContainedView cv = null;
		foreach (string part in (path ?? string.Empty).Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
		{
			Guid g;
			if (container == null || !Guid.TryParse(part, out g)) return null;
			cv = container.GetContainedView(g);
			if (cv == null) return null;
			container = cv.View as IViewContainer;
		}
		return cv;
	}

	private static IEnumerable<ContainedView> AllViews(IViewContainer container)
	{
		if (container == null) yield break;
		foreach (ContainedView cv in container.GetContainedViews())
		{
			yield return cv;
			foreach (ContainedView inner in AllViews(cv.View as IViewContainer))
				yield return inner;
		}
	}

	private static void Execute(IView view, IViewCommand command)
	{
		ICommandableView cmd = view as ICommandableView;
		if (cmd != null && (cmd.SupportedCommandTypes & command.Type) != 0)
			cmd.ExecuteCommand(command);
	}
}

/// <summary>IEncryptionService of the client: texts views store (passwords) go through Crypt.</summary>
internal class ClientEncryptionService : IEncryptionService
{
	public string Encrypt(string text)
	{
		return string.IsNullOrEmpty(text) ? text : qualelia.Utility.Crypt.Encrypt(text);
	}

	public string Decrypt(string text)
	{
		return string.IsNullOrEmpty(text) ? text : qualelia.Utility.Crypt.Decrypt(text);
	}
}

/// <summary>
/// ILayoutFileBackupStorage of the client (ClientViewHost): the view side of the layout backups,
/// qualelia.Client.View.LayoutFileBackupStorage over the backups the loaded layouts carried
/// (the client's PdaApp.BackupStorage, handed to Cache once the client has it).
/// </summary>
internal class ClientLayoutBackupStorage : qualelia.Client.View.LayoutFileBackupStorage
{
	public ClientLayoutBackupStorage(object owner)
		: this(new qualelia.Client.View.LayoutBackupCache())
	{
	}

	private ClientLayoutBackupStorage(qualelia.Client.View.LayoutBackupCache cache)
		: base(cache)
	{
		Cache = cache;
	}

	internal qualelia.Client.View.LayoutBackupCache Cache { get; }
}
