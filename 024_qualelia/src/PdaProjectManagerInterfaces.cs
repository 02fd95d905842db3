namespace qualelia
{
	public interface IPdaProjectManager
	{
		string GetProjectName();
		void OpenProject(string projectName);
		void SaveProject(string projectName);
	}
	public interface IPdaProjectManager2 : IPdaProjectManager
	{
		string[] GetUsersInProject(string projectName, out bool bUserManagementIncluded, out bool bSACIncluded);
		void OpenProject(string projectName, string[] userLayouts, bool bLoadUserManagement, bool bLoadSAC);
		void SaveProject(string projectName, bool bIncludeUserLayouts, bool bIncludeUserManagement, bool bIncludeSAC);
	}
	public interface IPdaProjectManager3 : IPdaProjectManager2
	{
		void NewProject(bool bClearUserLayouts, bool bClearUserManagement, bool bClearSAC);
	}
#if !OPCUA_ONLY
	public interface IPdaProjectManager4 : IPdaProjectManager3
	{
		PdaProjectInformation GetProjectInformation(string projectName);
		void OpenProject(string projectName, PdaProjectOptions options);
		void SaveProject(string projectName, PdaProjectOptions options);
	}
	public interface IPdaProjectManager5 : IPdaProjectManager4
	{
		PdaProjectSettings GetCurrentProjectSettings();

	}
#endif
}
