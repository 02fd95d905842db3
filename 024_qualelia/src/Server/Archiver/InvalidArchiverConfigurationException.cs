using System;
using System.Xml.Serialization;
using qualelia.Utility;
using qualelia.IoConfiguration;
namespace qualelia.Server.Archiver
{
	/// <summary>
	/// thrown when something is wrong with the configuration of the archiver (or service)
	/// </summary>
	[Serializable]
	public class InvalidArchiverConfigurationException : ApplicationException 
	{
		/// <summary>
		/// name of node where something is wrong
		/// </summary>
		public string NodeName;
		/// <summary>
		/// If node is not well-formed, the name of the subnode which is missing is placed here.
		/// </summary>
		public string MemberName;

		/// <summary>
		/// Both names start empty rather than null.
		/// </summary>
		public InvalidArchiverConfigurationException()
		{
			NodeName = string.Empty;
			MemberName = string.Empty;
		}

		/// <summary>
		/// The single-level loader passes an empty member name when a whole node is missing.
		/// </summary>
		public InvalidArchiverConfigurationException(string nodeName, string memberName) 
		{
			NodeName = nodeName;
			MemberName = memberName;
		}
	}
}
