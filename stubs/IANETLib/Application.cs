// Stand-in for the IANET designer application's COM library: the application is not on this
// machine, so this class library holds only the members IANETExport calls. See README.md.
using System.Xml;
using System.Xml.Linq;

namespace IANETLib
{
	/// <summary>
	/// The designer application, which opens projects.
	/// </summary>
	public interface Application
	{
		Project OpenProject(ref string path);
	}

	/// <summary>
	/// The application's class: a project is a plain XML .iax file whose root is Project.
	/// </summary>
	public class ApplicationClass : Application
	{
		/// <summary>
		/// Returns null for a file that is missing or is not such a project.
		/// </summary>
		public Project OpenProject(ref string path)
		{
			if (!System.IO.File.Exists(path))
				return null;
			try
			{
				XDocument document = XDocument.Load(path);
				return document.Root.Name == "Project" ? new Project(path, document) : null;
			}
			catch (XmlException)
			{
				return null;
			}
		}
	}
}
