/*
 * Looks up localized message text by key from resources embedded in the executing assembly. Get
 * first calls CheckResourcesLoaded, which on first use reads the current thread's culture and
 * builds one ResourceManager kept in a static field. Every later call reuses that manager, so the
 * language picked on the first call holds for the rest of the run.
 */
using System;
using System.Reflection;
using System.Resources;   
using System.Threading; 
namespace IANETExport
{
	/// <summary>
	/// Miscellaneous utility methods work with National Language Support.
	/// </summary>
	sealed class Messages
	{
        private static ResourceManager resources;
        
        Messages()
		{
		}

        internal static String Get(String Key)
        {
            CheckResourcesLoaded();
            return resources.GetString(Key);
        }

        private static void CheckResourcesLoaded()
        {
            if(resources == null)
            {
                // A culture such as fr-FR yields "fr", which matches the list below and loads the
                // French resources; en-US yields "en", which does not, so the neutral resources
                // load.
                String twoLetterISOLanguageName = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                if(HasSpecificResourceFile(twoLetterISOLanguageName))
                {
                    LoadResources(twoLetterISOLanguageName);
                }
                else
                {
                    LoadResources(null);
                }
            }
        }

        private static Boolean HasSpecificResourceFile(String twoLetterISOLanguageName)
        {
            // Only these three languages have separate resource sets, and the match is an exact
            // string comparison.
            String[] supportedResourceFiles = {"de", "fr", "ja"};
            foreach(String suffix in supportedResourceFiles)
            {
                if(suffix.Equals(twoLetterISOLanguageName))
                    return true;
            }
            return false;
        }

        private static void LoadResources(String twoLetterISOLanguageName)
        {
            // The base name is the assembly's simple name plus ".Messages", with "." and the
            // language appended when one is given; for "de" it ends in ".Messages.de", and for
            // null nothing is appended.
            resources = new ResourceManager(
                Assembly.GetExecutingAssembly().GetName().Name  +
                    ".Messages" + 
                        (twoLetterISOLanguageName == null ? "" : ("." + twoLetterISOLanguageName)), 
                Assembly.GetExecutingAssembly());
        }
    }
}
