using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;

namespace Torrimex.Navsuite.DataCaching
{
    /// <summary>Holds the data sets read from the data files in the program's folder, in memory</summary>
    public class DataCache
    {
        /// <summary>
        /// Created with the class; it holds no data until GetDataSet or RefreshDataSet loads a set.
        /// </summary>
        private static DataCache _instance = new DataCache();
        private Dictionary<string, DataSet> _dataSets = new Dictionary<string, DataSet>();

        private DataCache()
        {
        }

        public static DataCache Instance
        {
            get { return _instance; }
        }

        /// <summary>The cached data set of that type, read from its file on first use</summary>
        public DataSet GetDataSet(Type dataSetType)
        {
            DataSet dataSet;
            // Keyed by the type's full name, which is also what CacheAccessor.DataSetName must
            // hold.
            if (!_dataSets.TryGetValue(dataSetType.FullName, out dataSet))
            {
                dataSet = Load(dataSetType);
            }
            return dataSet;
        }

        /// <summary>Runs the accessor on the table it names</summary>
        public void AccessDataCache(CacheAccessor accessor)
        {
            // The data set must already be loaded, or the lookup throws KeyNotFoundException; an
            // unknown table name gives a null table.
            accessor.Access(_dataSets[accessor.DataSetName].Tables[accessor.TableName]);
        }

        /// <summary>Reads the data set's file again and tells the subscribers</summary>
        public void RefreshDataSet(Type dataSetType)
        {
            // The new set replaces the old one, so accessor changes are lost, and callers still
            // holding the old DataSet keep a stale copy.
            Load(dataSetType);
            EventMediatorFacade.Publish(new CachedDataSetRefreshedEventArgs(dataSetType.FullName));
        }

        private DataSet Load(Type dataSetType)
        {
            DataSet dataSet = (DataSet)Activator.CreateInstance(dataSetType);
            // The file is named after the short type name, for example Pages gives Pages.xml in
            // the program's folder; a missing file throws.
            dataSet.ReadXml(Path.Combine(AppContext.BaseDirectory, dataSetType.Name + ".xml"));
            // Stored only after a successful read, so a failed read leaves the previous set
            // cached.
            _dataSets[dataSetType.FullName] = dataSet;
            return dataSet;
        }
    }
}
