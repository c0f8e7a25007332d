/*
 * Edits whether one dataset is registered with a JTX database, either for transactions or for
 * spatial notifications depending on Mode. A caller sets Mode and then calls the ShowDialog
 * overload. That overload fills the field list from the dataset and shows any existing
 * registration in the controls. The Save handler then registers, updates or unregisters through
 * the configuration manager or the spatial notification manager. One field holds the registration
 * across these steps, and whether it is null when the form closes decides both the dialog result
 * and what the caller gets back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.JTXExt
{
  public class RegistrationProperties : System.Windows.Forms.Form
  {
    private IJTXDatabase m_pDatabase;
    /// <summary>
    /// Null means the dataset is not registered. The save handler sets it on register and clears it
    /// on unregister, and both close handlers read it to pick OK or Cancel.
    /// </summary>
    private IJTXRegisteredLayerInfo2 m_pRegLayerInfo;
    private IDatasetName m_pDSName;
    private string m_dataWSID;
    private RegistrationProperties.RegisterMode m_mode = RegisterMode.RegisterModeTransactions;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cmdSave;
    private System.Windows.Forms.CheckBox chkRegister;
    private System.Windows.Forms.GroupBox grpRegProps;
    private System.Windows.Forms.RadioButton rbCurrentDB;
    private System.Windows.Forms.RadioButton rbAllDBs;
    private System.Windows.Forms.ComboBox cboGFID;
    private System.Windows.Forms.Label lblGFID;
    private System.Windows.Forms.Button cmdClose;

    public RegistrationProperties()
    {
      InitializeComponent();
    }

    internal enum RegisterMode
    {
        RegisterModeTransactions,
        RegisterModeSpatialNotifications
    }

    /// <summary>
    /// The setter only changes the checkbox caption. The save handler reads the mode again to pick
    /// which manager does the work, so it must be set before the user saves.
    /// </summary>
    internal RegisterMode Mode
    {
      get { return m_mode; }
      set
      {
        m_mode = value;
        if (m_mode == RegisterMode.RegisterModeTransactions)
          chkRegister.Text = ESRI.ArcGIS.JTXExt.Properties.Resources.RegisterDatasetForTransactions;
        else if (m_mode == RegisterMode.RegisterModeSpatialNotifications)
          chkRegister.Text = ESRI.ArcGIS.JTXExt.Properties.Resources.RegisterDatasetForNotifications;
      }
    }
    /// <summary>
    /// A new registration opens the dataset as an object class, while an existing one is edited in
    /// place and persisted with Store. The spatial branch below has the same shape but goes through
    /// the spatial notification manager.
    /// </summary>
    private void cmdSave_Click(object sender, EventArgs e)
    {
      if (m_mode == RegisterMode.RegisterModeTransactions)
      {
        if (chkRegister.Checked)
        {
          if (m_pRegLayerInfo == null)
          {
            IName theName = (IName)m_pDSName;
            IObjectClass theObjectClass = (IObjectClass)theName.Open();
            IJTXConfigurationEdit2 pConfigEdit = (IJTXConfigurationEdit2)m_pDatabase.ConfigurationManager;
            m_pRegLayerInfo = pConfigEdit.RegisterLayerForTransactions2(theObjectClass, cboGFID.Text, m_dataWSID, rbAllDBs.Checked, true, true);
          }
          else
          {
            IJTXRegisteredLayerEdit layerEdit = (IJTXRegisteredLayerEdit)m_pRegLayerInfo;
            layerEdit.UseForAllDataWorkspaces = rbAllDBs.Checked;
            layerEdit.GFIDColumn = cboGFID.Text;
            layerEdit.Store();
          }
        }
        else
        {
          // Unchecking with nothing registered does nothing, and the field stays null so the
          // dialog reports Cancel.
          if (m_pRegLayerInfo != null)
          {
            //unregister the layer
            IJTXConfigurationEdit2 pConfigEdit = (IJTXConfigurationEdit2)m_pDatabase.ConfigurationManager;
            pConfigEdit.UnRegisterLayerForTransactions2(m_pRegLayerInfo);
            m_pRegLayerInfo = null;
          }
        }
      }
      else
      {
        if (chkRegister.Checked)
        {
          if (m_pRegLayerInfo == null)
          {
            IName theName = (IName)m_pDSName;
            IObjectClass theObjectClass = (IObjectClass)theName.Open();
            IJTXSpatialNotificationManager pManager = ((IJTXDatabase2)m_pDatabase).SpatialNotificationManager;
            m_pRegLayerInfo = pManager.RegisterLayerForSpatialNotification(theObjectClass, cboGFID.Text, m_dataWSID, rbAllDBs.Checked, true, true);
          }
          else
          {
            IJTXRegisteredLayerEdit layerEdit = (IJTXRegisteredLayerEdit)m_pRegLayerInfo;
            layerEdit.UseForAllDataWorkspaces = rbAllDBs.Checked;
            layerEdit.GFIDColumn = cboGFID.Text;
            layerEdit.Store();
          }
        }
        else
        {
          if (m_pRegLayerInfo != null)
          {
            //unregister the layer
            IJTXSpatialNotificationManager pManager = ((IJTXDatabase2)m_pDatabase).SpatialNotificationManager;
            pManager.UnRegisterLayerForSpatialNotification(m_pRegLayerInfo);
            m_pRegLayerInfo = null;
          }
        }
      }
      // OK means a registration exists after the save, whether new, updated or untouched. For
      // example, unregistering a layer yields Cancel with a null output.
      DialogResult = m_pRegLayerInfo == null ? DialogResult.Cancel : DialogResult.OK;
      this.Close();
    }

    /// <summary>
    /// Blocks until the form closes, then returns the final registration through pOutLayerInfo,
    /// which is null once the layer was unregistered.
    /// </summary>
    public new DialogResult ShowDialog(IJTXDatabase pDatabase, IDatasetName pDSName, string dataWSID, IJTXRegisteredLayerInfo2 pRegLayerInfo, out IJTXRegisteredLayerInfo2 pOutLayerInfo)
    {
      m_pDatabase = pDatabase;
      m_pDSName = pDSName;
      m_pRegLayerInfo = pRegLayerInfo;
      m_dataWSID = dataWSID;

      //populate the combobox
      IName theName = (IName)m_pDSName;
      IObjectClass theObjectClass = (IObjectClass)theName.Open();
      cboGFID.Items.Clear();
      for (int i = 0; i < theObjectClass.Fields.FieldCount; i++)
        cboGFID.Items.Add(theObjectClass.Fields.get_Field(i).Name);
      // check to see if there is a LayerInfo, and the column exists on the featureclass
      if (m_pRegLayerInfo != null && cboGFID.Items.Contains(m_pRegLayerInfo.GFIDColumn))
      {
        cboGFID.SelectedItem = m_pRegLayerInfo.GFIDColumn;
        chkRegister.Checked = true;
      }
      else
      {
        //always select the first field in the list so there is a valid selected
        //item no matter if the check is on or off.
        cboGFID.SelectedIndex = 0;
        // A registration whose stored column is no longer among the fields also lands here, so the
        // checkbox starts unchecked even though m_pRegLayerInfo is not null.
        chkRegister.Checked = false;
      }
      // Assigning Checked its current value raises no CheckedChanged, so the handler is called
      // directly to match the group box's enabled state to the checkbox.
      chkRegister_CheckedChanged(this, new System.EventArgs());
      // With no registration, the radio buttons default to all data workspaces.
      if (m_pRegLayerInfo == null || m_pRegLayerInfo.UseForAllDataWorkspaces)
      {
        rbAllDBs.Checked = true;
        rbCurrentDB.Checked = false;
      }
      else
      {
        rbCurrentDB.Checked = true;
        rbAllDBs.Checked = false;
      }
      this.ShowDialog();
      pOutLayerInfo = m_pRegLayerInfo;
      return this.DialogResult;
    }

    /// <summary>
    /// Closes without touching the registration. The result still reflects whether one exists, so
    /// closing on a registered layer returns OK.
    /// </summary>
    private void cmdClose_Click(object sender, EventArgs e)
    {
      DialogResult = m_pRegLayerInfo == null ? DialogResult.Cancel : DialogResult.OK;
      this.Close();
    }

    private void chkRegister_CheckedChanged(object sender, EventArgs e)
    {
      grpRegProps.Enabled = chkRegister.Checked;
    }

    #region disposing
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// cboGFID is a drop-down list, so its Text is the selected field name, which the save handler
    /// passes as the GFID column. The form has no control box, so its two buttons are the on-screen
    /// way to close it.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationProperties));
            this.cmdSave = new System.Windows.Forms.Button();
            this.chkRegister = new System.Windows.Forms.CheckBox();
            this.grpRegProps = new System.Windows.Forms.GroupBox();
            this.rbCurrentDB = new System.Windows.Forms.RadioButton();
            this.rbAllDBs = new System.Windows.Forms.RadioButton();
            this.cboGFID = new System.Windows.Forms.ComboBox();
            this.lblGFID = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.grpRegProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdSave
            // 
            resources.ApplyResources(this.cmdSave, "cmdSave");
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // chkRegister
            // 
            resources.ApplyResources(this.chkRegister, "chkRegister");
            this.chkRegister.Name = "chkRegister";
            this.chkRegister.UseVisualStyleBackColor = true;
            this.chkRegister.CheckedChanged += new System.EventHandler(this.chkRegister_CheckedChanged);
            // 
            // grpRegProps
            // 
            this.grpRegProps.Controls.Add(this.rbCurrentDB);
            this.grpRegProps.Controls.Add(this.rbAllDBs);
            this.grpRegProps.Controls.Add(this.cboGFID);
            this.grpRegProps.Controls.Add(this.lblGFID);
            resources.ApplyResources(this.grpRegProps, "grpRegProps");
            this.grpRegProps.Name = "grpRegProps";
            this.grpRegProps.TabStop = false;
            // 
            // rbCurrentDB
            // 
            resources.ApplyResources(this.rbCurrentDB, "rbCurrentDB");
            this.rbCurrentDB.Name = "rbCurrentDB";
            this.rbCurrentDB.TabStop = true;
            this.rbCurrentDB.UseVisualStyleBackColor = true;
            // 
            // rbAllDBs
            // 
            resources.ApplyResources(this.rbAllDBs, "rbAllDBs");
            this.rbAllDBs.Checked = true;
            this.rbAllDBs.Name = "rbAllDBs";
            this.rbAllDBs.TabStop = true;
            this.rbAllDBs.UseVisualStyleBackColor = true;
            // 
            // cboGFID
            // 
            this.cboGFID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGFID.FormattingEnabled = true;
            resources.ApplyResources(this.cboGFID, "cboGFID");
            this.cboGFID.Name = "cboGFID";
            // 
            // lblGFID
            // 
            resources.ApplyResources(this.lblGFID, "lblGFID");
            this.lblGFID.Name = "lblGFID";
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // RegistrationProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.grpRegProps);
            this.Controls.Add(this.chkRegister);
            this.Controls.Add(this.cmdSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RegistrationProperties";
            this.ShowIcon = false;
            this.grpRegProps.ResumeLayout(false);
            this.grpRegProps.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
  }
}
