/*
 * Converts Inspectra calculation properties and plain strings to and from an encrypted,
 * Base64-encoded text form, and exports or imports spectrum profiles through files. Saving copies
 * a base properties object into its Inspectra subtype when needed, serializes it to XML, wraps it
 * in a root element, encrypts with the Inspectra cipher kind and Base64-encodes the bytes; loading
 * reverses these steps. File import parses with a combined protection manager, lets the user pick
 * elements in a password dialog, and asks for confirmation before returning a profile that carries
 * a protection scheme.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using cytaRio.Shared;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.CombiProtection;
using cytaRio.Shared.Gui.Protection;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Client.View;

public class InspectraProtectedSaveAndLoad : IProtectedSaveAndLoad
{
	public string GetProtectedSpectrumCalculationProperties(object obj)
	{
		// Any other type yields an empty string; a base object that is not already the Inspectra
		// subtype is copied into a new one so the Inspectra serializer can write it.
		SpectrumCalculationProperties prop = obj as SpectrumCalculationProperties;
		if (prop == null)
		{
			return string.Empty;
		}
		InspectraSpectrumCalculationProperties propcopy = prop as InspectraSpectrumCalculationProperties;
		if (propcopy == null)
		{
			propcopy = new InspectraSpectrumCalculationProperties();
			prop.CopyEverythingTo(propcopy);
		}
		XmlDocument doc = new XmlDocument();
		XmlElement elem = propcopy.SaveToXml(doc);
		return ProtectXml(elem);
	}

	public string GetProtectedCycleCalculationProperties(object obj)
	{
		CycleCalculationProperties prop = obj as CycleCalculationProperties;
		if (prop == null)
		{
			return string.Empty;
		}
		InspectraCycleCalculationProperties propcopy = prop as InspectraCycleCalculationProperties;
		if (propcopy == null)
		{
			propcopy = new InspectraCycleCalculationProperties();
			prop.CopyEverythingTo(propcopy);
		}
		XmlDocument doc = new XmlDocument();
		XmlElement elem = propcopy.SaveToXml(doc, false);
		return ProtectXml(elem);
	}

	/// <summary>
	/// Decodes, decrypts and parses the text, then reads the document's first child node. The
	/// result is copied back into a plain SpectrumCalculationProperties, whereas the cycle loader
	/// returns the Inspectra subtype itself; a document without child nodes returns null.
	/// </summary>
	public object LoadProtectedSpectrumCalculationProperties(string sprot)
	{
		byte[] bytes = Convert.FromBase64String(sprot);
		string s = ProtectionCipher.Decrypt(CipherKind.Inspectra, bytes);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(s);
		SpectrumCalculationProperties prop = new SpectrumCalculationProperties(false);
		XmlNodeList list = doc.ChildNodes;
		if (list.Count > 0)
		{
			InspectraSpectrumCalculationProperties propcopy = new InspectraSpectrumCalculationProperties();
			propcopy.LoadFromXml(doc.ChildNodes[0]);
			propcopy.CopyEverythingTo(prop);
			return prop;
		}
		return null;
	}

	public object LoadProtectedCycleCalculationProperties(string sprot)
	{
		byte[] bytes = Convert.FromBase64String(sprot);
		string s = ProtectionCipher.Decrypt(CipherKind.Inspectra, bytes);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(s);
		XmlNodeList list = doc.ChildNodes;
		if (list.Count > 0)
		{
			InspectraCycleCalculationProperties prop = new InspectraCycleCalculationProperties();
			prop.LoadFromXml(doc.ChildNodes[0]);
			return prop;
		}
		return null;
	}

	/// <summary>
	/// Wraps the element in a new root element of the same document before encrypting its outer
	/// XML; the loaders read that root back as the document's first child.
	/// </summary>
	private string ProtectXml(XmlElement e)
	{
		XmlElement rootCopy = e.OwnerDocument.CreateElement("root");
		rootCopy.AppendChild(e);
		byte[] bytes = ProtectionCipher.Encrypt(CipherKind.Inspectra, rootCopy.OuterXml);
		string result = Convert.ToBase64String(bytes, 0, bytes.Length);
		return result;
	}

	public string GetProtectedString(string s)
	{
		byte[] bytes = ProtectionCipher.Encrypt(CipherKind.Inspectra, s);
		string result = Convert.ToBase64String(bytes, 0, bytes.Length);
		return result;
	}

	/// <summary>
	/// An empty input decodes to zero bytes and returns an empty string without calling the cipher.
	/// </summary>
	public string LoadProtectedString(string sprot)
	{
		byte[] bytes = Convert.FromBase64String(sprot);
		if (bytes.Length == 0)
		{
			return string.Empty;
		}
		string s = ProtectionCipher.Decrypt(CipherKind.Inspectra, bytes);
		return s;
	}

	/// <summary>
	/// Copies the object into a new Inspectra subtype under the given name, registers it with a
	/// fresh protection manager and hands both to the exporter that writes the file.
	/// </summary>
	public void ExportSpectrumCalculationPropertiesToIO(object obj, string filename, string name)
	{
		SpectrumCalculationProperties localsp = obj as SpectrumCalculationProperties;
		InspectraSpectrumCalculationProperties inspscp = new InspectraSpectrumCalculationProperties();
		localsp.CopyEverythingTo(inspscp);
		inspscp.Name = name;
		CombiProtectionManager combiManager = new CombiProtectionManager();
		combiManager.AddProtectableElement(inspscp);
		CExportInspectraProfilesToIO export = new CExportInspectraProfilesToIO(inspscp, combiManager);
		export.Export(filename);
	}

	public object ImportSpectrumCalculationPropertiesFromIO(string filename)
	{
		SpectrumCalculationProperties result = null;
		CombiProtectionManager combiManager = new CombiProtectionManager();
		if (CExportToXmlWithProtection.LoadFromXml(filename, combiManager, combiManager, false))
		{
			List<IProtectableElement> all = combiManager.ProtectableElements;
			Dictionary<IProtectableElement, CProtectionScheme> prot = combiManager.GetProtectedElements();
			FormPasswordImportFromXmlFile f = new FormPasswordImportFromXmlFile(false);
			f.StartPosition = FormStartPosition.CenterParent;
			f.setElements(all, prot);
			f.RestoreObjectLocation = true;
			// Cancelling the selection dialog returns null at once, without the error message
			// shown at the end.
			DialogResult res = f.ShowDialog();
			if (res != DialogResult.OK)
			{
				return null;
			}
			List<IProtectableElement> filteredNotProtectedElems = f.FilteredElements;
			if (filteredNotProtectedElems.Count > 0)
			{
				// Only the first element left after the dialog's filtering is imported; a profile
				// contributes its calculation properties, and the protection scheme is looked up
				// for the element itself.
				IProtectableElement item = filteredNotProtectedElems[0];
				InspectraSpectrumCalculationProperties prth = null;
				CProtectionScheme csch = null;
				if (item is InspectraSpectrumProfile)
				{
					InspectraSpectrumProfile isp = item as InspectraSpectrumProfile;
					prth = isp.CalculationProperties;
					csch = combiManager.GetProtectionScheme(isp);
				}
				else if (item is SpectrumCalculationProperties)
				{
					prth = item as InspectraSpectrumCalculationProperties;
					csch = combiManager.GetProtectionScheme(prth);
				}
				if (prth != null)
				{
					// An element without a protection scheme is returned directly; otherwise the
					// user must confirm the password, and a refusal returns null without the error
					// message.
					if (csch == null)
					{
						result = prth;
					}
					else
					{
						List<IProtectableElement> originalprots = new List<IProtectableElement>();
						originalprots.Add(item);
						IWin32Window actowner = null;
						ConfirmImportWithoutProtection formConfirm = new ConfirmImportWithoutProtection((Control)null);
						if (formConfirm.GetPasswordConfirmation(csch, originalprots, actowner) == DialogResult.OK)
						{
							result = prth;
						}
						else
						{
							return null;
						}
					}
				}
			}
		}
		// Reached with null when file parsing fails, nothing remains after filtering, or the
		// element is of neither handled type; the user is then told that loading failed.
		if (result == null)
		{
			MessageBox.Show("There was an English problem with loading the profile");
		}
		else
		{
			return result;
		}
		return result;
	}
}
