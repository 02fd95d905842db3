using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;
using qualelia.Server;

namespace qualelia.IoConfiguration
{
	public enum QualeliaNetEConflictType
	{
		Invalid,
		OwnerStampMismatch
	}

	public enum QualeliaNetEConflictResult
	{
		Invalid,
		Yes,
		No
	}

	public interface IQualeliaNetEConflictCallback
	{
		/// <summary>
		/// Waits up to timeoutMs. The batch form returns an array of results for the array of
		/// types.
		/// </summary>
		QualeliaNetEConflictResult ResolveQualeliaNetEConflict(int timeoutMs, QualeliaNetEConflictType type, params object[] args);
		QualeliaNetEConflictResult[] ResolveAllQualeliaNetEConflicts(int timeoutMs, QualeliaNetEConflictType[] types, params object[][] args);
	}

	#region channel lookup interface

	/// <summary>
	/// converts a technostring to a list of SignalId's.
	/// </summary>
	public delegate List<SignalId> ConvertTechnostringFunc(IEnumerable<string> names, bool bRemoveMissing);

	#endregion

	#region interface settings

	public interface ITechnoItfSettings
	{
		void SaveToXml(XmlNode pParent);
		void LoadFromXml(XmlNode pParent);
		/// <summary>
		/// UseSameHardware and IsInterfaceEqual are separate checks, so two settings can share
		/// hardware without being equal.
		/// </summary>
		bool UseSameHardware(ITechnoItfSettings itf2);
		bool IsInterfaceEqual(ITechnoItfSettings itf2);
	}

	/// <summary>
	/// Values are explicit. Keep them when adding members, and take the next free number, 18.
	/// </summary>
	public enum TechnostringInterfaceType
	{
		COM = 0, 
		TCPIP = 1, 
		Text = 2, 
		RM = 3, 
		Simadyn_D = 4, 
		TDC = 5, 
		OPC = 6, 
		ScramNet = 7, 
		Eip = 8, 
		Custom = 9, 
		QPanel = 10,
		BachmannM1 = 11,
		S7Analyzer = 12,
		ShiftRegister = 13,
		MachineVision = 14,
		TwinCATXplorer = 15,
		PVIXplorer = 16,
		OpcUAClient = 17,
	}
	
	public enum SignalNameMode
	{
		Default,
		Comment1,
		Comment2,
		// names the signal trees use (F1/F2: the comment shown in place of the name)
		None = Default,
		Comment = Comment1,
		F1 = Comment1,
		F2 = Comment2,
		CommentAsName = Comment1,
		Comment2AsName = Comment2
	}
	#endregion

	#region custom techno

#if COPY // copies of CustomTechnoField.cs and CustomTechnoFormat.cs, which are built
	public enum CustomTechnoType { Text, Signal, Techno }
	public enum CustomTechnoFormatType { Number, Ascii, String}
	/// <summary>
	/// Same members as Server.Archiver.EventFloatFormatPlusSign, but a separate type. Convert
	/// between them, do not assign directly.
	/// </summary>
	public enum CustomTechnoPlusSign
	{
		ShowSpace,
		ShowPlus,
		DoNotShow
	};
#endif
	#endregion
}
