using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
  /// <summary>
  /// While enabled, re-checks the license manager every Interval milliseconds and raises
  /// ShutdownCallback once the extension's license is no longer checked out.
  /// </summary>
  public class LicenseTimer
  {
    private Timer m_timer = new Timer();

    public event Action ShutdownCallback;

    public LicenseTimer()
    {
      m_timer.Tick += OnTick;
    }

    public int Interval
    {
      set { m_timer.Interval = value; }
    }

    public bool Enabled
    {
      set { m_timer.Enabled = value; }
    }

    private void OnTick(object sender, EventArgs e)
    {
      IAoInitialize aoInitialize = new AoInitializeClass();
      if (!aoInitialize.IsExtensionCheckedOut(esriLicenseExtensionCode.esriLicenseExtensionCodeJTX))
      {
        m_timer.Enabled = false;
        if (ShutdownCallback != null)
          ShutdownCallback();
      }
    }
  }
}
