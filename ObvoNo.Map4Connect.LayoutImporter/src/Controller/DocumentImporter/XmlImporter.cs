/*
 * Turns an import configuration and a tree of generic elements into an XML layout of group tags,
 * tags and attributes. CreateXmlLayout builds the layout header and then walks the tree
 * recursively. The first group tag met at the top level becomes the root and the layout's first
 * element. Each later group tag or tag is attached to a parent found by searching the built tree
 * for a group whose name matches the next-to-last segment of the element's '|'-separated path.
 * Attributes are not looked up: they go to the current tag if one is set, otherwise to the current
 * group tag, so the order in which elements arrive decides where they land.
 */
namespace ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Interface.ValueObject.GeneralObjects.Child.Global;
    using Interface.ValueObject.GeneralObjects.Child.Xml.Element;
    using Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
    using Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
    using Interface.ValueObject.GeneralObjects.Parent;

    public class XmlImporter
    {
        #region [Propriedades]

        /// <summary>
        /// Read by the builders for AllElementsAreRequerid.
        /// </summary>
        private ConfigurationImporterVO _currentConfigurationImporter;

        private XmlLayoutVO _currentLayout;

        /// <summary>
        /// Cursor group tag. It is set to each new group tag and re-pointed by path lookup before a
        /// tag or nested group is added, and it stays on the deepest group swept after the
        /// recursion returns.
        /// </summary>
        private GroupTagElementVO _currentGroupTag;

        /// <summary>
        /// Cleared whenever a group tag is swept and set to each new tag. An attribute that follows
        /// a tag at the same level therefore attaches to that tag, not to the enclosing group.
        /// </summary>
        private TagElementVO _currentTag;

        private string _dataTypeGuid;

        private bool _isGroupTag;

        private bool _isTag;

        #endregion

        #region [Metodos]

        public XmlLayoutVO CreateXmlLayout(ConfigurationImporterVO configurationImporter, GenericImportVO genericImport)
        {
            this._currentConfigurationImporter = configurationImporter;
            this._dataTypeGuid = configurationImporter.DefaultDataTypeGuid;
            this.PopulateXmlLayout(configurationImporter);
            // The root must be the first group tag reached, because GetCurrentGroupTag later casts
            // _currentLayout.Elements[0] to a group tag.
            this.SweepLayoutXmlElements(genericImport.GenericElements, true);

            return this._currentLayout;
        }

        private void PopulateXmlLayout(ConfigurationImporterVO configurationImporter)
        {
            this._currentLayout = new XmlLayoutVO
            {
                LayoutGuid = string.Format("LAY_{0}", Guid.NewGuid()),
                Name = configurationImporter.Name,
                Description = configurationImporter.Description,
                LayoutType = LayoutTypeEnum.Xml,
                DeclarationXmlType = configurationImporter.DeclarationXmlType,
                IgnoreAttributesNamespaces = configurationImporter.IgnoreAttributesNamespaces,
                LimitOfCaracters = configurationImporter.LimitOfCaracters,
            };
        }

        /// <summary>
        /// isFirstExecute defaults to false, so nested calls never create a root.
        /// </summary>
        private void SweepLayoutXmlElements(IEnumerable<GenericElementVO> elements, bool isFirstExecute = false)
        {
            foreach (GenericElementVO element in elements)
            {
                switch (element.Type)
                {
                    case GenericElementTypeEnum.Attribute:
                        this.SweepAttributeElement(element);
                        break;
                    case GenericElementTypeEnum.GroupTag:
                        // SweepGroupTagElement always returns false. Storing that back means only
                        // the first group tag of the top-level list is treated as root, and later
                        // siblings are placed by path lookup.
                        isFirstExecute = this.SweepGroupTagElement(element, isFirstExecute);
                        break;
                    case GenericElementTypeEnum.Tag:
                        this.SweepTagElement(element);
                        break;
                }
            }
        }

        private void SweepAttributeElement(GenericElementVO genericElement)
        {
            if (this._isGroupTag)
            {
                this._isGroupTag = false;
            }

            if (this._isTag)
            {
                this._isTag = false;
            }

            AttributeElementVO attributeElement = this.PopulateAttributeElement(genericElement);

            // A null _currentTag means no tag has been swept since the last group tag, so the
            // attribute belongs to that group. Sequence counts all the children of the receiving
            // element, tags and groups included.
            if (this._currentTag == null)
            {
                attributeElement.Sequence = this._currentGroupTag.Elements.Count + 1;
                this._currentGroupTag.IsContainsAttribute = true;
                this._currentGroupTag.Elements.Add(attributeElement);
            }
            else
            {
                attributeElement.Sequence = this._currentTag.Elements.Count + 1;
                this._currentTag.IsContainsAttribute = true;
                this._currentTag.Elements.Add(attributeElement);
            }
        }

        private bool SweepGroupTagElement(GenericElementVO genericElement, bool isFirstExecute)
        {
            // Clearing the tag cursor makes this group's own attributes attach to the group when
            // they are listed before its tags.
            this._currentTag = null;
            if (isFirstExecute)
            {
                this._isGroupTag = true;
                GroupTagElementVO groupTagElement = this.PopulateGroupTagElement(genericElement);
                // The root's sequence is fixed at 1 because it is the only top-level element this
                // importer adds.
                groupTagElement.Sequence = 1;
                this._currentGroupTag = groupTagElement;
                this._currentLayout.Elements.Add(this._currentGroupTag);

                if (genericElement.Elements != null && genericElement.Elements.Count > 0)
                {
                    this.SweepLayoutXmlElements(genericElement.Elements);
                }
            }
            else
            {
                GroupTagElementVO groupTagElement = this.PopulateGroupTagElement(genericElement);
                // The parent is looked up from this group's own path. For example,
                // 'root|order|item' resolves to the group named 'order'. If nothing matches,
                // _currentGroupTag is left as it was.
                this.GetCurrentGroupTag(groupTagElement.FullXPath);

                // The sequence is taken from the parent found by the path lookup.
                groupTagElement.Sequence = this._currentGroupTag.Elements.Count + 1;

                this._currentGroupTag.Elements.Add(groupTagElement);
                // Becoming the cursor before the recursion lets the children's lookups and
                // attributes find this group.
                this._currentGroupTag = groupTagElement;

                if (genericElement.Elements != null && genericElement.Elements.Count > 0)
                {
                    this.SweepLayoutXmlElements(genericElement.Elements);
                }
            }

            return false;
        }

        private void SweepTagElement(GenericElementVO genericElement)
        {
            if (this._isGroupTag)
            {
                this._isGroupTag = false;
            }

            // The tag goes under the group named by the next-to-last segment of its path,
            // whichever group tag was current before.
            this.GetCurrentGroupTag(genericElement.XPathName);
            TagElementVO tagElement = this.PopulateTagElement(genericElement);
            this._currentGroupTag.Elements.Add(tagElement);
            // _currentTag stays set after the children are swept. Later attributes at the parent
            // level still attach to this tag until a group tag clears it.
            this._currentTag = tagElement;

            if (genericElement.Elements != null && genericElement.Elements.Count > 0)
            {
                this._isTag = true;
                this.SweepLayoutXmlElements(genericElement.Elements);
                this._isTag = false;
            }
        }

        private void GetCurrentGroupTag(string xPathToSearch)
        {
            // A root whose name matches wins outright, so deeper groups with the same name are not
            // searched in that case.
            GroupTagElementVO rootElement = (GroupTagElementVO)this._currentLayout.Elements[0];
            if (this.ValidateXPath(rootElement, xPathToSearch))
            {
                this._currentGroupTag = rootElement;
                return;
            }

            this.SearchCurrentGroupTag(rootElement.Elements, xPathToSearch);
        }

        private void SearchCurrentGroupTag(IEnumerable<ElementVO> elements, string xPathToSearch)
        {
            // A depth-first walk over group tags only. Each match overwrites the cursor without
            // stopping, so the last match in pre-order wins: two groups named 'item' in different
            // places resolve to the later one.
            foreach (ElementVO element in elements.Where(element => element.ElementType == ElementTypeEnum.GroupTag))
            {
                GroupTagElementVO currentElement = (GroupTagElementVO)element;

                if (this.ValidateXPath(element, xPathToSearch))
                {
                    this._currentGroupTag = currentElement;
                }

                if (currentElement.Elements.Count > 0)
                {
                    this.SearchCurrentGroupTag(currentElement.Elements, xPathToSearch);
                }
            }
        }

        private bool ValidateXPath(ElementVO currentElement, string xpath)
        {
            if (currentElement.ElementType == ElementTypeEnum.GroupTag)
            {
                // The path must contain '|'. With none, LastIndexOf returns -1 and Substring
                // throws ArgumentOutOfRangeException. Only the next-to-last segment is compared to
                // Name, case-sensitively, so 'a|b|c' matches a group named 'b'.
                int index = xpath.LastIndexOf('|');
                string[] xPathElements = xpath.Substring(0, index).Split('|');
                if (xPathElements[xPathElements.Length - 1] == currentElement.Name)
                {
                    return true;
                }
            }

            return false;
        }

        private AttributeElementVO PopulateAttributeElement(GenericElementVO genericElement)
        {
            // Sequence is left unset here; SweepAttributeElement sets it once the receiving
            // element is known.
            AttributeElementVO attributeElement = new AttributeElementVO()
            {
                ElementGuid = string.Format("ATT_{0}", Guid.NewGuid()),
                Name = genericElement.Name,
                IsRequired = this._currentConfigurationImporter.AllElementsAreRequerid,
                IsStaticValue = false,
                DataTypeGuid = this._dataTypeGuid,
                RemoveWhiteSpaceType = RemoveWhiteSpaceTypeEnum.None,
                FullXPath = genericElement.XPathName
            };

            return attributeElement;
        }

        private GroupTagElementVO PopulateGroupTagElement(GenericElementVO genericElement)
        {
            // Sequence is set by SweepGroupTagElement, and MaximumOccurrence copies the element's
            // OccurrenceNumber.
            GroupTagElementVO groupTagElement = new GroupTagElementVO()
            {
                ElementGuid = string.Format("GRT_{0}", Guid.NewGuid()),
                Name = genericElement.Name,
                IsRequired = this._currentConfigurationImporter.AllElementsAreRequerid,
                FullXPath = genericElement.XPathName,
                MaximumOccurrence = genericElement.OccurrenceNumber
            };

            return groupTagElement;
        }

        /// <summary>
        /// Sequence is read from _currentGroupTag, which SweepTagElement resolves by path before
        /// this call, so it counts the children of the parent that receives the tag.
        /// </summary>
        private TagElementVO PopulateTagElement(GenericElementVO genericElement)
        {
            // The required flag follows AllElementsAreRequerid, and the data type is the
            // configuration default captured in CreateXmlLayout.
            TagElementVO tagElement = new TagElementVO()
            {
                ElementGuid = string.Format("TAG_{0}", Guid.NewGuid()),
                Name = genericElement.Name,
                IsRequired = this._currentConfigurationImporter.AllElementsAreRequerid,
                IsStaticValue = false,
                DataTypeGuid = this._dataTypeGuid,
                RemoveWhiteSpaceType = RemoveWhiteSpaceTypeEnum.None,
                Sequence = this._currentGroupTag.Elements.Count + 1,
                FullXPath = genericElement.XPathName,
                MaximumOccurrence = genericElement.OccurrenceNumber
            };

            return tagElement;
        }
        #endregion
    }
}
