namespace ESRI.ArcGIS.JTXExt
{
	/// <summary>
	/// local enum 
	/// Values are explicit so the integers keep their meaning if members are reordered.
	/// </summary>
	internal enum JTXExtOp
	{
		ExtOpChangeLayerVersionsAndUsers = 0,
		ExtOpLoadTAM = 1,
		ExtOpLoadJob = 2,
		ExtOpPrepareMXD = 3
	}  ;
}
