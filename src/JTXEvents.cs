namespace ESRI.ArcGIS.JTXExt
{
    using System;

    using ESRI.ArcGIS.JTX;

    /// <summary>
    /// Event delegate sent by JobList control to notify main form that the
    /// current query has changed
    /// </summary>
    public class QueryChangedArgs : EventArgs
    {
        private readonly IJTXJobQuery m_ipQuery;

        /// <summary>
        /// Stores the query reference as given. Handlers read it through the read-only Query
        /// property; it is never replaced after construction.
        /// </summary>
        public QueryChangedArgs(IJTXJobQuery ipQuery)
        {
            this.m_ipQuery = ipQuery;
        }

        public IJTXJobQuery Query
        {
            get { return this.m_ipQuery; }
        }
    }
}
