using System;

namespace IANETExport
{
    /// <summary>
	/// Magic Wand:
	/// 
	///    1.  read in the (.veldevo) file
	///    2.  export the info into an InstallAnywhere project
	///    3.  build an msi for the project
	/// 
	/// </summary>
    internal class IANETExport
    {
        private string veldevoPath;
        private string iaxPath;
        private string outPath;
        
        private bool doBuild = false;

        public IANETExport()
		{
			
		}

		/// <summary>
		/// Expects at least three arguments: the VELDEVO path, the template IAX path and the
		/// output path. A build happens only when the fourth argument is exactly "-b".
		/// </summary>
		public void parseParameters(string[] args)
		{
            veldevoPath = args[0];
            iaxPath = args[1];
            outPath = args[2];
            if(args.Length > 3)
                doBuild = args[3].Equals("-b");
            
			Console.Write("Arguments:");
			foreach(string arg in args) Console.Write(" \""+arg+"\"");
			Console.WriteLine();

            Console.WriteLine("VELDEVO is: " + veldevoPath);
            Console.WriteLine("IAX is: " + iaxPath);
            Console.WriteLine("OUT is: " + outPath);
        }

		public void buildMSI(string msiPath)
		{
            if (!doBuild)
                return;
            
            IANETBuild builder = new IANETBuild();
			// The build uses the saved output project, not the template, so it must run after
			// export.
			builder.setIAXPath(outPath);
			builder.setMsiPath(msiPath);
			builder.doBuild();
		}
		

		public void export()
		{
			VELDEVOExport exporter = new VELDEVOExport(iaxPath, veldevoPath, outPath);
			exporter.Export();
		}


        public static int Main(string[] args)
		{
            // Check for the required arguments.
            if(args.Length < 3)
            {
                Logging.WriteError(Messages.Get("Error.RequiredParameters"));
                // Exit code 1 signals failure, both here and when an exception is caught; 0 means
                // success.
                return 1;
            }
            try
            {
                IANETExport ianetExport = new IANETExport();
                //	parse the command line parameters
                ianetExport.parseParameters(args);
                // Export must finish before buildMSI, because the build reads the saved output
                // file.
                ianetExport.export();
                ianetExport.buildMSI(System.IO.Path.ChangeExtension(args[2], ".msi"));
                return 0;
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(Messages.Get("Error.ExceptionStackTrace"));
                Console.Error.WriteLine(e.StackTrace);
                Logging.WriteError(e.Message);
                return 1;
            }
       }
    }
}
