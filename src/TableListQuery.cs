/*
 * Pairs a table name with the field to display and the field to store. The fields are public and
 * can still be changed after construction.
 */
namespace ESRI.ArcGIS.JTXExt
{
    //
    // Table list query structure
    //
    internal class TableListQuery
    {
        //
        // Constructor
        //
        public TableListQuery(string sTable, string sDisplay, string sStore)
        {
            Table = sTable;
            DisplayField = sDisplay;
            StoreField = sStore;
        }

        //
        // Data elements
        //
        public string Table;
        public string DisplayField;
        public string StoreField;
    };
}
