/*
 * Each accessor carries one change to a single row and names the data set and table it applies to.
 * DataCache.AccessDataCache looks that table up by those names and calls Access on it. Updates
 * find the row by primary key and add it when it is missing, deletes remove the found row, and
 * adds insert a new row built from the values.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace Torrimex.Navsuite.DataCaching
{
    /// <summary>A change to one table of a cached data set</summary>
    public abstract class CacheAccessor
    {
        private string _dataSetName;
        private string _tableName;

        protected CacheAccessor(string dataSetName, string tableName)
        {
            _dataSetName = dataSetName;
            _tableName = tableName;
        }

        public string DataSetName
        {
            get { return _dataSetName; }
        }

        public string TableName
        {
            get { return _tableName; }
        }

        public abstract void Access(DataTable table);

        protected static void SetValues(DataRow row, ListDictionary values)
        {
            foreach (DictionaryEntry value in values)
            {
                // Values are keyed by column name; a key that is not a string throws
                // InvalidCastException.
                row[(string)value.Key] = value.Value;
            }
        }
    }

    /// <summary>Sets the values on the row with the keys, and adds that row when there is none</summary>
    public class UpdateRowAccessor : CacheAccessor
    {
        private object[] _keys;
        private ListDictionary _values;

        public UpdateRowAccessor(string dataSetName, string tableName, object[] keys, ListDictionary values) : base(dataSetName, tableName)
        {
            _keys = keys;
            _values = values;
        }

        public override void Access(DataTable table)
        {
            // Find needs the table's primary key and takes the keys in its column order, e.g.
            // PageID then PaneID for Pane.
            DataRow row = table.Rows.Find(_keys);
            if (row == null)
            {
                row = table.NewRow();
                for (int i = 0; i < _keys.Length; i++)
                {
                    // Key columns are filled before Add, since a row without its primary key
                    // cannot join the table.
                    row[table.PrimaryKey[i]] = _keys[i];
                }
                table.Rows.Add(row);
            }
            SetValues(row, _values);
        }
    }

    /// <summary>Removes the row with the keys</summary>
    public class DeleteRowAccessor : CacheAccessor
    {
        private object[] _keys;

        public DeleteRowAccessor(string dataSetName, string tableName, object[] keys) : base(dataSetName, tableName)
        {
            _keys = keys;
        }

        public override void Access(DataTable table)
        {
            // Remove takes the row out at once instead of marking it deleted.
            table.Rows.Remove(table.Rows.Find(_keys));
        }
    }

    /// <summary>Adds a row with the values</summary>
    public class AddRowCacheAccessor : CacheAccessor
    {
        private ListDictionary _values;

        public AddRowCacheAccessor(string dataSetName, string tableName, ListDictionary values) : base(dataSetName, tableName)
        {
            _values = values;
        }

        public override void Access(DataTable table)
        {
            DataRow row = table.NewRow();
            // The values must include the key columns, as the row is added holding only these
            // values.
            SetValues(row, _values);
            table.Rows.Add(row);
        }
    }
}
