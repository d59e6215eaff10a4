/*
 * Declares the classes that XmlSerializer maps a VELDEVO installer document onto, all in one XML
 * namespace. VELDEVOInstaller is the root: its arrays hold files, features, paths, relationships
 * and directories, and ActionsSection holds the actions. Each section item type derives from
 * VELDEVOElementType and so carries an ID attribute. Locations are PathElementType values; each
 * pathList entry holds one string, and ItemElementName records which of three element names it was
 * read from.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// The XmlInclude list lets the serializer accept any of these derived types where a
/// VELDEVOElementType is declared, telling them apart by an xsi:type attribute.
/// </summary>
[XmlRoot("VELDEVOElement", Namespace = "http://www.bradazo.com/VELDEVO", IsNullable = false)]
[XmlInclude(typeof(ActionType))]
[XmlInclude(typeof(SpeedFolderType))]
[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
[XmlInclude(typeof(DirectoryType))]
[XmlInclude(typeof(FeatureType))]
[XmlInclude(typeof(PathType))]
[XmlInclude(typeof(VELDEVOInstallerPaths))]
[XmlInclude(typeof(FileType))]
[XmlInclude(typeof(RelationshipType))]
[XmlInclude(typeof(ReferenceElementType))]
[XmlInclude(typeof(VELDEVOInstaller))]
public class VELDEVOElementType
{
    /// <summary>
    /// Serialized as an xs:ID, so values must be unique within a document. These are the keys used
    /// by VELDEVOMap.
    /// </summary>
    [XmlAttribute(DataType = "ID")]
    public string ID;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
[XmlRoot(Namespace = "http://www.bradazo.com/VELDEVO", IsNullable = false)]
public class VELDEVOInstaller : VELDEVOElementType
{
    /// <summary>
    /// XmlArray wraps the items in a FilesSection element with one unqualified files child per
    /// FileType; the other section arrays follow the same pattern with their own item names.
    /// </summary>
    [XmlArrayItem("files", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    public FileType[] FilesSection;

    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    [XmlArrayItem("features", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    public FeatureType[] FeaturesSection;

    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    [XmlArrayItem("paths", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    public VELDEVOInstallerPaths[] PathsSection;

    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    [XmlArrayItem("relationships", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    public RelationshipType[] RelationshipsSection;

    [XmlArrayItem("directories", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    public DirectoryType[] DirectoriesSection;

    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public VELDEVOInstallerActionsSection ActionsSection;

    /// <summary>
    /// ExportInstallerInfo copies this to the project only when it is neither null nor whitespace,
    /// so leaving it out keeps the template's value.
    /// </summary>
    [XmlAttribute]
    public string ProductName;

    [XmlAttribute]
    public string VendorName;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class FileType : VELDEVOElementType
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType sourcePath;

    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType destinationPath;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
[XmlRoot("PathElement", Namespace = "http://www.bradazo.com/VELDEVO", IsNullable = false)]
public class PathElementType
{
    /// <summary>
    /// The entries repeat directly under the path element with no wrapper, and the exporter reads
    /// only the first one.
    /// </summary>
    [XmlElement("pathList", Form = XmlSchemaForm.Unqualified)]
    public PathElementTypePathList[] pathList;

    [XmlAttribute]
    public string name;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class PathElementTypePathList
{
    /// <summary>
    /// The element name chooses the case: reading a directoryRef element whose text is some
    /// directory ID sets Item to that text and ItemElementName to directoryRef.
    /// </summary>
    [XmlElement("simple", typeof(string), Form = XmlSchemaForm.Unqualified)]
    [XmlChoiceIdentifier("ItemElementName")]
    [XmlElement("directoryRef", typeof(string), Form = XmlSchemaForm.Unqualified)]
    [XmlElement("pathRef", typeof(string), Form = XmlSchemaForm.Unqualified, DataType = "ID")]
    public string Item;

    /// <summary>
    /// Not written as its own node; the serializer fills it from the choice among the element names
    /// above.
    /// </summary>
    [XmlIgnore]
    public ItemChoiceType ItemElementName;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class VELDEVOInstallerActionsSection
{
    /// <summary>
    /// SpeedFolder children become SpeedFolderType and ExpandZip children plain ActionType, so
    /// ExportActions, which tests for SpeedFolderType, acts only on the former.
    /// </summary>
    [XmlArrayItem("ExpandZip", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    [XmlArrayItem("SpeedFolder", typeof(SpeedFolderType), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    [XmlArray(Form = XmlSchemaForm.Unqualified)]
    public ActionType[] actions;
}

[XmlInclude(typeof(SpeedFolderType))]
[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class ActionType : VELDEVOElementType
{
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class SpeedFolderType : ActionType
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType sourcePath;

    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType destinationPath;

    /// <summary>
    /// Repeated elements with no wrapper; when none are present the array is null, which
    /// interpretPattern turns into "". Two include values "*.dll" and "*.exe" join to "*.dll;
    /// *.exe".
    /// </summary>
    [XmlElement("exclude", Form = XmlSchemaForm.Unqualified)]
    public string[] exclude;

    [XmlElement("include", Form = XmlSchemaForm.Unqualified)]
    public string[] include;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class DirectoryType : VELDEVOElementType
{
    /// <summary>
    /// GetRootIANETDirectory follows this path while its first entry is a directoryRef: if A's path
    /// refers to B and B's first entry is pathRef $DESKTOP$, A resolves to DesktopFolder.
    /// </summary>
    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType sourcePath;

    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public PathElementType destinationPath;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class FeatureType : VELDEVOElementType
{
    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string description;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
[XmlInclude(typeof(VELDEVOInstallerPaths))]
public class PathType : VELDEVOElementType
{
    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string path;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class VELDEVOInstallerPaths : PathType
{
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class RelationshipType : VELDEVOElementType
{
    [XmlElement(Form = XmlSchemaForm.Unqualified)]
    public ReferenceElementType source;

    /// <summary>
    /// One source but any number of destination elements, each serialized directly under the
    /// relationship.
    /// </summary>
    [XmlElement("destination", Form = XmlSchemaForm.Unqualified)]
    public ReferenceElementType[] destination;

    [XmlAttribute]
    public string type;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO")]
public class ReferenceElementType : VELDEVOElementType
{
    [XmlAttribute]
    public string section;
}

[XmlType(Namespace = "http://www.bradazo.com/VELDEVO", IncludeInSchema = false)]
public enum ItemChoiceType
{
    /// <summary>
    /// These member names must match the element names declared on Item for the choice mapping to
    /// resolve.
    /// </summary>
    directoryRef = 0,
    pathRef = 1,
    simple = 2,
}
