/*
 * Builds an untyped data set named Pages with a Page table keyed by PageID and a Pane table keyed
 * by PageID and PaneID, linked by FK_Page_Pane, so that ReadXml can load Pages.xml into it.
 */
using System.Data;

namespace Torrimex.Navsuite.Data.LocalData
{
    /// <summary>The pages of the client and the panes of each page, as in Pages.xml</summary>
    public class Pages : DataSet
    {
        public Pages() : base("Pages")
        {
            DataTable page = AddTable("Page", "PageID", "DisplayType", "PageTitle", "SimradSequence", "ShowInstrumentsBar");
            page.PrimaryKey = new DataColumn[] { page.Columns["PageID"] };
            DataTable pane = AddTable("Pane", "PageID", "PaneID", "PaneApplication", "PaneView");
            pane.PrimaryKey = new DataColumn[] { pane.Columns["PageID"], pane.Columns["PaneID"] };
            // This relation also adds a foreign key, so each Pane row needs a Page row with its
            // PageID.
            Relations.Add("FK_Page_Pane", page.Columns["PageID"], pane.Columns["PageID"]);
        }

        private DataTable AddTable(string tableName, params string[] columnNames)
        {
            DataTable table = Tables.Add(tableName);
            foreach (string columnName in columnNames)
            {
                table.Columns.Add(columnName).ColumnMapping = MappingType.Attribute;
            }
            return table;
        }
    }
}
