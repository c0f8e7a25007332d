namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// local enum 
	/// </summary>
	internal enum JTXExtOp
	{
		/// <summary>
		/// Values are explicit so the integers keep their meaning if members are reordered.
		/// </summary>
		ExtOpChangeLayerVersionsAndUsers = 0,
		ExtOpLoadTAM = 1,
		ExtOpLoadJob = 2,
		ExtOpPrepareMXD = 3
	}  ;
}
