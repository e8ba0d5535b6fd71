/*
 * Turns an import configuration and a tree of generic elements into a text-delimited layout.
 * CreateTextDelimitedLayout first checks each non-empty line of the document content against the
 * configured start and end markers, and throws on the first mismatch. It then builds the layout
 * header from the configuration and walks the element tree. Line elements are appended to the
 * layout in walk order and become the current line, and field elements are appended to whichever
 * line is current at that moment. The three fields hold this walk state, and each call overwrites
 * them.
 */
namespace ObvoNo.Map4Connect.LayoutImporter.Controller.DocumentImporter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Interface.ValueObject.GeneralObjects.Child.Global;
    using Interface.ValueObject.GeneralObjects.Child.Text.Element;
    using Interface.ValueObject.GeneralObjects.Child.Text.Layout;
    using Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
    using Interface.ValueObject.GeneralObjects.Parent;

    public class TextDelimitedImporter
    {
        #region [Propriedades]

        private TextLayoutVO _currentLayout;

        /// <summary>
        /// Receives field elements. Each swept line element replaces it, nested ones included, and
        /// it is not reset between calls.
        /// </summary>
        private LineElementVO _currentLine;

        /// <summary>
        /// Read by the element builders for LinesAreRequired and DefaultDataTypeGuid.
        /// </summary>
        private ConfigurationImporterVO _configurationImporter;

        #endregion

        #region [Metodos]

        public TextLayoutVO CreateTextDelimitedLayout(ConfigurationImporterVO configurationImporter,
            GenericImportVO genericImport)
        {
            this._configurationImporter = configurationImporter;
            // Validation runs before the layout is built, so a rejected document throws before any
            // new layout is created.
            this.ValidateInitializerAndFinalizerLines(configurationImporter);
            this.PopulateTextDelimitedLayout(configurationImporter);
            this.SweepLayoutTextDelimitedElements(genericImport.GenericElements);
            return this._currentLayout;
        }

        private void ValidateInitializerAndFinalizerLines(ConfigurationImporterVO configurationImporter)
        {
            StringReader stringReader = new StringReader(configurationImporter.DocumentContent);
            int count = 1;
            string currentLine;
            while ((currentLine = stringReader.ReadLine()) != null)
            {
                if (string.IsNullOrEmpty(currentLine))
                    continue;

                // Each marker check is skipped when its configured value is null or empty.
                // Otherwise every non-empty line must carry the marker, not only the first or last
                // line.
                if (!string.IsNullOrEmpty(configurationImporter.InitializerLine)
                    && !currentLine.StartsWith(configurationImporter.InitializerLine))
                {
                    throw new Exception(string.Format("Foi definido que o documento possui inicializador de linha: '{0}', e a linha: '{1}' não possui ou é inválida", configurationImporter.InitializerLine, count));
                }

                if (!string.IsNullOrEmpty(configurationImporter.FinisherLine)
                    && !currentLine.EndsWith(configurationImporter.FinisherLine))
                {
                    throw new Exception(string.Format("Foi definido que o documento possui finalizador de linha: '{0}', e a linha: '{1}' não possui ou é inválida", configurationImporter.FinisherLine, count));
                }

                count += 1;
            }
        }

        private void PopulateTextDelimitedLayout(ConfigurationImporterVO configurationImporter)
        {
            this._currentLayout = new TextLayoutVO
                                      {
                                          LayoutGuid = string.Format("LAY_{0}", Guid.NewGuid()),
                                          Name = configurationImporter.Name,
                                          Description = configurationImporter.Description,
                                          LayoutType = LayoutTypeEnum.Txt,
                                          Delimiter = configurationImporter.Demiliter,
                                          InitializerLine = configurationImporter.InitializerLine,
                                          FinisherLine = configurationImporter.FinisherLine,
                                          LimitOfCaracters = configurationImporter.LimitOfCaracters,
                                      };
        }

        private void SweepLayoutTextDelimitedElements(IEnumerable<GenericElementVO> elements)
        {
            // Element types other than Field and Line fall through the switch and are ignored,
            // together with their children.
            foreach (GenericElementVO element in elements)
            {
                switch (element.Type)
                {
                    case GenericElementTypeEnum.Field:
                        this.SweepFieldElement(element);
                        break;
                    case GenericElementTypeEnum.Line:
                        this.SweepLineElement(element);
                        break;
                }
            }
        }

        private void SweepFieldElement(GenericElementVO genericElement)
        {
            FieldElementVO fieldElement = this.PopulateFieldElement(genericElement);
            // Precondition: a line element must come before any field in walk order, because the
            // field is added to _currentLine.
            this._currentLine.Elements.Add(fieldElement);
        }

        private void SweepLineElement(GenericElementVO genericElement)
        {
            LineElementVO lineElement = this.PopulateLineElement(genericElement);
            this._currentLine = lineElement;
            // Lines are always added at the top level of the layout, so a line nested under
            // another line ends up as its sibling. After the children are swept, _currentLine
            // stays on the last nested line.
            this._currentLayout.Elements.Add(this._currentLine);

            if (genericElement.Elements != null && genericElement.Elements.Count > 0)
            {
                this.SweepLayoutTextDelimitedElements(genericElement.Elements);
            }
        }

        private LineElementVO PopulateLineElement(GenericElementVO genericElement)
        {
            // Sequence is computed before the line is added, so the first line gets 1, and with
            // two lines already in the layout the next one gets 3.
            LineElementVO lineElement = new LineElementVO
                                          {
                                              ElementGuid = string.Format("LIN_{0}", Guid.NewGuid()),
                                              Name = genericElement.Name,
                                              IsRequired = this._configurationImporter.LinesAreRequired,
                                              Sequence = this._currentLayout.Elements.Count + 1,
                                              InitialValue = genericElement.Value
                                          };

            return lineElement;
        }

        private FieldElementVO PopulateFieldElement(GenericElementVO genericElement)
        {
            // Fields are always required and non-static, whatever the configuration says. Sequence
            // counts the current line's fields, so numbering restarts at 1 for each line.
            FieldElementVO fieldElement = new FieldElementVO()
                                              {
                                                  ElementGuid = string.Format("FLD_{0}", Guid.NewGuid()),
                                                  Name = genericElement.Name,
                                                  IsRequired = true,
                                                  IsStaticValue = false,
                                                  DataTypeGuid = this._configurationImporter.DefaultDataTypeGuid,
                                                  RemoveWhiteSpaceType = RemoveWhiteSpaceTypeEnum.None,
                                                  Sequence = this._currentLine.Elements.Count + 1
                                              };

            return fieldElement;
        }

        #endregion
    }
}
