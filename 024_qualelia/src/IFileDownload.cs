/*
 * Declares a pull download in which the client fetches the file one portion at a time and can
 * cancel it; the second version also lets the client report an error.
 */
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace qualelia
{
	public interface IFileDownload
	{
		byte[] GetNextPortion();
		void Cancel();
	}

	public interface IFileDownload2 : IFileDownload
	{
		void ErrorOccurred(string errorMsg);
	}
}
