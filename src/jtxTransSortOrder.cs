namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Transaction sort order (by job or by gfid)
    /// </summary>
    public enum jtxTransSortOrder
    {
        /// <summary>
        /// Values are explicit so stored integers keep their meaning if members are reordered.
        /// </summary>
        jtxTransSortByJob = 0,
        jtxTransSortByGFID = 1
    }  
}
