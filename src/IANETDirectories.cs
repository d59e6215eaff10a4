using System;
using System.Collections.Specialized;
using IANETLib;

namespace IANETExport
{
	/// <summary>
	/// Utility class used to convert between strings used as magic folders in VELDEVO and
    /// their respective ID strings used in IANET.
    /// </summary>
    sealed class IANETDirectories
    {
        /// <summary>
        /// Static and shared by every caller; it is filled once on first use and then reused.
        /// </summary>
        static StringDictionary magicFolderMapping = new StringDictionary();

        /// <summary>
        /// Starts with a fixed set of skipped folders and also grows with each unmapped folder
        /// already warned about, so each one is warned about only once.
        /// </summary>
        static StringCollection ignoredMagicFolders = new StringCollection();

        IANETDirectories()
		{
        }

        /// <summary>
        /// Returns the IANET directory ID for a magic folder string, or null when no mapping
        /// exists. A null result means callers treat the folder as an unsupported root.
        /// </summary>
        internal static String GetIDFromMagicFolder(String MagicFolder)
        {
            // Populate the mapping first.
            CreateMagicFolderMapping();

            // If the Magic Folder string has a mapping, return the value.
            if(magicFolderMapping.ContainsKey(MagicFolder))
            {
                return magicFolderMapping[MagicFolder];
            }
            // Handle magic folders that we choose to ignore
            if(!ignoredMagicFolders.Contains(MagicFolder))
            {
                // This warning is raised only the first time an unmapped folder is seen, and never
                // for the folders pre-listed as ignored.
                Logging.WriteWarning(Messages.Get("Warning.Export.IgnoredMagicFolder") + " " + MagicFolder);
                ignoredMagicFolders.Add(MagicFolder);
            }
            
            return null;
        }

        /// <summary>
        /// Uses the map's count as the "already built" flag. The map must never be emptied or
        /// partly filled, or a second call would Add duplicate keys and throw.
        /// </summary>
        private static void CreateMagicFolderMapping()
        {
            // Check to see if the Map has already been crated, if so, we don't have
            // to do it again.
            if (magicFolderMapping.Count > 0) return;

            // Several magic folders map to the same ID, so going from an ID back to a folder name
            // is not one-to-one.
            magicFolderMapping.Add("$USER_INSTALL_DIR$"          , "TARGETDIR"        );
            magicFolderMapping.Add("$DESKTOP$"                   , "DesktopFolder"    );	//also WIN_COMMON_DESKTOP
            magicFolderMapping.Add("$WIN_COMMON_DESKTOP$"        , "DesktopFolder"    );	//also DESKTOP
            magicFolderMapping.Add("$PROGRAMS_DIR$"              , "ProgramFilesFolder");
            magicFolderMapping.Add("$USER_SHORTCUTS$"            , "ProgramMenuFolder");	//also WIN_PROGRAMS_MENU
            magicFolderMapping.Add("$WIN_PROGRAMS_MENU$"         , "ProgramMenuFolder");	//also USER_SHORTCUTS
            magicFolderMapping.Add("$WIN_COMMON_PROGRAMS_MENU$"  , "ProgramMenuFolder");
            magicFolderMapping.Add("$WIN_START_MENU$"            , "StartMenuFolder"  );	//also WIN_COMMON_START_MENU
            magicFolderMapping.Add("$WIN_COMMON_START_MENU$"     , "StartMenuFolder"  );	//also WIN_START_MENU
            magicFolderMapping.Add("$STARTUP$"                   , "StartupFolder"    );	//also WIN_COMMON_STARTUP
            magicFolderMapping.Add("$WIN_COMMON_STARTUP$"        , "StartupFolder"    );	//also STARTUP
            magicFolderMapping.Add("$WIN_WINDOWS$"               , "WindowsFolder"    );
            magicFolderMapping.Add("$SYSTEM$"                    , "SystemFolder"     );

            // ignored Magic Folders for now
            ignoredMagicFolders.Add("$JAVA_HOME$");
            ignoredMagicFolders.Add("$MACX_USER_APPLICATIONS$");
            ignoredMagicFolders.Add("$MAC_CHEWABLE$");
            ignoredMagicFolders.Add("$MAC_PREFERENCES$");
            ignoredMagicFolders.Add("$UNIX_USR_LOCAL_BIN$");
            ignoredMagicFolders.Add("$UNIX_USER_HOME$");
            ignoredMagicFolders.Add("$UNIX_OPT$");
            ignoredMagicFolders.Add("$UNIX_USR_BIN$");
            ignoredMagicFolders.Add("$DO_NOT_INSTALL$");
        }
    }
}
