using System;

namespace IANETExport
{
	/// <summary>
	/// This class is useful for the building of an MSI file from the IA project that is
    /// exported by the IANETExport utility in this project.
    /// 
    /// The build procedure depends on finding:
    /// 
    ///   (1) a compiled version of the exported IAX file created by the IANETExport utility.
    ///   
    ///   (2) a location for the MSI file to be created.
    ///   
    /// </summary>
	sealed class IANETBuild
	{
		string iaxPath;

		string msiPath;

		/// <summary>
		/// Holds only the first error reported during a build; later errors never overwrite it.
		/// </summary>
		string firstError;
		
		public IANETBuild()
		{

		}

		public void setIAXPath(string path)
		{
			this.iaxPath = path;
		}

		public void setMsiPath(string path)
		{
			this.msiPath = path;
		}
		
		/// <summary>
		/// Builds the project at iaxPath into an MSI at msiPath, printing the build's output, and
		/// throws with the first error when the build reported one.
		/// </summary>
		public void doBuild()
		{
			IANETLib.Project project = IANETServices.OpenProject(iaxPath);
			project.OnBuildOutput += new IANETLib.BuildOutputEventHandler(project_OnBuildOutput);
			project.Build(ref msiPath, ref flse, ref tru);
			if (firstError != null)
				throw new Exception(Messages.Get("Error.Build.Failed") + " " + firstError);
		}

		//logging functionality
		private void project_OnBuildOutput(ref short OutputType, ref string Description)
        {
            switch(OutputType)
            {
                case (short)IANETLib.ProjectEventEnum.BuildTypeInfo:       //display Info window
                    Console.Out.WriteLine(Description);
                    break;
                case (short)IANETLib.ProjectEventEnum.BuildTypeWarning:    //display warning window
                    Console.Out.WriteLine(Description);
                    Console.Error.WriteLine(Description);
                    break;
                case (short)IANETLib.ProjectEventEnum.BuildTypeError:      //display error window
                    Console.Out.WriteLine(Description);
                    Console.Error.WriteLine(Description);
                    // The null check keeps the first error text, so that later errors cannot
                    // replace it.
                    if (firstError == null) firstError = Description;
                    break;
            }
        }
		
		static bool flse = false;
		static bool tru = true;
	}
}
