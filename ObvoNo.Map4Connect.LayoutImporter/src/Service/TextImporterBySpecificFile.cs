/*
 * Turns a description file into a positional or delimited text layout by reading the file line by
 * line. A line that begins with LineStarterCharacter opens a new line element in the layout. Any
 * other non-empty line becomes a field element appended to the most recent line element. The
 * settings, the layout being built and the current line element are kept in instance fields that
 * the private methods share during one call. Any exception makes the public method return null.
 */
namespace ObvoNo.Map4Connect.LayoutImporter.Service
{
    using System;
    using System.IO;
    using System.Linq;
    using Interface.ValueObject.GeneralObjects.Child.Text.Element;
    using Interface.ValueObject.GeneralObjects.Child.Text.Layout;
    using Interface.ValueObject.GeneralObjects.Importer.SpecificFile;
    using Interface.ValueObject.GeneralObjects.Parent;
    using Helper.General;

    public class TextImporterBySpecificFile
    {
        private TextLayoutEspecificFileVO _textLayoutImporter;

        private TextLayoutVO _currentLayout;
        private LineElementVO _currentLine;

        public TextLayoutVO CreateTextPositionalLayoutFromFile(TextLayoutEspecificFileVO textLayoutImporter)
        {
            try
            {
                // When unlicensed, this returns whatever _currentLayout already holds: null on a
                // new instance, or the layout from an earlier call.
                if (!LicenseController.Instance.VerifyIsLicensed())
                    return _currentLayout;

                _textLayoutImporter = textLayoutImporter;

                _currentLayout = PopulateTextLayout();

                // StringReader.ReadLine splits on both \r\n and \n, so files with either line
                // ending give the same lines.
                var lines = new StringReader(File.ReadAllText(_textLayoutImporter.FilePath));
                string tempLine;

                #region Read and Process lines

                while ((tempLine = lines.ReadLine()) != null)
                {
                    // Blank lines are skipped, so they neither end nor start a group of fields.
                    if (string.IsNullOrEmpty(tempLine))
                        continue;

                    // Any other layout type adds no elements, so only the layout header filled by
                    // PopulateTextLayout is returned.
                    switch (_textLayoutImporter.LayoutTypeToImport)
                    {
                        case LayoutTypeEnum.TextPositional:
                            ProcessTextPositionalLayout(tempLine);
                            break;
                        case LayoutTypeEnum.TextDelimited:
                            ProcessTextDelimitedLayout(tempLine);
                            break;
                    }
                }

                #endregion
            }
            catch (Exception)
            {
                // Any failure throws away the partly built layout. Examples are a missing file, a
                // bad length value, or a positional field before any starter line.
                return null;
            }

           

            return _currentLayout;
        }

        #region Text Positional Layout

        private void ProcessTextPositionalLayout(string lineValue)
        {

            //Aqui é uma linha do feed que não contém a informaçãod e inicio da linha
            //ou seja, deve ser criado um campo dentro da última linha
            if (!lineValue.StartsWith(_textLayoutImporter.LineStarterCharacter))
            {
                // In positional mode, a field line before the first starter line is an error, and
                // the method ends up returning null.
                if (_currentLine == null)
                    throw new Exception("Não existe linha para a coluna");

               // A field line holds a name and a length separated by DelimiterPositionalImporter.
               // With ';', "CODE;10" gives the name "CODE" and the length 10.
               var fieldParameters = lineValue.Split(_textLayoutImporter.DelimiterPositionalImporter);

               // Field sequences start at 1 within each line element, so the third field of a line
               // gets 3.
               var field = PopulatePositionalFieldElement(fieldParameters, _currentLine.Elements.Count + 1);

               _currentLine.Elements.Add(field);

               return;
            }

            // Only the starter prefix is removed. With a starter of "#", "#HEADER|H" becomes
            // "HEADER|H".
            var startingLineValue = lineValue.Remove(0, _textLayoutImporter.LineStarterCharacter.Length);

            // Line sequences start at 1 across the whole layout.
            _currentLine = PopulateLineElement(startingLineValue,_currentLayout.Elements.Count +1);

            _currentLayout.Elements.Add(_currentLine);

        }

        private FieldElementVO PopulatePositionalFieldElement(string[] fieldParameters, int currentSequenceNumber)
        {
            var field = new FieldElementVO();
            field.ElementGuid = string.Format("FLD_{0}", Guid.NewGuid()); ;
            field.Name = fieldParameters[0];
            // A non-numeric length makes Convert.ToInt32 throw. A missing length part makes the
            // index throw.
            field.LengthField = Convert.ToInt32(fieldParameters[1]);
            field.IsRequired = true;
            field.IsStaticValue = false;
            field.DataTypeGuid = _textLayoutImporter.DefaultDataTypeGuid;
            field.Sequence = currentSequenceNumber;

            return field;
        }

        #endregion

        #region Text Delimited

        private void ProcessTextDelimitedLayout(string lineValue)
        {
            //Aqui é uma linha do feed que não contém a informaçãod e inicio da linha
            //ou seja, deve ser criado um campo dentro da última linha
            if (!lineValue.StartsWith(_textLayoutImporter.LineStarterCharacter))
            {
                // Unlike positional mode, field lines that come before the first starter line are
                // dropped without an error.
                if (_currentLine == null)
                    return;

                // The whole raw line becomes the field name, and no length is read or set.
                var field = PopulateDelimitedFieldElement(lineValue, _currentLine.Elements.Count + 1);

                _currentLine.Elements.Add(field);

                return;
            }

            var startingLineValue = lineValue.Remove(0, _textLayoutImporter.LineStarterCharacter.Length);

            _currentLine = PopulateLineElement(startingLineValue,_currentLayout.Elements.Count + 1);
            _currentLayout.Elements.Add(_currentLine);

        }

        private FieldElementVO PopulateDelimitedFieldElement(string name, int currentSequenceNumber)
        {
            var field = new FieldElementVO();
            field.ElementGuid = string.Format("FLD_{0}", Guid.NewGuid()); ;
            field.Name = name;
            field.IsRequired = true;
            field.IsStaticValue = false;
            field.Sequence = currentSequenceNumber;

            field.DataTypeGuid = _textLayoutImporter.DefaultDataTypeGuid;

            return field;
        }

        #endregion

        #region Common features

        private TextLayoutVO PopulateTextLayout()
        {
            var layout = new TextLayoutVO
                             {
                                 LayoutGuid = string.Format("LAY_{0}", Guid.NewGuid()),
                                 Name = _textLayoutImporter.Name,
                                 Description = _textLayoutImporter.Description,
                                 LayoutType = _textLayoutImporter.LayoutTypeToImport,
                                 LimitOfCaracters = _textLayoutImporter.LimitOfCaracters,
                                 InitializerLine = _textLayoutImporter.InitializerLine,
                                 FinisherLine = _textLayoutImporter.FinisherLine
                             };

            // The delimiter is copied only for delimited layouts, so positional layouts keep the
            // default.
            if(layout.LayoutType == LayoutTypeEnum.TextDelimited)
                layout.Delimiter = _textLayoutImporter.TargetDelimitedDelimiter;

            return layout;

        }

        private LineElementVO PopulateLineElement(string lineInformation,int currentSequenceNumber)
        {
            // The first part is the line name and the optional second part is its initial value;
            // any further parts are ignored. With '|', "HEADER|H" gives the name "HEADER" and the
            // initial value "H", while "DETAIL" gives no initial value.
            var infos = lineInformation.Split(_textLayoutImporter.DelimiterOfInitialValue);

            var line = new LineElementVO
                        {
                            ElementGuid = string.Format("LIN_{0}", Guid.NewGuid()),
                            Name = infos[0],
                            IsRequired = _textLayoutImporter.LinesAreRequired,
                            Sequence = currentSequenceNumber
                        };

            if (infos.Count() > 1)
            {
                line.InitialValue = infos[1];
            }

            return line;
        }


        #endregion
    }
}
