/*
 * Keeps a local folder of XML configuration templates in step with the server's template folder,
 * and does so lazily on the first path request. GetTemplatePath runs a one-time synchronization
 * that creates the local folder, gets a file handler from the server manager, lists the server's
 * *.xml files and compares them by name and UTC write time with the local files. Any difference
 * clears the folder and downloads the whole server list through a dialog. An empty server list
 * just empties the folder. GetTemplate returns null.
 */
using System;

internal class ConfigTemplateProvider : IConfigTemplateProvider
{
    private bool initialized;
    private string templateDirectory;

    public ConfigTemplateProvider()
    {
        this.initialized = false;
        this.templateDirectory = qualelia.Utility.ClientPath.GetAbsolutePath("ConfigTemplates");
    }

    public string GetTemplatePath(string name)
    {
        // SynchronizeTemplates sets the flag first, so it runs at most once per instance, even
        // when it fails or returns early.
        if (!this.initialized)
        {
            this.SynchronizeTemplates();
        }

        // The path is returned whether or not synchronization succeeded, so the file may not
        // exist; e.g. name "Foo" gives "<templateDirectory>\Foo.xml".
        return System.IO.Path.Combine(this.templateDirectory, name + ".xml");
    }

    public System.Xml.XmlNode GetTemplate(string name, int type)
    {
        return null;
    }

    private void SynchronizeTemplates()
    {
        this.initialized = true;

        try
        {
            if (!System.IO.Directory.Exists(this.templateDirectory))
                System.IO.Directory.CreateDirectory(this.templateDirectory);
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(string.Format("Error creating configuration templates directory: {0}\r\n{1}", this.templateDirectory, ex.Message));
            return;
        }

        // If the manager is not an IPdaServerManager2 or has no file handler, the local folder is
        // left as it is.
        qualelia.IPdaServerManager2 manager = MainForm.Instance.ServerManager as qualelia.IPdaServerManager2;
        if (manager == null)
            return;

        qualelia.IPdaServerFiles client = manager.GetServerSideFileHandler();
        if (client == null)
            return;

        qualelia.ServerFileInfo[] templateList = client.GetFilesInfo("%serverpath%ConfigTemplates", "*.xml");
        if (templateList == null || templateList.Length == 0)
        {
            // When the server has no templates, local copies are removed so none remain stale.
            ClearTemplates();
            return;
        }

        // compare file sets

        bool ok = true;
        qualelia.ServerFileInfo[] localList = GetLocalTemplates();

        // Sets match only when the counts are equal and every server file name finds a local name
        // (case-insensitive) with an identical UTC write time.
        if (localList.Length == templateList.Length)
        {
            for (int i = 0; i < templateList.Length; i++)
            {
                string fileName = System.IO.Path.GetFileName(templateList[i].LocalFileName);
                bool found = false;

                for (int j = 0; j < localList.Length; j++)
                {
                    if (string.Compare(localList[j].LocalFileName, fileName, true) == 0)
                    {
                        if (localList[j].LastWriteTimeUtc == templateList[i].LastWriteTimeUtc)
                        {
                            found = true;
                        }
                        // The loop stops at the first name match, so a matching name with a
                        // different time leaves found false and forces a download.
                        break;
                    }
                }

                if (!found)
                {
                    ok = false;
                    break;
                }
            }
        }
        else
        {
            ok = false;
        }

        if (!ok)
        {
            this.DownloadTemplates(client, templateList);
        }
    }

    private void ClearTemplates()
    {
        try
        {
            // Deletes recursively, then recreates the folder empty; errors are swallowed, so the
            // folder may be left partly deleted or missing.
            System.IO.Directory.Delete(this.templateDirectory, true);
            System.IO.Directory.CreateDirectory(this.templateDirectory);
        }
        catch (Exception)
        {
        }
    }

    private qualelia.ServerFileInfo[] GetLocalTemplates()
    {
        qualelia.ServerFileInfo[] result;

        try
        {
            // Only top-level files are read. The directory prefix plus its separator is stripped,
            // e.g. "<dir>\a.xml" becomes "a.xml". Any IO error yields an empty list, which forces
            // a download.
            string[] files = System.IO.Directory.GetFiles(this.templateDirectory);
            result = new qualelia.ServerFileInfo[files.Length];

            for (int i = 0; i < files.Length; i++)
            {
                result[i] = new qualelia.ServerFileInfo(
                    files[i].Remove(0, this.templateDirectory.Length + 1),
                    System.IO.File.GetLastWriteTimeUtc(files[i]),
                    0L);
            }
        }
        catch (Exception)
        {
            result = new qualelia.ServerFileInfo[0];
        }

        return result;
    }

    protected void DownloadTemplates(qualelia.IPdaServerFiles client, qualelia.ServerFileInfo[] files)
    {
        this.ClearTemplates();

        using (iomb dlg = new iomb(files, this.templateDirectory, client))
        {
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                // If the dialog does not end with OK, whatever it wrote is removed, so a partial
                // set is never later taken as current.
                this.ClearTemplates();
            }
        }
    }
}
