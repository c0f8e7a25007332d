/*
 * Adds a command that opens the JTX help and shows an icon built once from a resource bitmap. The
 * constructor turns the bitmap into a GDI handle, which Bitmap hands to the framework. OnCreate
 * locates the JTX extension that Enabled checks. OnClick calls the help utility and logs any
 * failure through that extension's database.
 */
using System;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.JTXExt.Properties;
using ESRI.ArcGIS.JTX.CommonUtilities;

namespace ESRI.ArcGIS.JTXExt
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("216F05C6-26C5-4071-97E9-F6BB0AE496D8")]
    public class ShowHelp : ICommand
    {
      private IJTXExtension m_extension;
      private System.Drawing.Bitmap m_Bitmap;
      /// <summary>
      /// GDI bitmap handle reported by Bitmap; it is zero when no image could be loaded.
      /// </summary>
      private IntPtr m_hBitmap;


        #region Component Category Registration

        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            MxCommands.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            MxCommands.Unregister(regKey);
        }

        #endregion Component Category Registration

        public ShowHelp()
        {
          try
          {
            m_Bitmap = Resources.JTX_User_Gd_16;
            if (m_Bitmap != null)
            {
              // The colour at pixel (1,1) is taken as the background and made transparent before
              // the handle is made, so the icon draws without its backdrop.
              m_Bitmap.MakeTransparent(m_Bitmap.GetPixel(1, 1));
              m_hBitmap = m_Bitmap.GetHbitmap();
            }
          }
          catch
          {
            // Any failure while loading leaves the command with no image instead of failing
            // construction.
            m_hBitmap = IntPtr.Zero;
          }
        }

        #region ICommand Members

        public int Bitmap
        {
          get { return (int)m_hBitmap; }
        }

        public string Caption
        {
            get
            {
              return Resources.CaptionShowHelp;
            }
        }

        public string Category
        {
            get
            {
                return Globals.JTX_COMMANDS_CATEGORY;
            }
        }

        public bool Checked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Enabled only when the extension was found and is in the enabled state.
        /// </summary>
        public bool Enabled
        {
            get
            {
              IExtensionConfig extensionConfig = (IExtensionConfig)m_extension;
              return (m_extension != null && extensionConfig.State == esriExtensionState.esriESEnabled);
            }
        }

        public int HelpContextID
        {
            get
            {
                return 0;
            }
        }

        public string HelpFile
        {
            get
            {
                return null;
            }
        }

        public string Message
        {
            get
            {
              return Resources.CaptionShowHelp;
            }
        }

        public string Name
        {
            get
            {
                return "ESRI.ArcGIS.JTXExt.ShowHelp";
            }
        }

        public void OnClick()
        {
            try
            {
                JTXUtilities.InvokeHelp();
            }
            catch (Exception ex)
            {
                // Logging sits in its own try block, so a failure there is swallowed too and a
                // click never throws to the host.
                try
                {
                    m_extension.Database.LogMessage(3, 500,  "Could not display help. Error: " + ex.Message);
                }
                catch { }
            }
        }

        public void OnCreate(object hook)
        {
          // Keeps the extension for Enabled and for logging in OnClick.
          IApplication application = hook as IApplication;
          m_extension = (IJTXExtension)application.FindExtensionByName(Resources.ExtensionName);
        }

        public string Tooltip
        {
            get
            {
              return Resources.CaptionShowHelp;
            }
        }
        #endregion
    }
}
