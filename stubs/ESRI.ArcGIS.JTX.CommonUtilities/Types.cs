// Stand-in for the job library's common constants: option keys, privilege, activity-type and
// notification names, which the job database's configuration uses as given.
using System;

namespace ESRI.ArcGIS.JTX.CommonUtilities
{
  public static class Constants
  {
    public static readonly DateTime NullDate = new DateTime(1899, 12, 30);
    public const string ACTTYPE_ASSIGN_JOB = "ACTTYPE_ASSIGN_JOB";
    public const string ACTTYPE_UPDATE_EXT_PROPS = "ACTTYPE_UPDATE_EXT_PROPS";
    public const string ACTTYPE_UPDATE_PROPS = "ACTTYPE_UPDATE_PROPS";
    public const string AOI_FACTOR_KEY = "AOI_FACTOR_KEY";
    public const string CHANGE_USER_KEY = "CHANGE_USER_KEY";
    public const string CHANGE_VERSION_KEY = "CHANGE_VERSION_KEY";
    public const string CLIP_TO_AOI_KEY = "CLIP_TO_AOI_KEY";
    public const string ENABLED_WMX_EXT_KEY = "ENABLED_WMX_EXT_KEY";
    public const string EXECUTE_GUID_KEY = "EXECUTE_GUID_KEY";
    public const string FIRE_EVENTS_KEY = "FIRE_EVENTS_KEY";
    public const string JOB_ID_KEY = "JOB_ID_KEY";
    public const string JTX_PROPERTY_ABORT_POST_UNREG_LAYERS = "JTX_PROPERTY_ABORT_POST_UNREG_LAYERS";
    public const string JTX_PROPERTY_SEND_SPAT_NOTIF_CUSTOM_POST = "JTX_PROPERTY_SEND_SPAT_NOTIF_CUSTOM_POST";
    public const string JTX_PROPERTY_TRANSACTION_SNAPSHOT = "JTX_PROPERTY_TRANSACTION_SNAPSHOT";
    public const string LOCALMACHINE_JTX_KEY = "LOCALMACHINE_JTX_KEY";
    public const string NOTIF_EX_PROPS_UPDATED = "NOTIF_EX_PROPS_UPDATED";
    public const string NOTIF_JOB_ASSIGNED = "NOTIF_JOB_ASSIGNED";
    public const string NOTIF_NOTES_UPDATED = "NOTIF_NOTES_UPDATED";
    public const string NOTIF_PROPS_UPDATED = "NOTIF_PROPS_UPDATED";
    public const string OVERRIDE_ASSIGNED_MODE = "OVERRIDE_ASSIGNED_MODE";
    public const string OVERRIDE_ASSIGNED_MODE_MANU = "OVERRIDE_ASSIGNED_MODE_MANU";
    public const string PRIV_ASSIGN_ANY_JOB = "PRIV_ASSIGN_ANY_JOB";
    public const string PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS = "PRIV_CAN_ADD_COMMENTS_FOR_HELD_JOBS";
    public const string PRIV_CAN_CHANGE_JOB_OWNER = "PRIV_CAN_CHANGE_JOB_OWNER";
    public const string PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS = "PRIV_CAN_UPDATE_PROPS_FOR_HELD_JOBS";
    public const string PRIV_GROUP_JOB_ASSIGN = "PRIV_GROUP_JOB_ASSIGN";
    public const string PRIV_INDIVIDUAL_JOB_ASSIGN = "PRIV_INDIVIDUAL_JOB_ASSIGN";
    public const string PRIV_MANAGE_DATA_WORKSPACE = "PRIV_MANAGE_DATA_WORKSPACE";
    public const string PRIV_MANAGE_EXT_PROPS = "PRIV_MANAGE_EXT_PROPS";
    public const string PRIV_MANAGE_VERSION = "PRIV_MANAGE_VERSION";
    public const string PRIV_UPDATE_PROPS = "PRIV_UPDATE_PROPS";
    public const string REPOINT_KEY = "REPOINT_KEY";
    public const string SHARED_FOLDER_KEY = "SHARED_FOLDER_KEY";
    public const string SHOW_AOI_KEY = "SHOW_AOI_KEY";
    public const string STORE_MAPS_KEY = "STORE_MAPS_KEY";
    public const string STORE_TA_HISTORY_KEY = "STORE_TA_HISTORY_KEY";
    public const string TA_WORKFLOWS_KEY = "TA_WORKFLOWS_KEY";
    public const string ZOOM_TO_AOI_KEY = "ZOOM_TO_AOI_KEY";
  }
}
