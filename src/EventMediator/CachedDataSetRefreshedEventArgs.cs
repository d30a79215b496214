using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>Published when the data cache has reloaded a data set</summary>
    public class CachedDataSetRefreshedEventArgs : EventArgs
    {
        private string _dataSetName;

        public CachedDataSetRefreshedEventArgs(string dataSetName)
        {
            _dataSetName = dataSetName;
        }

        /// <summary>
        /// Holds the type's full name; handlers receive it through a parameter named dataSetName,
        /// matched ignoring case.
        /// </summary>
        public string DataSetName
        {
            get { return _dataSetName; }
        }
    }
}
