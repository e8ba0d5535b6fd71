using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.FileWriter.Model
{
    /// <summary>
    /// VO de configuração do componente.
    /// </summary>
    [XmlRoot]
    public class FileWriterVO
    {
        /// <summary>
        /// Caminho de saída do arquivo 
        /// com documento.
        /// </summary>
        [XmlElement]
        public string OutputPath;

        /// <summary>
        /// Padrão de escrita do nome
        /// do arquivo de saída.
        /// </summary>
        [XmlElement]
        public string FileNamePattern;
    }
}
