// Stand-in for the IANET designer application's COM library: the project's features,
// directories and files, each kept as an element of the .iax file. See README.md.
using System;
using System.Linq;
using System.Xml.Linq;

namespace IANETLib
{
	/// <summary>
	/// An element of the project, kept as an XML element whose attributes are its properties.
	/// </summary>
	public abstract class Element
	{
		internal readonly XElement Xml;

		internal Element(XElement xml)
		{
			Xml = xml;
		}

		public string ID
		{
			get { return (string)Xml.Attribute("ID"); }
		}

		public string Name
		{
			get { return (string)Xml.Attribute("Name"); }
			set { Xml.SetAttributeValue("Name", value); }
		}

		/// <summary>
		/// A reference to another element is kept as that element's ID.
		/// </summary>
		internal void SetReference(string attribute, Element element)
		{
			Xml.SetAttributeValue(attribute, element == null ? null : element.ID);
		}
	}

	public class Feature : Element
	{
		internal Feature(XElement xml) : base(xml) { }

		public string Title { set { Xml.SetAttributeValue("Title", value); } }

		public string Description { set { Xml.SetAttributeValue("Description", value); } }
	}

	/// <summary>
	/// A folder of the target system; with a source folder it is a speed folder, whose content
	/// the build takes through the include and exclude patterns.
	/// </summary>
	public class Directory : Element
	{
		internal Directory(XElement xml) : base(xml) { }

		public string FolderName { set { Xml.SetAttributeValue("FolderName", value); } }

		public Directory Parent { set { SetReference("Parent", value); } }

		public string SourceFolder { set { Xml.SetAttributeValue("SourceFolder", value); } }

		public string IncludePattern { set { Xml.SetAttributeValue("IncludePattern", value); } }

		public string ExcludePattern { set { Xml.SetAttributeValue("ExcludePattern", value); } }

		public Feature Feature { set { SetReference("Feature", value); } }
	}

	public class File : Element
	{
		internal File(XElement xml) : base(xml) { }

		public string FileName { set { Xml.SetAttributeValue("FileName", value); } }

		public string Source { set { Xml.SetAttributeValue("Source", value); } }

		public Directory Directory { set { SetReference("Directory", value); } }

		public Feature Feature { set { SetReference("Feature", value); } }
	}

	/// <summary>
	/// A section of the project holding elements of one kind.
	/// </summary>
	public abstract class Elements<T> where T : Element
	{
		readonly XElement section;
		readonly Func<XElement, T> wrap;

		internal Elements(XElement section, Func<XElement, T> wrap)
		{
			this.section = section;
			this.wrap = wrap;
		}

		public int Count
		{
			get { return section.Elements().Count(); }
		}

		/// <summary>
		/// The index is a 1-based position or an element's ID; null when no element has that ID.
		/// </summary>
		public T Item(ref object index)
		{
			XElement found = index is int
				? section.Elements().ElementAt((int)index - 1)
				: Find((string)index);
			return found == null ? null : wrap(found);
		}

		public void Remove(ref object ID)
		{
			Find((string)ID)?.Remove();
		}

		public T Add(string ID)
		{
			XElement element = new XElement(typeof(T).Name, new XAttribute("ID", ID));
			section.Add(element);
			return wrap(element);
		}

		internal XElement Find(string ID)
		{
			return section.Elements().FirstOrDefault(e => (string)e.Attribute("ID") == ID);
		}
	}

	public class Features : Elements<Feature>
	{
		internal Features(XElement section) : base(section, e => new Feature(e)) { }
	}

	public class Directories : Elements<Directory>
	{
		internal Directories(XElement section) : base(section, e => new Directory(e)) { }
	}

	public class Files : Elements<File>
	{
		internal Files(XElement section) : base(section, e => new File(e)) { }
	}
}
