/*
 * Wraps the hosting view environment so that views of an opened file get the file's own data
 * store, time synchronizer, channel id parser and channel tree. Image lists, clipboard parsing,
 * styling, help and every other service are passed on to the parent host.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan.Data
{
    internal class FileHost : IViewHost3
    {
        IViewHost3 parentHost;
        FileDataSource dataSource;

        /// <summary>
        /// The parent is stored before the check, but a null parent throws, so a successfully
        /// constructed host always has one.
        /// </summary>
        public FileHost(IViewHost3 parentHost, FileDataSource dataSource)
        {
            this.parentHost = parentHost;

            if (parentHost == null)
                throw new Exception("Host must implement IViewHost3");

            this.dataSource = dataSource;
        }

        #region IViewHost3 Members

        public IViewHost3 ParentHost
        {
            get { return parentHost; }
        }

        public FileDataSource DataSource
        {
            get { return dataSource; }
        }

        public ITimeSynchronizer TimeSynchronizer
        {
            get { return dataSource.TimeSynchronizer; }
        }

        public IDataProvider DataProvider
        {
            get { return dataSource.DataStore; }
        }

        public ImageList GetChannelImageList()
        {
            return parentHost.GetChannelImageList();
        }

        public string GetChannelIdFromClipboard(IDataObject dataObject)
        {
            return parentHost.GetChannelIdFromClipboard(dataObject);
        }

        public void Style(object control)
        {
            parentHost.Style(control);
        }

        public string HelpNamespace
        {
            get { return parentHost.HelpNamespace; }
        }

        #endregion

        #region IViewHost2 Members

        /// <summary>
        /// Builds a new channel tree over the file's data source on each call.
        /// </summary>
        public IChannelTree CreateChannelTree()
        {
            return new FileViewChannelTree(dataSource);
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Types are compared for exact equality, so a request for a derived or related interface
        /// falls through to the parent. Both provider interfaces map to the same store, and both
        /// synchronizer interfaces map to the same synchronizer.
        /// </summary>
        public object GetService(Type type)
        {
            if (type == typeof(IChannelIdParser))
                return dataSource.ChannelIdParser;
            else if (type == typeof(ITimeSynchronizer))
                return dataSource.TimeSynchronizer;
            else if (type == typeof(IDataProvider))
                return dataSource.DataStore;
            else if (type == typeof(IDataProvider2))
                return dataSource.DataStore;
            else if (type == typeof(ITimeSynchronizer2))
                return dataSource.TimeSynchronizer;

            return parentHost.GetService(type);
        }

        #endregion
    }
}
