/*
 * Data shapes for review and license messages, written and read through XmlSerializer attributes.
 * ReviewDataBaseVO and ReviewItemBaseVO keep their values in properties marked XmlIgnore and
 * IgnoreDataMember, so nothing is serialized from the base. The derived classes re-declare each
 * value with new, forward get and set to the base storage, and attach their own XML names.
 * DataReviewVO and its item types give a compact form with short names, while ReviewDataVO and
 * ReviewItemVO write the same data as plain elements. The other classes are flat field bags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.WebService.Header
{
   #region DataReviewVO
   /// <summary>
   /// Compact form rooted at Review, in which base values become short attributes and arrays.
   /// </summary>
   [XmlRoot("Review")]
   public class DataReviewVO : ReviewDataBaseVO<DataReviewItemVO, DataReviewConnectorItemVO>
   {
      #region Properties
      /// <summary>
      /// Hiding the base property with new is what gives it an XML name. There is no separate
      /// storage, so the base-typed view and the XML always see the same value; the properties
      /// below follow the same pattern.
      /// </summary>
      [XmlAttribute("Users")]
      public new int CountOfUsers
      {
         get { return base.CountOfUsers; }
         set { base.CountOfUsers = value; }
      }

      [XmlAttribute("Types")]
      public new int CountOfDataTypes
      {
         get { return base.CountOfDataTypes; }
         set { base.CountOfDataTypes = value; }
      }

      [XmlAttribute("Connection")]
      public new string ConnectionString
      {
         get { return base.ConnectionString; }
         set { base.ConnectionString = value; }
      }

      [XmlAttribute("License")]
      public new string LicenseCode
      {
         get { return base.LicenseCode; }
         set { base.LicenseCode = value; }
      }

      [XmlAttribute("Validation")]
      public new string Validation
      {
         get { return base.Validation; }
         set { base.Validation = value; }
      }

      /// <summary>
      /// The setter replaces the base list reference, so a list set here or by deserialization is
      /// the one the base class holds.
      /// </summary>
      [XmlArray("Connectors")]
      [XmlArrayItem("Con")]
      public new List<DataReviewConnectorItemVO> MapConnectors
      {
         get { return base.MapConnectors; }
         set { base.MapConnectors = value; }
      }

      /// <summary>
      /// Stays typed as List&lt;ReviewItemBaseVO&gt; to match the base. DataReviewProjectItemVO
      /// entries are written as Pro elements, and Pro elements are read back as that type.
      /// </summary>
      [XmlArray("Projects")]
      [XmlArrayItem("Pro",Type = typeof(DataReviewProjectItemVO))]
      public new List<ReviewItemBaseVO> Projects
      {
         get { return base.Projects; }
         set { base.Projects = value; }
      }

      [XmlArray("Mappers")]
      [XmlArrayItem("Map")]
      public new List<DataReviewItemVO> Mappers
      {
         get { return base.Mappers; }
         set { base.Mappers = value; }
      }

      /// <summary>
      /// The XML name differs from the property name: ConnectorParents appears as Packages with Pac
      /// items.
      /// </summary>
      [XmlArray("Packages")]
      [XmlArrayItem("Pac")]
      public new List<DataReviewItemVO> ConnectorParents
      {
         get { return base.ConnectorParents; }
         set { base.ConnectorParents = value; }
      }
      #endregion
   }
   #endregion

   #region DataReviewItemVO
   /// <summary>
   /// Mapper and package entry written as Id, Name and Project attributes that forward to the base
   /// properties.
   /// </summary>
   [XmlRoot("Item")]
   [XmlType("Item")]
   public class DataReviewItemVO : ReviewItemBaseVO
   {
      [XmlAttribute("Id")]
      public new string Identifier
      {
         get { return base.Identifier; }
         set { base.Identifier = value; }
      }

      [XmlAttribute("Name")]
      public new string Name
      {
         get { return base.Name; }
         set { base.Name = value; }
      }

      [XmlAttribute("Project")]
      public new string ProjectIdentifier
      {
         get { return base.ProjectIdentifier; }
         set { base.ProjectIdentifier = value; }
      }
   }
   #endregion

   #region DataReviewProjectItemVO
   /// <summary>
   /// Project entry that adds a Layouts count. It re-declares no ProjectIdentifier, and the base
   /// one is XmlIgnore, so that value is never written for projects.
   /// </summary>
   [XmlRoot("Project")]
   [XmlType("Project")]
   public class DataReviewProjectItemVO : ReviewItemBaseVO
   {
      #region Fields

      [XmlAttribute("Layouts")]
      public int Layouts;

      #endregion
      #region Properties

      [XmlAttribute("Id")]
      public new string Identifier
      {
         get { return base.Identifier; }
         set { base.Identifier = value; }
      }

      [XmlAttribute("Name")]
      public new string Name
      {
         get { return base.Name; }
         set { base.Name = value; }
      }

      #endregion
   }
   #endregion

	#region DataReviewConnectorItemVO
	/// <summary>
	/// Inherits the Id, Name and Project attributes and adds the connector Type and Package name as
	/// attributes.
	/// </summary>
	[XmlRoot("Connector")]
	[XmlType("Connector")]
	public class DataReviewConnectorItemVO : DataReviewItemVO
	{
		[XmlAttribute("Type")]
		public ConnectorTypeEnum ConnectorType;

		[XmlAttribute("Package")]
		public string Package;
	}
	#endregion

   #region GetModuleTypeVO
   /// <summary>
   /// Plain pair with no XML attributes, so XmlSerializer uses element names equal to the field
   /// names.
   /// </summary>
   public class GetModuleTypeVO
   {
      public string LicenseCode;
      public string Validation;
   }
   #endregion

   #region LicenseInfoVO
   /// <summary>
   /// A LicenseStatusVO that also carries the operating system and application version strings.
   /// </summary>
   public class LicenseInfoVO : LicenseStatusVO
   {
      #region Fields
      public string OSVersion;
      public string ApplicationVersion;
      #endregion
   }
   #endregion

   #region LicenseStatusVO
   /// <summary>
   /// XmlInclude lets XmlSerializer accept a LicenseInfoVO where a LicenseStatusVO is declared.
   /// </summary>
   [XmlInclude(typeof(LicenseInfoVO))]
   public class LicenseStatusVO
   {
      #region Fields
      public string LicenseCode;

      public string Validation;

      public long TypeCode;

      public System.Guid MapConnectorIdentifier;

      public string ComputerId;

      public int LicenseType;
      #endregion
   }

   #endregion

   #region NewLicenseVO
   public class NewLicenseVO
   {
      #region Fields
      public string LicenseValue;

      public string Validation;
      #endregion
   }
   #endregion

   #region ReviewBaseVO
   /// <summary>
   /// Shared string Identifier and Name, written as attributes under their own names; this
   /// hierarchy is separate from ReviewItemBaseVO.
   /// </summary>
   public class ReviewBaseVO
   {
      #region Fields

      [XmlAttribute]
      public string Identifier;

      [XmlAttribute]
      public string Name;
      #endregion
   }
   #endregion

   #region ReviewProjectVO
   /// <summary>
   /// Adds a numeric Id attribute next to the string Identifier.
   /// </summary>
   public class ReviewProjectVO : ReviewBaseVO
   {
      #region Fields
      [XmlAttribute] 
      public long Id;
      #endregion
   }
   #endregion

   #region ReviewMapperVO
   /// <summary>
   /// Adds a numeric ProjectId attribute next to the string Identifier.
   /// </summary>
   public class ReviewMapperVO : ReviewBaseVO
   {
      #region Fields

      [XmlAttribute]
      public long ProjectId;
      #endregion
   }
   #endregion

   #region ReviewMappersVO
   /// <summary>
   /// No constructor creates the two lists, so they stay null until assigned or filled by
   /// deserialization.
   /// </summary>
   public class ReviewMappersVO
   {
      #region Fields
      [XmlArray("Mappers")]
      [XmlArrayItem("Mapper")]
      public List<ReviewMapperVO> Mappers;

      [XmlArray("Projects")]
      [XmlArrayItem("Project")]
      public List<ReviewProjectVO> Projects;

      [XmlAttribute]
      public string Connection;

      [XmlAttribute]
      public string License;

      [XmlAttribute]
      public string Validation;

      [XmlAttribute]
      public string Machine;

      [XmlAttribute]
      public string Service;
      #endregion
   }
   #endregion

   #region ReviewDataVO
   /// <summary>
   /// Element-style form: properties without XML attributes are written by XmlSerializer as child
   /// elements named after the property. Layouts exists only here and is not created in a
   /// constructor, so it is null until assigned or deserialized.
   /// </summary>
   public class ReviewDataVO : ReviewDataBaseVO<ReviewItemVO, ReviewItemVO>
   {
      #region Fields
      [XmlArray("Layouts")]
      [XmlArrayItem("ReviewItemVO")]
      public List<ReviewItemVO> Layouts;
      #endregion

      #region Properties
      public new int CountOfUsers
      {
         get { return base.CountOfUsers; }
         set { base.CountOfUsers = value; }
      }

      public new int CountOfDataTypes
      {
         get { return base.CountOfDataTypes; }
         set { base.CountOfDataTypes = value; }
      }

      public new string ConnectionString
      {
         get { return base.ConnectionString; }
         set { base.ConnectionString = value; }
      }

      public new string LicenseCode
      {
         get { return base.LicenseCode; }
         set { base.LicenseCode = value; }
      }

      public new string Validation
      {
         get { return base.Validation; }
         set { base.Validation = value; }
      }

      /// <summary>
      /// ConnectorParents is written as MapControls, each item as ReviewItemVO.
      /// </summary>
      [XmlArray("MapControls")]
      [XmlArrayItem("ReviewItemVO")]
      public new List<ReviewItemVO> ConnectorParents
      {
         get { return base.ConnectorParents; }
         set { base.ConnectorParents = value; }
      }

      [XmlArray("MapConnectors")]
      [XmlArrayItem("ReviewItemVO")]
      public new List<ReviewItemVO> MapConnectors
      {
         get { return base.MapConnectors; }
         set { base.MapConnectors = value; }
      }

      /// <summary>
      /// Items are written and read back as ReviewItemVO.
      /// </summary>
      [XmlArray("Projects")]
      [XmlArrayItem("ReviewItemVO", Type = typeof(ReviewItemVO))]
      public new List<ReviewItemBaseVO> Projects
      {
         get { return base.Projects; }
         set { base.Projects = value; }
      }

      [XmlArray("Mappers")]
      [XmlArrayItem("ReviewItemVO")]
      public new List<ReviewItemVO> Mappers
      {
         get { return base.Mappers; }
         set { base.Mappers = value; }
      }
      #endregion
   }
   #endregion

   #region ReviewDataBaseVO
   /// <summary>
   /// Generic store behind both review forms. Every property is hidden from XmlSerializer and data
   /// contract serialization, so the derived classes alone decide what is written. XmlInclude names
   /// both derived classes so the serializer knows them.
   /// </summary>
   [XmlInclude(typeof(ReviewDataVO))]
   [XmlInclude(typeof(DataReviewVO))]
   public class ReviewDataBaseVO<TItem, TConnector>
      where TItem : ReviewItemBaseVO
      where TConnector : ReviewItemBaseVO
   {
      #region Constructors
      /// <summary>
      /// Runs for both derived classes too, so all four lists start empty rather than null.
      /// </summary>
      public ReviewDataBaseVO()
      {
         MapConnectors = new List<TConnector>();
         Projects = new List<ReviewItemBaseVO>();
         Mappers = new List<TItem>();
         ConnectorParents = new List<TItem>();
      }
      #endregion

      #region Properties

      [XmlIgnore]
      [IgnoreDataMember]
      public int CountOfUsers { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public int CountOfDataTypes { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public string ConnectionString { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public string LicenseCode { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public string Validation { get; set; }

      /// <summary>
      /// Only MapConnectors uses TConnector, while Projects is always ReviewItemBaseVO and Mappers
      /// and ConnectorParents use TItem.
      /// </summary>
      [XmlIgnore]
      [IgnoreDataMember]
      public List<TConnector> MapConnectors { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public List<ReviewItemBaseVO> Projects { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public List<TItem> Mappers { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public List<TItem> ConnectorParents { get; set; }

      #endregion
   }
   #endregion

   #region ReviewItemVO
   /// <summary>
   /// Item for ReviewDataVO. ConnectorType and the forwarding properties carry no attributes, so
   /// each is written as a child element.
   /// </summary>
   [XmlRoot("ReviewItemVO")]
   [XmlType("ReviewItemVO")]
   public class ReviewItemVO : ReviewItemBaseVO
   {
      #region Properties

      public ConnectorTypeEnum ConnectorType;

      public new string Identifier
      {
         get { return base.Identifier; }
         set { base.Identifier = value; }
      }

      public new string Name
      {
         get { return base.Name; }
         set { base.Name = value; }
      }

      public new string ProjectIdentifier
      {
         get { return base.ProjectIdentifier; }
         set { base.ProjectIdentifier = value; }
      }
      #endregion
   }
   #endregion

   #region ReviewItemBaseVO
   /// <summary>
   /// XmlInclude lists the four derived item types so XmlSerializer can handle them where
   /// ReviewItemBaseVO is declared.
   /// </summary>
   [XmlInclude(typeof(ReviewItemVO))]
   [XmlInclude(typeof(DataReviewItemVO))]
   [XmlInclude(typeof(DataReviewConnectorItemVO))]
   [XmlInclude(typeof(DataReviewProjectItemVO))]
   public class ReviewItemBaseVO
   {
      #region Properties

      [XmlIgnore]
      [IgnoreDataMember]
      public string Identifier { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public string Name { get; set; }

      [XmlIgnore]
      [IgnoreDataMember]
      public string ProjectIdentifier { get; set; }
      #endregion

      #region Methods

      /// <summary>
      /// MemberwiseClone makes a shallow copy of the same runtime type, so derived fields are
      /// copied and reference fields are shared with the original.
      /// </summary>
      public ReviewItemBaseVO Clone()
      {
         return MemberwiseClone() as ReviewItemBaseVO;
      }
      #endregion
   }
   #endregion

   #region ScreenCounterVO
   #region Fields
   /// <summary>
   /// One integer counter per screen, each starting at 0.
   /// </summary>
   public class ScreenCounterVO
   {
      public int Home;
      public int Configurations;
      public int Projects;
      public int Users;
      public int DataTypes;
      public int LayoutMappers;
      public int Connectors;
      public int ImportFiles;
      public int ImportGLC;
      public int DataImport;
      public int DataExport;
      public int History;
      public int ImportSFC;
   }
   #endregion
   #endregion

   #region VerifyHasPermissionsVO
   /// <summary>
   /// Pairs a computer identifier with a Validation string.
   /// </summary>
   public class VerifyHasPermissionsVO
   {
      public string ComputerId;

      public string Validation;
   }
   #endregion

}
