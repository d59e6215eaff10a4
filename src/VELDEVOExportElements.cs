using System;
using System.IO;

namespace IANETExport
{
    /// <summary>
    /// The part of the VELDEVO export that adds the features, directories, files and speed
    /// folders to the IANET project. Each element it adds carries its VELDEVO ID as its ID, so
    /// that lookups and relationships find it, and as its Name, so that
    /// RemoveVELDEVOElements removes it on the next export.
    /// </summary>
    internal sealed partial class VELDEVOExport
    {
        /* One IANET feature per VELDEVO feature, with its name and description. */
        private void ExportFeatures()
        {
            foreach(FeatureType veldevoFeature in iaInstaller.FeaturesSection)
            {
                IANETLib.Feature feature = netProject.Features.Add(veldevoFeature.ID);
                feature.Name = veldevoFeature.ID;
                feature.Title = veldevoFeature.name;
                feature.Description = veldevoFeature.description;
            }
        }

        /* One IANET directory per VELDEVO directory whose root is supported, not yet linked to
           its parent. */
        private void AddDirectories()
        {
            foreach(DirectoryType veldevoDirectory in iaInstaller.DirectoriesSection)
            {
                if(HasUnsupportedRootDirectory(veldevoDirectory.destinationPath))
                    continue;
                IANETLib.Directory directory = netProject.Directories.Add(veldevoDirectory.ID);
                directory.Name = veldevoDirectory.ID;
                directory.FolderName = veldevoDirectory.destinationPath.name;
            }
        }

        /* Links each added directory to the directory its destinationPath names. */
        private void BuildDirectoryHierarchy()
        {
            foreach(DirectoryType veldevoDirectory in iaInstaller.DirectoriesSection)
            {
                Object directoryID = veldevoDirectory.ID;
                IANETLib.Directory directory = netProject.Directories.Item(ref directoryID);
                // A directory under an unsupported root was not added.
                if(directory != null)
                    directory.Parent = GetIANETDirectory(veldevoDirectory.destinationPath);
            }
        }

        /* A 'simple' path names its folder by a literal path or property: the project gets a
           top-level directory with that string as its ID, once. Its Name is no VELDEVO
           identifier, so it stays when the VELDEVO elements are removed. */
        private void doFolderAsProperty(PathElementType path)
        {
            String folder = path.pathList[0].Item;
            Object folderID = folder;
            if(netProject.Directories.Item(ref folderID) != null)
                return;
            IANETLib.Directory directory = netProject.Directories.Add(folder);
            directory.Name = folder;
            directory.FolderName = folder;
        }

        /* One IANET file per VELDEVO file whose root is supported. */
        private void ExportFiles()
        {
            foreach(FileType veldevoFile in iaInstaller.FilesSection)
            {
                if(HasUnsupportedRootDirectory(veldevoFile.destinationPath))
                    continue;
                IANETLib.File file = netProject.Files.Add(veldevoFile.ID);
                file.Name = veldevoFile.ID;
                file.FileName = veldevoFile.destinationPath.name;
                file.Directory = GetIANETDirectory(veldevoFile.destinationPath);
                file.Source = GetSourcePath(veldevoFile.sourcePath);
                file.Feature = GetIANETFeature(veldevoFile.ID);
            }
        }

        /* A speed folder becomes an IANET directory whose content is taken at build time from
           its source folder through the include and exclude patterns. */
        private void ExportSpeedFolder(SpeedFolderType speedFolder)
        {
            if(HasUnsupportedRootDirectory(speedFolder.destinationPath))
                return;
            IANETLib.Directory directory = netProject.Directories.Add(speedFolder.ID);
            directory.Name = speedFolder.ID;
            directory.FolderName = speedFolder.destinationPath.name;
            directory.Parent = GetIANETDirectory(speedFolder.destinationPath);
            directory.SourceFolder = GetSourcePath(speedFolder.sourcePath);
            directory.IncludePattern = interpretPattern(speedFolder.include);
            directory.ExcludePattern = interpretPattern(speedFolder.exclude);
            directory.Feature = GetIANETFeature(speedFolder.ID);
        }

        /* The pathList items joined as folders, then the name. */
        private String GetSourcePath(PathElementType path)
        {
            String source = "";
            foreach(PathElementTypePathList folder in path.pathList)
                source = Path.Combine(source, folder.Item);
            return Path.Combine(source, path.name);
        }

        /* The IANET feature that a relationship names as its source with the given VELDEVO
           element among its destinations, or null. */
        private IANETLib.Feature GetIANETFeature(String veldevoID)
        {
            foreach(RelationshipType relationship in relationships.Values)
            {
                if(!features.ContainsKey(relationship.source.ID))
                    continue;
                foreach(ReferenceElementType destination in relationship.destination)
                {
                    if(destination.ID == veldevoID)
                    {
                        Object featureID = relationship.source.ID;
                        return netProject.Features.Item(ref featureID);
                    }
                }
            }
            return null;
        }
    }
}
