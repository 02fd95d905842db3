/*
 * Runs device-level commands from the IO manager for the one device passed to the constructor:
 * validating its configuration, checking that an owner stamp can be read, reading a flex device's
 * configuration back into the main window, writing firmware, resetting to factory settings and
 * restarting. Each command first takes an IDiagnoseProvider3 from iomjp.ape.iomhb and stops with
 * false, or just returns, when none is available. When iodf is set on an iocvr device, its owner
 * stamp is read by IP address first, and a read error stops the command. Firmware writing chains
 * several steps: an Identify request, a file dialog, an upload to the server, the device update,
 * and then a message chosen from the loader's ErrorMessage. eaj, iomb and iomc catch every
 * exception, log it with the device name and IP, and show it.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using qualelia;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Client.IoManager;

internal class iomhr {
	/// <summary>
	/// Set once by the constructor and never replaced, so every command on an instance acts on the
	/// same device.
	/// </summary>
	private iocvq device;

	public iomhr(iocvq mod) {
		device = mod;
	}

	/// <summary>
	/// Before validating a container device, it walks its iodr submodules. For each enabled
	/// DriverEtherCAT submodule whose info item from iomhd.ioma.ioca returns true from ioib(false),
	/// it calls iomb on the control registered as "EtherCATModuleControl" in iomjp.ape.iomt. Two
	/// matching submodules cause two calls.
	/// </summary>
	public bool ioma(iomjl moduleControl) {
		iocahf container = device as iocahf;
		if (container != null) {
			foreach (iocalv subModule in container.iodr) {
				if (subModule.Enabled && subModule.iojn == ModuleType.DriverEtherCAT) {
					ioctt etherCATModule = subModule as ioctt;
					iocud infoItem = iomhd.ioma.ioca(etherCATModule.ioca);
					if (infoItem != null && infoItem.ioib(false)) {
						EtherCATModuleControl control = iomjp.ape.iomt["EtherCATModuleControl"] as EtherCATModuleControl;
						if (control != null) {
							control.iomb();
						}
					}
				}
			}
		}

		// The iomhs constructor stores itself in iocwu.iocl, and its Dispose clears that slot. The
		// ioccc call below therefore runs while this device's iomhs is registered.
		using (new iomhs(device)) {
			using (SimpleValidationForm form = new SimpleValidationForm(iomf.ioma("PaduSitValidation"), iomf.dyf("padusit.ico"))) {
				// The form is passed into ioccc and is shown only when ioccc returns false. A
				// passing validation shows no dialog.
				bool flag = (device as iocalv).ioccc(form, true);
				// These refreshes on the module control run whatever the result, before any
				// failure dialog appears.
				moduleControl.iomag();
				moduleControl.iomai();
				if (!flag) {
					form.ShowDialog(iomjp.ape);
				}
				return flag;
			}
		}
	}

	/// <summary>
	/// Gives true only when the reply is an owner stamp whose ErrorMsg is null. A missing provider,
	/// a reply of another type, or a stamp carrying an error message all give false. Locked and
	/// Match are not looked at here.
	/// </summary>
	public static bool ioma(string objectId) {
		qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
		if (diagnose == null) {
			return false;
		}
		using (new qualelia.Utility.WaitCursor()) {
            qualeliaNetE_OwnerStamp stamp = diagnose.DoCommandEx(DiagCommandType.GetOwnerStamp, objectId) as qualeliaNetE_OwnerStamp;
			return stamp != null && stamp.ErrorMsg == null;
		}
	}

	/// <summary>
	/// Reads the device's configuration back from the device. The reply's GlobalConfig is parsed
	/// with iocagx.ioccd and handed to iomjp.ape.ioms. The module numbered ModuleNr in that new
	/// configuration is then passed to iomcn.
	/// </summary>
	public bool ioma() {
		qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
		if (diagnose == null) {
			return false;
		}
		using (new qualelia.Utility.WaitCursor()) {
			if (device.iodf) {
				// A device that is not an iocvr skips the owner-stamp check without any message.
				iocvr pqu = device as iocvr;
				if (pqu != null) {
					qualeliaNetE_OwnerStamp stamp = diagnose.DoCommandEx(DiagCommandType.GetOwnerStamp, pqu.IpAddress) as qualeliaNetE_OwnerStamp;
					if (stamp == null || stamp.ErrorMsg != null) {
						// If no stamp came back at all, the iombfe text fills the message in place
						// of ErrorMsg.
						MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomza, (stamp != null) ? stamp.ErrorMsg : qualelia.Client.IOManagerResources.iombfe),
						                iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}

					// A lock held by another owner only warns here, and the read goes on; eaj
					// stops in the same case.
					if (stamp.HasOwnerStamp && stamp.Locked && !stamp.Match) {
						MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomyy, stamp.DisplayName),
						                iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}

			CFlexDeviceReadConfigArgs argsSend = new CFlexDeviceReadConfigArgs(device as iocalv);
			CFlexDeviceReadConfigArgs argsRec = diagnose.DoCommandEx(DiagCommandType.ReadFlexDeviceConfig, argsSend) as CFlexDeviceReadConfigArgs;
			// A reply of the wrong type or no reply returns false without a message, and the
			// window's configuration stays unchanged.
			if (argsRec == null) {
				return false;
			}
			// The module is looked up in the newly parsed configuration, so ModuleNr must refer to
			// the configuration returned by the device.
			iocagx cfg = iocagx.ioccd(argsRec.GlobalConfig);
			iomjp.ape.ioms(cfg, true, true);
			iocalv module = cfg.ioca(argsRec.ModuleNr);
			iomjp.ape.iomcn(module);
			return true;
		}
	}

	/// <summary>
	/// Writes a firmware file to the device. Everything runs inside one try, so an exception at any
	/// step logs the device name and IP with the full exception text and shows ErrorWritingFirmware
	/// with the exception message.
	/// </summary>
	public void eaj() {
		try {
			// When iodg is false, nothing is sent, and FlexIsRequiredForThisOperation is shown
			// (see the else branch at the end).
			if (device.iodg) {
				qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(true) as qualelia.IDiagnoseProvider3;
				if (diagnose == null) {
					return;
				}
				if (device.iodf) {
					iocvr pqu = device as iocvr;
					if (pqu != null) {
						qualeliaNetE_OwnerStamp stamp = diagnose.DoCommandEx(DiagCommandType.GetOwnerStamp, pqu.IpAddress) as qualeliaNetE_OwnerStamp;
						if (stamp == null || stamp.ErrorMsg != null) {
							MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomza, (stamp != null) ? stamp.ErrorMsg : qualelia.Client.IOManagerResources.iombfe),
							                iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return;
						}
						// Unlike the read in ioma(), a stamp that is locked by someone else and
						// does not match ends the write.
						if (stamp.HasOwnerStamp && stamp.Locked && !stamp.Match) {
							MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomyz, stamp.DisplayName),
							                iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return;
						}
					}
				}
				string text = "";
				string text2 = "";
				string text3 = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Identify />";
				// The Identify reply supplies the device's update Directory and NameFilter. Both
				// stay empty if the reply lacks System/Update, so the dialog then starts with
				// "*.qualelia".
				SendXmlFileArgs args = new SendXmlFileArgs(device.IpAddress, 62000, text3, TimeSpan.FromSeconds(10.0), device.iodf);
				string value = diagnose.DoCommandEx(DiagCommandType.SendXmlFile, args) as string;
				// A null or empty Identify reply ends the command silently, before any dialog
				// opens.
				if (string.IsNullOrEmpty(value)) {
					return;
				}
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(value);
				XmlNode xmlNode = xmlDocument["System"];
				if (xmlNode != null) {
					XmlNode xmlNode2 = xmlNode["Update"];
					if (xmlNode2 != null) {
						text = XmlHelper.LoadElementString(xmlNode2, "Directory", "");
						text2 = XmlHelper.LoadElementString(xmlNode2, "NameFilter", "");
					}
				}
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.AddExtension = true;
				openFileDialog.CheckFileExists = true;
				openFileDialog.DefaultExt = "qualelia";
				openFileDialog.Filter = iomf.ioma("FirmwareFileFilter");
				openFileDialog.Multiselect = false;
				// The name filter prefixes the wildcard. A NameFilter of "X" gives "X*.qualelia",
				// and an empty one gives "*.qualelia".
				openFileDialog.FileName = text2 + "*.qualelia";
				openFileDialog.Title = iomf.ioma("SelectFirmwareFile");
				if (openFileDialog.ShowDialog(iomjp.ape) != DialogResult.OK) {
					return;
				}
				string text4 = openFileDialog.FileName;
				// The chosen path is copied into text4 before the dialog is disposed.
				openFileDialog.Dispose();
				iomjp.ape.Update();
				IPdaServerManager2 pdaServerManager = iomjp.ape.ioma as IPdaServerManager2;
				if (pdaServerManager == null) {
					return;
				}
				IPdaServerFiles serverSideFileHandler = pdaServerManager.GetServerSideFileHandler();
				if (serverSideFileHandler == null) {
					return;
				}
				// The single selected file is uploaded to "%serverpath%Firmware" through the
				// server file handler. Any result other than OK shows a fixed English message and
				// stops before the device is touched.
				using (iomc dialog = new iomc(new string[1] {
				                              	text4
				                              }, "%serverpath%Firmware", serverSideFileHandler)) {
					if (dialog.ShowDialog(iomjp.ape) != DialogResult.OK) {
						MessageBox.Show("Error uploading firmware file to server");
						return;
					}
				}
				// The protocol is chosen in order. "localhost" uses Internal with 0, a device with
				// iodf set uses Http with 7072, and any other device keeps Ftp_QUALELIA_alt with
				// 0. Because localhost is tested first, a localhost device with iodf set still
				// uses Internal.
				TransferProtocol transferProtocol = TransferProtocol.Ftp_QUALELIA_alt;
				ushort devicePortNr = 0;
				if (device.IpAddress == "localhost") {
					transferProtocol = TransferProtocol.Internal;
				} else if (device.iodf) {
					transferProtocol = TransferProtocol.Http;
					devicePortNr = 7072;
				}
				// Only the bare file name goes to the update. The target directory is the
				// Directory value read from the Identify reply.
				text4 = Path.GetFileName(text4);
				PaduSFWUpdateArgs args2 = new PaduSFWUpdateArgs(device.IpAddress, devicePortNr, text4, text, transferProtocol, false);
				qualelia.Controls.PaduSFirmwareLoader updateForm = new qualelia.Controls.PaduSFirmwareLoader(args2, diagnose);
				updateForm.ShowDialog(iomjp.ape);
				// ErrorMessage is read before Dispose. An empty value means success, and specific
				// texts select the follow-up messages below.
				string errorString = updateForm.ErrorMessage;
				updateForm.Dispose();
				if (string.IsNullOrEmpty(errorString)) {
					// iocava devices get the FirmwareWriteOkPQU text, and all other devices get
					// FirmwareWriteOk.
					if (!(device is iocava)) {
						MessageBox.Show(iomjp.ape, iomf.ioma("FirmwareWriteOk"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					} else {
						MessageBox.Show(iomjp.ape, iomf.ioma("FirmwareWriteOkPQU"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				} else if (errorString == "UserResetNeeded") {
					// On localhost a reset is done here through RestartService. If that throws,
					// the error is logged, flag stays false, and the restart-error message
					// follows. Other hosts are only told that a reset is required.
					if (device.IpAddress == "localhost") {
						MessageBox.Show(iomjp.ape, iomf.ioma("DAQSFirmwareWriteOkRestarting"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						bool flag = false;
						using (new qualelia.Utility.WaitCursor()) {
							try {
                                flag = diagnose.DoCommand(DiagCommandType.RestartService, DAQSResetMode.Restart);
							} catch (Exception ex) {
								qualelia.Logging.qualeliaLogger.DebugFormat("Error trying to restart qualeliaDAQ Manager service: {0}", ex.Message);
							}
						}
						if (flag) {
							MessageBox.Show(iomjp.ape, iomf.ioma("DAQSFirmwareWriteOkRestartOk"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						} else {
							MessageBox.Show(iomjp.ape, iomf.ioma("DAQSFirmwareWriteOkRestartError"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					} else {
						MessageBox.Show(iomjp.ape, iomf.ioma("FirmwareWriteOkResetRequired"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				} else if (errorString.ToUpperInvariant().Contains("DEVICE REBOOT REQUIRED") && device.IpAddress == "localhost") {
					MessageBox.Show(iomjp.ape, iomf.ioma("DAQSFirmwareRebootDevice"), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				} else {
					MessageBox.Show(iomjp.ape, iomf.ioma("ErrorWritingFirmware", errorString), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			} else {
				MessageBox.Show(iomjp.ape, iomf.ioma("FlexIsRequiredForThisOperation"),
				                iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		} catch (Exception ex2) {
			qualelia.Logging.qualeliaLogger.DebugFormat("Error writing firmware to {0} ({1}): {2}", device.Name, device.IpAddress, ex2.ToString());
			MessageBox.Show(iomjp.ape, iomf.ioma("ErrorWritingFirmware", ex2.Message), iomf.ioma("WriteFirmware"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	/// <summary>
	/// Resets the device to factory settings after a Yes/No prompt whose default is No. The title
	/// and prompt texts depend on iodf. When iodf is set, the FactorySettings command is sent with
	/// the IP. Otherwise a FactorySettings XML is sent with a 30-second timeout. The reply is not
	/// inspected, so the success message follows unless an exception is thrown.
	/// </summary>
	public bool iomb() {
		string text = device.iodf ? qualelia.Client.IOManagerResources.iomaua : qualelia.Client.IOManagerResources.iomaud;
		try {
			if (!device.iodg) {
				MessageBox.Show(iomjp.ape, iomf.ioma("FlexIsRequiredForThisOperation"), text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			if (MessageBox.Show(iomjp.ape, device.iodf ? qualelia.Client.IOManagerResources.iomauc : qualelia.Client.IOManagerResources.iomauf, text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
				return false;
			}

			qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(true) as qualelia.IDiagnoseProvider3;
			if (diagnose == null) {
				return false;
			}
			iomjp.ape.Update();
			using (new qualelia.Utility.WaitCursor()) {
				if (device.iodf) {
                    diagnose.DoCommandEx(DiagCommandType.FactorySettings, device.IpAddress);
				} else {
					string text2 = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><FactorySettings/>";
					SendXmlFileArgs args = new SendXmlFileArgs(device.IpAddress, 62000, text2, TimeSpan.FromMilliseconds(30000.0), device.iodf);
					diagnose.DoCommandEx(DiagCommandType.SendXmlFile, args);
				}
                MessageBox.Show(iomjp.ape, device.iodf ? qualelia.Client.IOManagerResources.iomaub : qualelia.Client.IOManagerResources.iomaue, text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return true;
			}
		} catch (StatusMessageException ex5) {
			string message2 = (ex5.StatusMessage == null) ? qualelia.Client.IOManagerResources.iombfe : iocbq.ioca(ex5.StatusMessage);
			qualelia.Logging.qualeliaLogger.DebugFormat("Error resetting {0} ({1}) to factory defaults: {2}", device.Name, device.IpAddress, message2);
			MessageBox.Show(iomjp.ape, iomf.ioma("OperationError", message2), text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		} catch (Exception ex6) {
			qualelia.Logging.qualeliaLogger.DebugFormat("Error resetting {0} ({1}) to factory defaults: {2}", device.Name, device.IpAddress, ex6.ToString());
			MessageBox.Show(iomjp.ape, iomf.ioma("OperationError", ex6.Message), text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		return false;
	}

	/// <summary>
	/// Restarts the device after a Yes/No prompt whose default is No. It sends the device IP
	/// together with the CompactNr returned by iocbbk.ioca for PcInterfaceType.qualeliaDAQS and 0.
	/// As in iomb, a StatusMessageException is translated through iocbq.ioca, and other exceptions
	/// show their message.
	/// </summary>
	public bool iomc() {
		try {
			if (!device.iodg) {
				MessageBox.Show(iomjp.ape, iomf.ioma("FlexIsRequiredForThisOperation"), qualelia.Client.IOManagerResources.iomauh, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			if (MessageBox.Show(iomjp.ape, qualelia.Client.IOManagerResources.iomauj, qualelia.Client.IOManagerResources.iomauh, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
				return false;
			}

			qualelia.IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(true) as qualelia.IDiagnoseProvider3;
			if (diagnose == null) {
				return false;
			}
			iomjp.ape.Update();
			using (new qualelia.Utility.WaitCursor()) {
                diagnose.DoCommandEx(DiagCommandType.RestartDevice, new RestartDeviceArgs(device.IpAddress, iocbbk.ioca(PcInterfaceType.qualeliaDAQS, 0).CompactNr));
				MessageBox.Show(iomjp.ape, qualelia.Client.IOManagerResources.iomaui, qualelia.Client.IOManagerResources.iomauh, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return true;
			}
		} catch (StatusMessageException ex3) {
			string message = (ex3.StatusMessage == null) ? qualelia.Client.IOManagerResources.iombfe : iocbq.ioca(ex3.StatusMessage);
			qualelia.Logging.qualeliaLogger.DebugFormat("Error restarting {0} ({1}): {2}", device.Name, device.IpAddress, message);
			MessageBox.Show(iomjp.ape, iomf.ioma("OperationError", message), qualelia.Client.IOManagerResources.iomauh, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		} catch (Exception ex4) {
			qualelia.Logging.qualeliaLogger.DebugFormat("Error restarting {0} ({1}): {2}", device.Name, device.IpAddress, ex4.ToString());
			MessageBox.Show(iomjp.ape, iomf.ioma("OperationError", ex4.Message), qualelia.Client.IOManagerResources.iomauh, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		return false;
	}
}
