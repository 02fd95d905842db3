/*
 * Provides extension methods on IProtectionManager for three jobs: wrapping a control in a
 * protection container, exporting one profile to a file and importing a profile from a file.
 */
using cytaRio.Shared;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Protection;
using System;
using System.Drawing;
using System.Windows.Forms;

internal static class iomamm
{
	internal static void ioma(this IProtectionManager protectionManager, ref iomamr aProtectionContainer, Control control)
	{
		// The control must already have a parent, and it keeps its place because the container
		// copies its bounds and dock before the control switches to Fill.
		Control parent = control.Parent;
		Rectangle bounds = control.Bounds;
		parent.Controls.Remove(control);
		// Through ref, the caller's variable is replaced by the new container.
		aProtectionContainer = new iomamr(protectionManager, null)
		{
			Dock = control.Dock,
			Bounds = bounds
		};
		control.Dock = DockStyle.Fill;
		aProtectionContainer.Controls.Add(control);
		parent.Controls.Add(aProtectionContainer);
		aProtectionContainer.Visible = true;
	}

	internal static void ioma(this IProtectionManager protectionManager, ProfileBase aContainer, IWin32Window owner, string aInspectraProductName)
	{
		if (aContainer == null)
		{
			return;
		}
		string extension = ProfileBase.GetExtension(aContainer.ProfileType);
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.DefaultExt = extension;
		// The resource filter's sample pattern is swapped for the real extension and the product
		// name, so for extension "abc" it lists "*.abc".
		saveFileDialog.Filter = iomf.ioma("IOInspectraFileFilter_InspectraProfile").Replace("*.inSpectraProfile", "*." + extension).Replace("InSpectra", aInspectraProductName);
		saveFileDialog.AddExtension = true;
		saveFileDialog.Title = iomf.ioma("ExportToInspectraProfile").Replace("*.inSpectraProfile", "*." + extension);
		saveFileDialog.OverwritePrompt = true;
		saveFileDialog.ValidateNames = true;
		if (saveFileDialog.ShowDialog(owner) == DialogResult.OK)
		{
			try
			{
				CProtectionScheme protectionScheme = protectionManager.GetProtectionScheme((IProtectableElement)aContainer);
				var aElements = new System.Collections.Generic.List<IProtectableElement> { (IProtectableElement)aContainer };
				ConfirmExportWithoutProtection confirmExport = new ConfirmExportWithoutProtection(iomjp.ape);
				// Only a protected profile needs password confirmation, and cancelling it returns
				// without writing the file.
				if (protectionScheme != null && confirmExport.GetPasswordConfirmation(protectionScheme, aElements) != DialogResult.OK)
				{
					return;
				}
				new CExportInspectraProfilesToIO(aElements, new CProtectedElementsOnlyProtectionManager()).Export(saveFileDialog.FileName);
			}
			catch (Exception ex)
			{
				// Any failure in the export is shown to the user and not rethrown.
				MessageBox.Show(ex.Message);
			}
		}
	}

	internal static void ioma(this IProtectionManager protectionManager, ProfileManagerBase autoProfManager, IWin32Window owner, ProfileBaseType profileBaseType, string aDialogTitle, Action<ProfileBase> aActionNewProfile, string aInspectraProductName)
	{
		string extension = ProfileBase.GetExtension(profileBaseType);
		using (OpenFileDialog openFileDialog = new OpenFileDialog())
		{
			openFileDialog.DefaultExt = "*." + extension;
			openFileDialog.Filter = iomf.ioma("IoImportInspectraFilter_InspectraOtherProfile").Replace("*.inSpectraProfile", "*." + extension).Replace("InSpectra", aInspectraProductName);
			openFileDialog.AddExtension = true;
			openFileDialog.Title = aDialogTitle;
			if (openFileDialog.ShowDialog(owner) == DialogResult.OK)
			{
				InspectraProfileImportForm importDialog = null;
				bool accepted = false;
				try
				{
					string fileName = openFileDialog.FileName;
					// Returning here still runs the finally block, which does nothing because
					// accepted is false.
					if (string.IsNullOrEmpty(fileName))
					{
						return;
					}
					importDialog = new InspectraProfileImportForm();
					importDialog.ProfileType = profileBaseType;
					if (importDialog.InitFromDat(autoProfManager, protectionManager, fileName, false, true))
					{
						importDialog.StartPosition = FormStartPosition.CenterParent;
						importDialog.ShowDialog(owner);
						if (importDialog.DialogResult == DialogResult.OK)
						{
							accepted = true;
						}
					}
					else
					{
						// InitFromDat returning false means the file could not be loaded, so a
						// fixed error message is shown and no dialog opens.
						MessageBox.Show(owner, qualelia.Client.IOManagerResources.iomacs, qualelia.Client.IOManagerResources.iomact);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				finally
				{
					// The callback runs only after the user confirmed with OK, and since it runs
					// inside finally, an exception it throws is not caught above.
					if (accepted)
					{
						aActionNewProfile(importDialog.LoadedProfile);
					}
					if (importDialog != null)
					{
						// Disposal comes after the callback so LoadedProfile is read while the
						// dialog still exists.
						importDialog.Dispose();
					}
				}
			}
		}
	}
}
