using qualelia.IoConfiguration;

namespace qualelia
{
	/// <summary>
	/// Base interface for assignable datasources - ie ioconfig
	/// </summary>
    public interface IAcqIoConfig : Certificates.ICertifiable
    {
		/// <summary>
		/// Just to have our guarantee of data source
		/// </summary>
        void Dummy();
    }
}
