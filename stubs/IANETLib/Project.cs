// Stand-in for the IANET designer application's COM library: a project kept in a plain XML .iax
// file. Its build does not compile an MSI: it checks the files and writes, at the MSI path, a
// plain text listing of what the package would install. See README.md.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace IANETLib
{
	public enum ProjectEventEnum
	{
		BuildTypeInfo = 0,
		BuildTypeWarning = 1,
		BuildTypeError = 2,
	}

	public delegate void BuildOutputEventHandler(ref short OutputType, ref string Description);

	public class Project
	{
		readonly string path;
		readonly XDocument document;

		internal Project(string path, XDocument document)
		{
			this.path = path;
			this.document = document;
			Features = new Features(document.Root.Element("Features"));
			Directories = new Directories(document.Root.Element("Directories"));
			Files = new Files(document.Root.Element("Files"));
		}

		public event BuildOutputEventHandler OnBuildOutput;

		public string ProductName { set { document.Root.SetAttributeValue("ProductName", value); } }

		public string Manufacturer { set { document.Root.SetAttributeValue("Manufacturer", value); } }

		public Features Features { get; }

		public Directories Directories { get; }

		public Files Files { get; }

		/// <summary>
		/// Writes the project back to the file it was opened from.
		/// </summary>
		public void Save()
		{
			document.Save(path);
		}

		/// <summary>
		/// Reports a warning for a file that belongs to no feature and an error for a file whose
		/// source, taken relative to the project's folder, does not exist; the flags end the build
		/// at the first of either. Writes the listing only when no error came.
		/// </summary>
		public void Build(ref string MsiPath, ref bool StopOnWarning, ref bool StopOnError)
		{
			Report(ProjectEventEnum.BuildTypeInfo, "Building " + MsiPath + " from " + path);
			string projectFolder = Path.GetDirectoryName(path);
			StringBuilder listing = new StringBuilder();
			bool failed = false;
			foreach (XElement file in document.Root.Element("Files").Elements())
			{
				string name = (string)file.Attribute("FileName");
				string source = Path.Combine(projectFolder, (string)file.Attribute("Source"));
				if (file.Attribute("Feature") == null)
				{
					Report(ProjectEventEnum.BuildTypeWarning, "The file " + name + " belongs to no feature.");
					if (StopOnWarning) return;
				}
				if (!System.IO.File.Exists(source))
				{
					failed = true;
					Report(ProjectEventEnum.BuildTypeError, "The source of the file " + name + " does not exist: " + source);
					if (StopOnError) return;
				}
				listing.AppendLine(string.Join("\t", "File", FeatureTitle(file), TargetPath(file.Attribute("Directory"), name), source));
			}
			foreach (XElement folder in document.Root.Element("Directories").Elements().Where(d => d.Attribute("SourceFolder") != null))
			{
				listing.AppendLine(string.Join("\t", "SpeedFolder", FeatureTitle(folder), TargetPath(folder.Attribute("Parent"), (string)folder.Attribute("FolderName")),
					Path.Combine(projectFolder, (string)folder.Attribute("SourceFolder")), (string)folder.Attribute("IncludePattern"), (string)folder.Attribute("ExcludePattern")));
			}
			if (!failed)
				System.IO.File.WriteAllText(MsiPath, listing.ToString());
		}

		void Report(ProjectEventEnum type, string description)
		{
			short outputType = (short)type;
			OnBuildOutput?.Invoke(ref outputType, ref description);
		}

		string FeatureTitle(XElement element)
		{
			return (string)Features.Find((string)element.Attribute("Feature"))?.Attribute("Title");
		}

		/// <summary>
		/// The name under its directory's folder names, up to a top-level directory.
		/// </summary>
		string TargetPath(XAttribute directoryID, string name)
		{
			for (XElement directory = Directories.Find((string)directoryID); directory != null; directory = Directories.Find((string)directory.Attribute("Parent")))
				name = (string)directory.Attribute("FolderName") + "\\" + name;
			return name;
		}
	}
}
