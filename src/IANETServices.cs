using System;
using System.IO;
using Microsoft.Win32;
using IANETLib;

namespace IANETExport
{

    /// <summary>
    /// Useful miscellaneous methods for the IANETExport project.
    /// </summary>
	sealed class IANETServices
	{
        IANETServices()
		{
		}

        /// <summary>
        /// Open up the IA Project file at the path indicated by the 'path' argument.  If it
        /// is corrupted an exception will be thrown.
        /// </summary>
        internal static Project OpenProject(string path)
        {
            // The path is expanded to an absolute one before it is handed to the COM application.
            string fullProjectPath = new FileInfo(path).FullName;
            // get the IANET application
            Application app = new ApplicationClass();
            Project project = app.OpenProject(ref fullProjectPath);
            // A null project is turned into an exception, so callers never receive null.
            if(project == null)
                throw new Exception(Messages.Get("Error.Export.OpenFileReadWrite") + " " + fullProjectPath);
            return project;
        }

        /// <summary>
        /// Get the root installation directory of the InstallAnywhere distribution.
        /// </summary>
        internal static string ApplicationDirectory 
        {
            // Checks the Program Files location first, then the parent of the registry's
            // TemplateFolder. It throws if IACabinet.dll is in neither place.
            get 
            {
                string libraryName = "IACabinet.dll";

                // Default the installation path to the Program Files directory.
                FileInfo testFileLocation = new FileInfo( Environment.ExpandEnvironmentVariables("%ProgramFiles%\\BradaZo InstallAnywhere.NET") + "\\" +libraryName);

                // If the file doesn't exist in the Program Files directory, see if the registry indicates
                // that there is a product there. If so, use that.
                if (!testFileLocation.Exists)
                {
                    // Default to the template folder minus 'templates'
                    String templateFolder;
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\BradaZo\\InstallAnywhere.NET\\General"))
                        // A missing key or missing value both leave templateFolder null, which skips
                        // the registry fallback.
                        templateFolder = key == null ? null : (String)key.GetValue("TemplateFolder");
                    if (templateFolder != null)
                    {
                        DirectoryInfo dir = new DirectoryInfo(templateFolder);
                        // The library is expected one level above the template folder.
                        testFileLocation = new FileInfo(dir.Parent.FullName + "\\" + libraryName);
                    }
                }

                // If the file still doesn't exist, throw a message that InstallAnywhere.NET isn't installed.
                if (!testFileLocation.Exists)
                    throw new Exception(Messages.Get("Error.Export.MissingIANET"));      
    
                return testFileLocation.Directory.FullName;
            }
        }
	}
}
