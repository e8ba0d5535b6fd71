/*
 * Provides stateless string and object helpers. They build and pick apart database connection
 * strings (SQL Server style, Oracle descriptors, Informix, PostgreSQL), convert values and check
 * WinForms text boxes. The Oracle formatters emit descriptors whose HOST=, PORT=, SID= and
 * SERVICE_NAME= parts the Get...Oracle readers parse back by cutting at the next closing
 * parenthesis. Other helpers rewrite serialized XML headers, hash strings with MD5, strip accents
 * and turn hex text into bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public static class StringHelper
{
    #region [Attributes]

    /// <summary>
    /// Key prefixes that include the equals sign, suited to the field argument of
    /// GetFieldFromConnectionString; GetUserOracle and GetPasswordOracle match on User_Id and
    /// Password.
    /// </summary>
    public const string Data_Source = "Data Source=";
    public const string Initial_Catalog = "Initial Catalog=";
    public const string User_ID = "User ID=";
    public const string User_Id = "User Id=";
    public const string Password = "Password=";
    public const string Host = "Host=";
    public const string Service = "Service=";
    public const string Database = "Database=";
    public const string Server = "Server=";
    public const string Port = "Port=";
    public const char Semicolon = ';';

    #endregion[Attributes]

    #region [Extended Methods]

    public static string GetValueString(this string str, string defaultValue = null)
    {
        string retorno;
        // Null or empty input yields defaultValue, or an empty string when no default is given; ""
        // with "x" gives "x".
        retorno = !String.IsNullOrEmpty(str) ? str : defaultValue ?? String.Empty;
        return retorno;
    }

    public static string GetFieldFromConnectionString(this string connectionString, string field, char separator)
    {
        // Takes the first segment containing field anywhere (case-sensitive), then strips every
        // occurrence of the field text and separator from it: "Server=a;Database=b" with
        // "Database=" and ';' gives "b"; no matching segment gives null.
        var split = connectionString.Split(separator).ToList();
        var value = split.Find(f => f.Contains(field));
        return !String.IsNullOrEmpty(value) ? value.Replace(field, String.Empty).Replace(Convert.ToString(separator), String.Empty) : null;
    }

    public static string GetServerOracle(this string connectionString)
    {
        string[] split;
        // The whole descriptor has no semicolons, so it sits in one segment: in "Data
        // Source=(...(HOST=db1)(PORT=1521))..." the text after HOST= (5 characters) is
        // "db1)(PORT=1521))..." and cutting at the first ')' leaves "db1". A HOST= with no ')'
        // after it makes Substring throw ArgumentOutOfRangeException.
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            if (field.Contains("HOST="))
            {
                var result = field.Substring(field.IndexOf("HOST=") + 5, field.Length - (field.IndexOf("HOST=") + 5));
                return result.Substring(0, result.IndexOf(")"));
            }
        }

        return null;
    }

    public static string GetPortOracle(this string connectionString)
    {
        string[] split;
        // Same cut as GetServerOracle with PORT=, so (PORT=1521) gives "1521".
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            if (field.Contains("PORT="))
            {
                var result = field.Substring(field.IndexOf("PORT=") + 5, field.Length - (field.IndexOf("PORT=") + 5));
                return result.Substring(0, result.IndexOf(")"));
            }
        }

        return null;
    }

    public static string GetUserOracle(this string connectionString)
    {
        string[] split;
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            // Within each segment uid= is tried before User Id= (8 characters), and the rest of
            // the segment is returned: "User Id=scott" gives "scott". Matching is case-sensitive,
            // so "User ID=" is not found.
            if (field.Contains("uid="))
                return field.Substring(field.IndexOf("uid=") + 4, field.Length - (field.IndexOf("uid=") + 4));

            if (field.Contains(User_Id))
                return field.Substring(field.IndexOf(User_Id) + 8, field.Length - (field.IndexOf(User_Id) + 8));
        }

        return null;
    }

    public static string GetPasswordOracle(this string connectionString)
    {
        string[] split;
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            // Same order as GetUserOracle: pwd= (4 characters) before Password= (9 characters),
            // returning the rest of the segment.
            if (field.Contains("pwd="))
                return field.Substring(field.IndexOf("pwd=") + 4, field.Length - (field.IndexOf("pwd=") + 4));

            if (field.Contains(Password))
                return field.Substring(field.IndexOf(Password) + 9, field.Length - (field.IndexOf(Password) + 9));
        }

        return null;
    }

    public static string GetSIDOracle(this string connectionString)
    {
        string[] split;
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            // 4 is the length of SID=; the value ends at the next ')', as in descriptors from
            // FormatConnectionStringOracle.
            if (field.Contains("SID="))
            {
                var result = field.Substring(field.IndexOf("SID=") + 4, field.Length - (field.IndexOf("SID=") + 4));
                return result.Substring(0, result.IndexOf(")"));

            }
        }
        return null;
    }

    public static string GetServiceNameOracle(this string connectionString)
    {
        string[] split;
        split = connectionString.Split(Semicolon);

        foreach (var field in split)
        {
            // 13 is the length of SERVICE_NAME=, matching the descriptor from
            // FormatConnectionStringOracleService.
            if (field.Contains("SERVICE_NAME="))
            {
                var result = field.Substring(field.IndexOf("SERVICE_NAME=") + 13, field.Length - (field.IndexOf("SERVICE_NAME=") + 13));
                return result.Substring(0, result.IndexOf(")"));

            }
        }
        return null;
    }

    public static string FormatConnectionString(string server, string database, string user, string password)
    {
        // A null or empty database leaves the Initial Catalog part out entirely.
        return (!String.IsNullOrEmpty(database)) ?
            string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};", server, database, user, password)
            : string.Format("Data Source={0};Persist Security Info=True;User ID={1};Password={2};", server, user, password);
    }

    public static string FormatConnectionStringOracle(string host, string port, string sid, string user, string password)
    {
        // Names the database by SID; the Get...Oracle readers recover host, port, SID, user and
        // password from this text.
        return string.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))(CONNECT_DATA=(SID={2})));User Id={3};Password={4};",
        host, port, sid, user, password);
    }

    public static string FormatConnectionStringOracleService(string host, string port, string serviceName, string user, string password)
    {
        return string.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))(CONNECT_DATA=(SERVICE_NAME={2})));User Id={3};Password={4};",
        host, port, serviceName, user, password);
    }
    public static string FormatConnectionStringInformix(string host, string port, string database, string user, string password, string dbservice)
    {
        // Arguments are placed by index, so port fills Service= and dbservice fills Server=, with
        // protocol onsoctcp and a 60-second timeout fixed.
        return string.Format("Password={0};User ID={1};Host={2};Database={3};Server={4};Service={5};Protocol=onsoctcp;Connection Timeout=60;", password, user, host, database, dbservice, port);
    }
    public static string FormatConnectionStringPostgre(string server, string port, string database, string user, string password)
    {
        return string.Format("Server={0};Port={1};Database={2};User Id={3};Password={4};", server, port, database, user, password);
    }

    public static string ReplaceTrueOrFalse(this bool value)
    {
        // Returns the Portuguese words for yes and no.
        return (value) ? "Sim" : "Não";
    }

    /// <summary>
    /// These wrappers call Convert with the current culture; a null value gives zero for the
    /// numeric ones and DateTime.MinValue for ToDateTime, while unparsable text throws
    /// FormatException.
    /// </summary>
    public static double ToDouble(this object value)
    {
        return Convert.ToDouble(value);
    }

    public static short ToInt16(this object value)
    {
        return Convert.ToInt16(value);
    }

    public static int ToInt32(this object value)
    {
        return Convert.ToInt32(value);
    }

    public static Int64 ToInt64(this object value)
    {
        return Convert.ToInt64(value);
    }

    public static long ToLong(this object value)
    {
        // Same as ToInt64, since long and Int64 are one type.
        return Convert.ToInt64(value);
    }

    public static DateTime ToDateTime(this object value)
    {
        return Convert.ToDateTime(value);
    }

    public static XmlNode ToXmlNode(this string value)
    {
        // Returns the root element of a newly parsed document; malformed text throws XmlException.
        var xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(value);
        return xmlDocument.DocumentElement;
    }

    public static string ToStrDateTimeFormat(this string value, string format)
    {
        // Parses with the current culture, then formats with the given pattern.
        return Convert.ToDateTime(value).ToString(format);
    }

    public static string DuplicateBar(this string value)
    {
        // Doubles every backslash: C:\temp becomes C:\\temp.
        return value.Replace("\\", "\\\\");
    }
    #endregion [Extended Methods]

    #region [Managed Methods]

    internal static string RemoveLastCaracterByPrm(string content, string prm)
    {
        // Drops one trailing character only when it equals prm, so prm must be a single character
        // to match at all: "a,b," with "," gives "a,b". Empty content makes Substring throw.
        string lastCaracter = content.Substring(content.Length - 1, 1);
        if (lastCaracter == prm)
            content = content.Substring(0, content.Length - 1);
        return content;
    }

    public static bool ValidateTextEmpty(Control.ControlCollection controlCollection, out string failedMessage, string[] nameException = null)
    {
        bool result = true;
        List<string> failedMessages = new List<string>();
        // Checks only direct children, not controls inside child containers. Empty TextBox and
        // MaskedTextBox controls not named in nameException are collected by Name and joined as
        // "txtA, txtB", and the result is false if any were found; with none, failedMessage is an
        // empty string.
        foreach (Control control in controlCollection)
        {
            if (control is TextBox)
            {
                if (control.Text == String.Empty && NameException(control, nameException))
                {
                    failedMessages.Add(control.Name);
                    result = false;
                }
            }
            if (control is MaskedTextBox)
            {
                if (control.Text == String.Empty && NameException(control, nameException))
                {
                    failedMessages.Add(control.Name);
                    result = false;
                }
            }
        }
        failedMessage = string.Join(", ", failedMessages);
        return result;
    }

    internal static void ReplaceValueByPrm(Control.ControlCollection controlCollection, string prmOldValue, string prmNewValue, string[] nameException = null)
    {
        // Same filtering as ValidateTextEmpty, but replaces every occurrence of prmOldValue in the
        // text of non-empty controls.
        foreach (Control control in controlCollection)
        {
            if (control is TextBox)
                if (control.Text != String.Empty && NameException(control, nameException))
                    control.Text = control.Text.Replace(prmOldValue, prmNewValue);
            if (control is MaskedTextBox)
                if (NameException(control, nameException))
                    if (control.Text != String.Empty)
                        control.Text = control.Text.Replace(prmOldValue, prmNewValue);
        }
    }

    private static bool NameException(Control control, string[] nameException)
    {
        // Returns false when the control's Name is listed, meaning the control is skipped, and
        // true otherwise, including for a null list.
        if (nameException != null)
        {
            foreach (string name in nameException)
                if (control.Name == name) return false;
        }
        return true;
    }

    public static T[] RemoveAt<T>(this T[] source, int index)
    {
        // index must lie in 0..Length-1: for [a,b,c] and index 1 the first copy takes a, the
        // second moves c to position 1, giving [a,c]. An empty source throws OverflowException at
        // this allocation.
        T[] dest = new T[source.Length - 1];
        if (index > 0)
            Array.Copy(source, 0, dest, 0, index);

        if (index < source.Length - 1)
            Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

        return dest;
    }

    public static string RegularizeXml(this string xml)
    {
        // Replaces only these exact texts: the declaration is relabelled UTF-8 without re-encoding
        // anything, the listed xsi:type values are dropped from CrossTalk_Body, and the xsd and
        // xsi namespace declarations are removed wherever they appear.
        xml = xml
        .Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>")
        .Replace("<CrossTalk_Message xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">", "<CrossTalk_Message>")
        .Replace("<CrossTalk_Body xsi:type=\"SinalizationExistenceWS\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"ErrorFilesWS\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"SendLogsWS\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"SimpleRequestDataRetrieveVO\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"CrossTalkBodyConfrontationSend\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"TransformationProcessCode2000VO\">", "<CrossTalk_Body>")
        .Replace("<CrossTalk_Body xsi:type=\"TransformationProcessCode3000VO\">", "<CrossTalk_Body>")
        .Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "")
        .Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "");

        return xml;
    }

    /// <summary>
    /// Returns 32 uppercase hex digits; the input is read as ASCII, so each non-ASCII character is
    /// hashed as '?'.
    /// </summary>
    public static string CalculateMd5Hash(this string inputString, MD5 md5Instance = null)
    {
        //If we don't have an instance of the MD5 class, get one
        if (md5Instance == null) md5Instance = MD5.Create();

        //Convert our input string to a byte array and compute the hash
        byte[] data = md5Instance.ComputeHash(Encoding.ASCII.GetBytes(inputString));

        //Create a new StringBuilder to collect the bytes and create a string
        StringBuilder stringBuilder = new StringBuilder();

        //Loop through each byte of the hashed data and format each one as a hexadecimal string.
        foreach (byte currentByte in data) stringBuilder.Append(currentByte.ToString("X2"));

        //Return the hexadecimal string.
        return stringBuilder.ToString();
    }

    public static string RemoveAccents(string text)
    {
        StringBuilder sbReturn = new StringBuilder();
        // FormD splits accented letters into a base letter plus combining marks, and those marks
        // are dropped: "ação" becomes "acao".
        var arrayText = text.Normalize(NormalizationForm.FormD).ToCharArray();
        foreach (char letter in arrayText)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(letter) != UnicodeCategory.NonSpacingMark)
                sbReturn.Append(letter);
        }
        return sbReturn.ToString();
    }

    public static IEnumerable<byte> GetBytesFromByteString(string value)
    {
        // Reads two hex digits per byte, so "0AFF" yields 10 and 255; it runs lazily, so an odd
        // length or a non-hex digit throws only when enumeration reaches it.
        for (int i = 0; i < value.Length; i += 2)
            yield return Convert.ToByte(value.Substring(i, 2), 16);
    }

    #endregion [Managed Methods]
}
