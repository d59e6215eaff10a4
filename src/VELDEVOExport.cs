using System;
using System.IO;
using System.Xml.Serialization;

namespace IANETExport
{
    /// <summary>
    /// The Export class for VELDEVO files. 
    /// The class is responsible for taking an installer project object
    /// represented in the VELDEVO model and exporting all the information
    /// in this object model to an InstallAnywhere project.
    /// 
    /// To accomplish this task, this class will
    /// (1) create a VELDEVO model.
    /// (2) Remove the current VELDEVO elements in the InstallAnywhere project.
    /// (3) Export the VELDEVO info into the InstallAnywhere project.
    /// </summary>
    internal sealed partial class VELDEVOExport
	{
		VELDEVOMap features;
        VELDEVOMap relationships;
        VELDEVOMap directories;
        
		IANETLib.Project     netProject;
        VELDEVOInstaller iaInstaller;
        
		String veldevoPath;
        String iaxPath;
        String outPath;
        
        bool tr = true;
        
		public VELDEVOExport(String IAXPath, String VELDEVOPath, String OutPath)
		{
            iaxPath = IAXPath;
            veldevoPath = VELDEVOPath;
            outPath = OutPath;
			// The template is copied only when the output path differs. If the two paths are the
			// same, the template itself is changed in place.
			if(!outPath.Equals(iaxPath))
			{
				File.Copy(iaxPath, outPath, true);
				// Clears attributes such as read-only that were copied along with the template, so
				// that the project can be saved.
				File.SetAttributes(outPath, System.IO.FileAttributes.Normal);
			}
			
			XmlSerializer s = new XmlSerializer(typeof(VELDEVOInstaller));
            using(FileStream fs = new FileStream(veldevoPath, FileMode.Open))
                iaInstaller = (VELDEVOInstaller) s.Deserialize(fs);

            netProject = IANETServices.OpenProject(outPath);
            // Building a map throws if its section is absent, because VELDEVOMap reads the
            // array's Length.
            relationships = new VELDEVOMap(iaInstaller.RelationshipsSection);
            features = new VELDEVOMap(iaInstaller.FeaturesSection);
            directories = new VELDEVOMap(iaInstaller.DirectoriesSection);

        }
		
		/// <summary>
		/// Old elements are removed before anything is added. Features and directories are exported
		/// before files, and the project is saved last.
		/// </summary>
		public void Export()
		{
            RemoveVELDEVOElements();
            ExportInstallerInfo();
            ExportFeatures();
            ExportDirectories();
		    ExportFiles();
            ExportActions();
		    SaveProject(netProject);
        }


        /* ------------------ Removing VELDEVO Elements ----------------------------------*/

                
		/// <summary>
        /// Starting point for the removal of VELDEVO elements from the IANET project.  It will
        /// remove VELDEVO elements in the order of
        /// (1) Files
        /// (2) Directories
        /// (3) Features
        /// <seealso cref="Export"/>
		/// </summary>
		internal void RemoveVELDEVOElements()
        {
            // Files go first, then directories, then features, so that dependents are removed
            // before the items they refer to.
            RemoveVELDEVOFiles();
            RemoveVELDEVODirectories();
            RemoveVELDEVOFeatures();

        }
        
        /* Returns a collection of IANET IDs for all of the elements
           in thie IANETEnumerator for which their Names are legitimate
           VELDEVO identifiers. */
        private System.Collections.Specialized.StringCollection GetIANETIDsOfVELDEVOElements(IANETEnumerator enumerator)
        {
            System.Collections.Specialized.StringCollection veldevoIdentifiers = new System.Collections.Specialized.StringCollection();
            // Only IDs are collected during the walk. Removing items while enumerating would
            // invalidate the enumerator.
            foreach(Object ianetElement in enumerator)
            {
                String name = null;
                    
                if(ianetElement is IANETLib.File)
                    name = ((IANETLib.File)ianetElement).Name;
                if(ianetElement is IANETLib.Directory)
                    name = ((IANETLib.Directory)ianetElement).Name;
                if(ianetElement is IANETLib.Feature)
                    name = ((IANETLib.Feature)ianetElement).Name;
                    
                // Throws if an element of some other type leaves name null, because IsValid reads
                // name.Length.
                if(VELDEVOIdentifier.IsValid(name))
                {
                    String id = null;    
                    if(ianetElement is IANETLib.File)
						id = ((IANETLib.File)ianetElement).ID;
					if(ianetElement is IANETLib.Directory)
						id = ((IANETLib.Directory)ianetElement).ID;
					if(ianetElement is IANETLib.Feature)
						id = ((IANETLib.Feature)ianetElement).ID;
                    veldevoIdentifiers.Add(id);
                }
            }
        
            return veldevoIdentifiers;
        }
        
        /* Remove all files that have a name that is a VELDEVO identifier. */
		private void RemoveVELDEVOFiles()
		{
            System.Collections.Specialized.StringCollection veldevoFileIDs = GetIANETIDsOfVELDEVOElements( new IANETFileEnumerator(netProject.Files) );
                
            foreach(String veldevoFileID in veldevoFileIDs)
            {
                Object fileIDObject = veldevoFileID;
                netProject.Files.Remove( ref fileIDObject );
            }
		}

        /* Remove all directories that have a name that is a VELDEVO identifier. */
		private void RemoveVELDEVODirectories()
		{
            System.Collections.Specialized.StringCollection veldevoDirectoryIDs = GetIANETIDsOfVELDEVOElements( new IANETDirectoryEnumerator(netProject.Directories) );
                
            foreach(String veldevoDirectoryID in veldevoDirectoryIDs)
            {
                Object dirIDObject = veldevoDirectoryID;
                netProject.Directories.Remove( ref dirIDObject );
            }
		}

        /* Remove all features that have a name that is a VELDEVO identifier. */
        private void RemoveVELDEVOFeatures()
		{
            System.Collections.Specialized.StringCollection veldevoFeaturesIDs = GetIANETIDsOfVELDEVOElements( new IANETFeatureEnumerator(netProject.Features) );
                
            foreach(String veldevoFeatureID in veldevoFeaturesIDs)
            {
                Object featIDObject = veldevoFeatureID;
                netProject.Features.Remove( ref featIDObject );
            }
		}

        /// <summary>
        /// Save the InstallAnywhere project using the IANETLib API.  An application error
        /// will occur if the IA API is unable to save the InstallAnywhere .iax XMl file.
        /// </summary>
		void SaveProject(IANETLib.Project project)
        {
            try
            {
    		    project.Save();
            }
            catch( System.Runtime.InteropServices.COMException e )
            {
                throw new Exception( Messages.Get("Error.Export.SaveProject") + " " + outPath + "\n" +
                                     Messages.Get("Error.Export.TemplateCorrupted") + " " + iaxPath + "\n" +
                                     Messages.Get("Error.OriginalException") + " " + e.Message );
            }
        }


        /// <summary>
        /// Exports installer information like the product name
        /// and product vendor name to the generated InstallAnywhere project.
        /// </summary>
        private void ExportInstallerInfo()
        {
            if( StringServices.IsNotUndefinedOrBlank(iaInstaller.ProductName) )
                netProject.ProductName = iaInstaller.ProductName;
            if( StringServices.IsNotUndefinedOrBlank(iaInstaller.VendorName) )
                netProject.Manufacturer = iaInstaller.VendorName;
        }
		
		/* Convert the VELDEVO representations of actions into the various actions that are supported
         * in InstallAnywhere. */
		private void ExportActions()
		{
			// Throws if the ActionsSection element is missing. Actions other than SpeedFolderType
			// are skipped.
			for(int i=0; i<iaInstaller.ActionsSection.actions.Length; i++)
			{
                ActionType iaAction = iaInstaller.ActionsSection.actions[i];
				if( iaAction is SpeedFolderType )
					ExportSpeedFolder((SpeedFolderType) iaAction);
			}
		}
		
		/// <summary>
		/// Utiltiy for joining a list of patterns into a single string,
		/// separated by "; ".
		/// </summary>
		private String interpretPattern(String[] pats)
		{
			String ret = "";
			if(pats == null) return ret;
				
			// For example, {"*.txt", "*.log"} gives "*.txt; *.log", and a null array gives "".
			for(int i=0; i<pats.Length; i++)
			    ret = ret+ (i > 0 ? "; " : "")+ pats[i];
				
			return ret;
		}

		/// <summary>
		/// Export of the directories in the VELDEVO model.  This includes
		/// (1) creating the flat IANETLib Directories and then
		/// (2) building the hierarchy of these directories.
		/// </summary>
        private void ExportDirectories()
        {
            // All directories must exist before the hierarchy can link them.
            AddDirectories();
            BuildDirectoryHierarchy();
        }
        
        /* Is the parent of this given PathElementType a root directory 
           supported by the IANETLibrary. */
        private Boolean HasUnsupportedRootDirectory(PathElementType path)
        {
            return ( GetRootIANETDirectory(path) == null );
        }
		
		/* Acquire the IANETLib.Directory that is the parent of the specified VELDEVO PathElementType. */
		private IANETLib.Directory GetRootIANETDirectory(PathElementType path)
		{
		   // Follows directoryRef links until it reaches a pathRef or simple root. A reference
		   // cycle would loop forever, and a missing ID throws.
		   while (path.pathList[0].ItemElementName == ItemChoiceType.directoryRef)
		   {
              String veldevoDirectoryID = path.pathList[0].Item;
              DirectoryType veldevoDirectory = (DirectoryType) (directories[veldevoDirectoryID]);
              if(veldevoDirectory == null) throw new Exception( Messages.Get("Error.Export.MissingVELDEVODirectory") + " " + veldevoDirectoryID );
              path = veldevoDirectory.destinationPath;
           }
           return GetIANETDirectory(path);
        }
        
        /* Translate a VELDEVO PathElementType into the corresponding IANETLib.Directory. */
		private IANETLib.Directory GetIANETDirectory(PathElementType path)
		{
		    Object ianetDirectoryIDObject = null;
			// Only pathList[0] is looked at. An empty pathList throws here.
			if(path.pathList[0].ItemElementName == ItemChoiceType.directoryRef)
			    ianetDirectoryIDObject = path.pathList[0].Item;
			else if(path.pathList[0].ItemElementName == ItemChoiceType.pathRef)
                ianetDirectoryIDObject = IANETDirectories.GetIDFromMagicFolder(path.pathList[0].Item);
            else
            {
				/* Do doFolderAsProperty if our source path is defined
				   as a 'simple' path. */
                doFolderAsProperty(path);
                ianetDirectoryIDObject = path.pathList[0].Item;
            }

            // A null ID, such as one from an unmapped magic folder, yields null instead of a COM
            // lookup. HasUnsupportedRootDirectory relies on that null.
            return ( ianetDirectoryIDObject == null ? null : netProject.Directories.Item( ref ianetDirectoryIDObject ) );
		}
	}
}
