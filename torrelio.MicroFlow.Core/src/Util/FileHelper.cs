using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Util
{
    /// <summary>
    /// Leitura e gravacao de arquivos e montagem de nomes de arquivo por padrao.
    /// </summary>
    public static class FileHelper
    {
        private static string _configDirectory;

        /// <summary>
        /// Pasta Config do MicroFlow: ao lado da pasta da aplicacao (&lt;app&gt;/../Config), ou a
        /// que o programa que hospeda o MicroFlow definir.
        /// </summary>
        public static string ConfigDirectory
        {
            set { _configDirectory = value; }
            get
            {
                if (_configDirectory != null)
                    return _configDirectory;
                var appDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                return Path.Combine(Path.GetDirectoryName(appDirectory), "Config");
            }
        }

        public static string ReadFile(string path)
        {
            return RemoveBOM(File.ReadAllText(path, Encoding.UTF8));
        }

        /// <summary>
        /// Grava o conteudo na pasta Config (ConfigDirectory).
        /// </summary>
        public static void SaveConfiguration(string fileName, string content)
        {
            Directory.CreateDirectory(ConfigDirectory);
            File.WriteAllText(Path.Combine(ConfigDirectory, fileName), content, new UTF8Encoding(false));
        }

        public static string RemoveBOM(string contents)
        {
            if (string.IsNullOrEmpty(contents))
                return contents;

            if (contents[0] == '\uFEFF')
                contents = contents.Substring(1);

            if (contents.StartsWith("ï»¿"))
                contents = contents.Substring(3);

            return contents;
        }

        /// <summary>
        /// Campo pos (a partir de 0) da primeira linha do texto cujo primeiro campo, separado por
        /// separator, e lineId. Vazio quando a linha nao existe.
        /// </summary>
        public static string GetValueText(string document, string lineId, string separator, int position)
        {
            var lines = document.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var fields = lines.Select(l => l.Split(new[] { separator }, StringSplitOptions.None))
                              .FirstOrDefault(f => f[0] == lineId);

            return fields == null ? string.Empty : fields[position];
        }

        /// <summary>
        /// Nome de arquivo a partir do padrao: {Guid} vira um novo Guid, {xpath|expressao|} o
        /// valor do XPath no conteudo e {valuetxt|separador§linha§posicao|} o campo da linha do
        /// texto.
        /// </summary>
        public static string GetNameFilePattern(string pattern, string content)
        {
            var name = Regex.Replace(pattern, @"\{guid\}", m => Guid.NewGuid().ToString(), RegexOptions.IgnoreCase);

            name = Regex.Replace(name, @"\{xpath\|(.*?)\|\}", m =>
                XmlHelper.GetValueByXPathComplete(content, m.Groups[1].Value, true), RegexOptions.IgnoreCase);

            name = Regex.Replace(name, @"\{valuetxt\|(.*?)\|\}", m =>
            {
                var rule = m.Groups[1].Value.Split('§');
                return GetValueText(content, rule[1], rule[0], int.Parse(rule[2]));
            }, RegexOptions.IgnoreCase);

            foreach (var invalid in new[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" })
                name = name.Replace(invalid, string.Empty);

            return name;
        }
    }
}
