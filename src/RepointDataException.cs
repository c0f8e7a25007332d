using System;

namespace ESRI.ArcGIS.JTXExt
{
  /// <summary>
  /// Thrown when the layers of a job's map cannot be repointed to the job's data workspace.
  /// </summary>
  public class RepointDataException : Exception
  {
    public RepointDataException(string message) : base(message)
    {
    }
  }
}
