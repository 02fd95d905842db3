/*
 * Adds typed accessors to the partial Resources class. Each property is computed on every read,
 * not cached: it asks ResourceManager for its key in resourceCulture, so a change of
 * resourceCulture shows on the next read. Strings come from GetString, which returns null for a
 * key the resource set lacks. Images come from GetObject with a cast, so a missing entry gives
 * null and an entry of another type throws InvalidCastException on the cast.
 */
namespace qualelia.Client.Properties
{
	/// <summary>
	/// Texts of the user rights page (PdaUserRightsControl: names and details of the rights; perm_m and
	/// perm_h format a time in minutes and hours), the tree images of SignalTree, the remove tool image
	/// and the image strip of the archiver status list.
	/// </summary>
	partial class Resources
	{
		/// <summary>
		/// Each property name equals the key string it passes; renaming one without the other makes
		/// the property read another entry or none. Rights come as a name key and a description key
		/// with the same stem, as perm_AdminHdRights and perm_AdminHdRightsDetails.
		/// </summary>
		internal static string perm_AdminHdRights => ResourceManager.GetString("perm_AdminHdRights", resourceCulture);
		internal static string perm_AdminHdRightsDetails => ResourceManager.GetString("perm_AdminHdRightsDetails", resourceCulture);
		internal static string perm_AssignClientToCpu => ResourceManager.GetString("perm_AssignClientToCpu", resourceCulture);
		internal static string perm_AssignClientToCpuAll => ResourceManager.GetString("perm_AssignClientToCpuAll", resourceCulture);
		/// <summary>
		/// The description suffix is Detail for some rights and Details for others, as
		/// perm_AssignmentExpertDetail against perm_AdminHdRightsDetails; a new key must copy the
		/// exact spelling of its resource entry.
		/// </summary>
		internal static string perm_AssignmentExpert => ResourceManager.GetString("perm_AssignmentExpert", resourceCulture);
		internal static string perm_AssignmentExpertDetail => ResourceManager.GetString("perm_AssignmentExpertDetail", resourceCulture);
		/// <summary>
		/// perm_CanToggle stands alone without a Detail partner, like the later perm_On, perm_Off
		/// and perm_OnOff keys.
		/// </summary>
		internal static string perm_CanToggle => ResourceManager.GetString("perm_CanToggle", resourceCulture);
		internal static string perm_ClientIndependent => ResourceManager.GetString("perm_ClientIndependent", resourceCulture);
		internal static string perm_ClientIndependentDetail => ResourceManager.GetString("perm_ClientIndependentDetail", resourceCulture);
		internal static string perm_ClientRight20 => ResourceManager.GetString("perm_ClientRight20", resourceCulture);
		internal static string perm_ClientRight21 => ResourceManager.GetString("perm_ClientRight21", resourceCulture);
		internal static string perm_EditCurrentControllers => ResourceManager.GetString("perm_EditCurrentControllers", resourceCulture);
		internal static string perm_HdConfig => ResourceManager.GetString("perm_HdConfig", resourceCulture);
		internal static string perm_HdConfigDetail => ResourceManager.GetString("perm_HdConfigDetail", resourceCulture);
		internal static string perm_LayoutDirectoryManagement => ResourceManager.GetString("perm_LayoutDirectoryManagement", resourceCulture);
		internal static string perm_Layouts => ResourceManager.GetString("perm_Layouts", resourceCulture);
		internal static string perm_Login => ResourceManager.GetString("perm_Login", resourceCulture);
		internal static string perm_LoginDetail => ResourceManager.GetString("perm_LoginDetail", resourceCulture);
		internal static string perm_LostHdSignals => ResourceManager.GetString("perm_LostHdSignals", resourceCulture);
		internal static string perm_ManualIECAssignment => ResourceManager.GetString("perm_ManualIECAssignment", resourceCulture);
		internal static string perm_MonitoringAlways => ResourceManager.GetString("perm_MonitoringAlways", resourceCulture);
		internal static string perm_MonitoringAlwaysDetails => ResourceManager.GetString("perm_MonitoringAlwaysDetails", resourceCulture);
		/// <summary>
		/// perm_Off and perm_On each have a CanToggle variant under its own key; perm_OnOff has
		/// none.
		/// </summary>
		internal static string perm_Off => ResourceManager.GetString("perm_Off", resourceCulture);
		internal static string perm_OffCanToggle => ResourceManager.GetString("perm_OffCanToggle", resourceCulture);
		internal static string perm_On => ResourceManager.GetString("perm_On", resourceCulture);
		internal static string perm_OnCanToggle => ResourceManager.GetString("perm_OnCanToggle", resourceCulture);
		internal static string perm_OnOff => ResourceManager.GetString("perm_OnOff", resourceCulture);
		internal static string perm_PdaMenus => ResourceManager.GetString("perm_PdaMenus", resourceCulture);
		internal static string perm_PdaTools => ResourceManager.GetString("perm_PdaTools", resourceCulture);
		internal static string perm_PostTrigger => ResourceManager.GetString("perm_PostTrigger", resourceCulture);
		internal static string perm_PostTriggerDetail => ResourceManager.GetString("perm_PostTriggerDetail", resourceCulture);
		internal static string perm_RecordScreenshot => ResourceManager.GetString("perm_RecordScreenshot", resourceCulture);
		internal static string perm_SignalManagement => ResourceManager.GetString("perm_SignalManagement", resourceCulture);
		internal static string perm_StreamAcquisition => ResourceManager.GetString("perm_StreamAcquisition", resourceCulture);
		internal static string perm_Trigger => ResourceManager.GetString("perm_Trigger", resourceCulture);
		internal static string perm_TriggerDetail => ResourceManager.GetString("perm_TriggerDetail", resourceCulture);
		internal static string perm_ViewBatchInfo => ResourceManager.GetString("perm_ViewBatchInfo", resourceCulture);
		internal static string perm_disabled => ResourceManager.GetString("perm_disabled", resourceCulture);
		/// <summary>
		/// perm_h and perm_m are read like every other string here; any formatting of a time with
		/// them happens where their text is used, not in this class.
		/// </summary>
		internal static string perm_h => ResourceManager.GetString("perm_h", resourceCulture);
		internal static string perm_m => ResourceManager.GetString("perm_m", resourceCulture);

		/// <summary>
		/// The tree icons are read with GetObject and cast to Icon, so each call returns whatever
		/// the ResourceManager hands back for PdaIcon or HdIcon in resourceCulture.
		/// </summary>
		internal static System.Drawing.Icon PdaIcon => (System.Drawing.Icon)ResourceManager.GetObject("PdaIcon", resourceCulture);
		internal static System.Drawing.Icon HdIcon => (System.Drawing.Icon)ResourceManager.GetObject("HdIcon", resourceCulture);
		internal static System.Drawing.Bitmap removeTool => (System.Drawing.Bitmap)ResourceManager.GetObject("removeTool", resourceCulture);
		/// <summary>
		/// ArchiverStatusImages is a single Bitmap; cutting it into the separate status images of
		/// the list is left to the code that uses it.
		/// </summary>
		internal static System.Drawing.Bitmap ArchiverStatusImages => (System.Drawing.Bitmap)ResourceManager.GetObject("ArchiverStatusImages", resourceCulture);
	}
}

// PdaUserRightsControl and CurrentUserRightsControl import this namespace; no type of it is used yet.
namespace qualelia.Classes { internal static class NamespaceMarker { } }
