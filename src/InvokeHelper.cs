using System;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXExt
{
    /// <summary>
    /// Non-graphical class to do Invokes on.
    /// Hidden control whose handle is bound to the thread that constructs it. Calls from other
    /// threads are marshalled there through Invoke.
    /// </summary>
    sealed class InvokeHelper : Control
    {
        public delegate void MessageHandler(JTXExtOp extensionOp);

        public delegate void MessageHandler2(String strArg);

        JTXExtension m_extension;

        public InvokeHelper(JTXExtension ext)
        {          
            // The handle is created eagerly so InvokeRequired and Invoke work before the control
            // is ever shown. It must be constructed on the UI thread.
            this.CreateHandle();
            this.CreateControl();
            m_extension = ext;
        }

        /// <summary>
        /// Used for operations w/o arguments.  If the caller is on a non-UI thread this method will do an invoke to get onto the UI thread.
        /// </summary>
        /// <param name="extensionOp"></param>
        public void InvokeMethod(JTXExtOp extensionOp)
        {
            // Calls made after disposal, or before a handle exists, are silently dropped.
            if (!IsDisposed && IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    // Invoke is synchronous, so the worker thread blocks until the UI thread has
                    // run the operation.
                    this.Invoke(new MessageHandler(PerformOperation), new object[] { extensionOp });
                    return;
                }
                PerformOperation(extensionOp);
            }
        }

        /// <summary>
        /// Used for operations w/ arguments.  If the caller is on a non-UI thread this method will do an invoke to get onto the UI thread.
        /// </summary>
        /// <param name="extOp"></param>
        /// <param name="strArg"></param>
        public void InvokeMethod(JTXExtOp extOp, String strArg)
        {
            // extOp is ignored; this overload always runs LoadTaskAssistantWorkflow2.
            if (!IsDisposed && IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MessageHandler2(PerformOperation2), new object[] { strArg });
                    return;
                }
                PerformOperation2(strArg);
            }
        }

        /// <summary>
        /// Process operations that don't involve arguments.
        /// </summary>
        public void PerformOperation(JTXExtOp extensionOp)
        {
            switch (extensionOp)
            {
                case JTXExtOp.ExtOpChangeLayerVersionsAndUsers:
                    m_extension.ChangeLayerVersionsAndUsers();
                    break;
                case JTXExtOp.ExtOpLoadJob:
                    m_extension.LoadJob();
                    break;
                case JTXExtOp.ExtOpPrepareMXD:
                    m_extension.PrepareMXD2();
                    break;
                // ExtOpLoadTAM has no argument-free action here. The workflow path goes through
                // the string overload.
                case JTXExtOp.ExtOpLoadTAM:
                    break;
            }
        }

        /// <summary>
        /// Calls the LoadTaskAssistantWorkflow2 method on the main thread.
        /// </summary>
        /// <param name="strArg"></param>
        public void PerformOperation2(String strArg)
        {
            m_extension.LoadTaskAssistantWorkflow2(strArg);
        }

        private void InitializeComponent()
        {
        }
    }
}
