// Stand-in for SQL Server: splits a T-SQL batch into statements and rewrites the T-SQL that the utility
// sends (TOP, ISNULL, GETDATE, CONVERT, + between strings, MASTER..) into SQLite's dialect.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public static class TSql
{
    private const char Open = '\u0001', Close = '\u0002';
    private static readonly Regex LineStart = new Regex(@"\G\s*(EXEC|EXECUTE|USE|DECLARE|DROP|RESTORE|BACKUP|CREATE|KILL|GO)\b", RegexOptions.IgnoreCase);

    /// <summary>
    /// Replaces string literals with numbered placeholders and drops comments, so that the rest can be
    /// rewritten without touching the literals.
    /// </summary>
    public static string Mask(string sql, List<string> literals)
    {
        var result = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'')
            {
                var literal = new StringBuilder();
                for (i++; i < sql.Length; i++)
                {
                    if (sql[i] == '\'' && i + 1 < sql.Length && sql[i + 1] == '\'')
                        literal.Append(sql[++i]);
                    else if (sql[i] == '\'')
                        break;
                    else
                        literal.Append(sql[i]);
                }
                if (result.Length > 0 && (result[^1] == 'N' || result[^1] == 'n') && (result.Length == 1 || !char.IsLetterOrDigit(result[^2])))
                    result.Length--;
                result.Append(Open).Append(literals.Count).Append(Close);
                literals.Add(literal.ToString());
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                while (i + 1 < sql.Length && sql[i + 1] != '\n') i++;
            else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? sql.Length : end + 1;
                result.Append(' ');
            }
            else
                result.Append(c);
        }
        return result.ToString();
    }

    /// <summary>Puts the literals back, quoted for SQLite.</summary>
    public static string Unmask(string masked, List<string> literals)
    {
        return Regex.Replace(masked, Open + @"(\d+)" + Close, m => "'" + literals[int.Parse(m.Groups[1].Value)].Replace("'", "''") + "'");
    }

    /// <summary>The value of a literal, a placeholder or a name.</summary>
    public static string Value(string masked, List<string> literals)
    {
        masked = masked.Trim();
        Match match = Regex.Match(masked, "^" + Open + @"(\d+)" + Close + "$");
        return match.Success ? literals[int.Parse(match.Groups[1].Value)] : masked.Trim('[', ']');
    }

    /// <summary>Splits a masked batch at semicolons and at lines that start another statement.</summary>
    public static List<string> Split(string masked)
    {
        var statements = new List<string>();
        var current = new StringBuilder();
        int depth = 0;
        for (int i = 0; i < masked.Length; i++)
        {
            char c = masked[i];
            if (c == '(') depth++;
            if (c == ')') depth--;
            if (c == '[')
            {
                int end = masked.IndexOf(']', i);
                end = end < 0 ? masked.Length - 1 : end;
                current.Append(masked, i, end - i + 1);
                i = end;
                continue;
            }
            // Statements are split at semicolons and at lines opening with one of the listed
            // keywords rather than by parsing as SQL Server does, so a statement that continues on
            // a line starting with such a word is cut in two.
            if (depth == 0 && (c == ';' || (c == '\n' && LineStart.IsMatch(masked, i + 1))))
                Add(statements, current);
            else
                current.Append(c);
        }
        Add(statements, current);
        return statements;
    }

    private static void Add(List<string> statements, StringBuilder current)
    {
        string statement = current.ToString().Trim();
        if (statement.Length > 0 && !statement.Equals("GO", StringComparison.OrdinalIgnoreCase))
            statements.Add(statement);
        current.Clear();
    }

    /// <summary>Rewrites a masked T-SQL statement into SQLite's dialect (still masked).</summary>
    public static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\bMASTER\s*\.\s*(dbo)?\s*\.", "sys.", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\s*\.", "", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
        // SQLite's datetime gives text in whole seconds, where GETDATE returns a datetime value
        // with milliseconds.
        sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "datetime('now', 'localtime')", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", RegexOptions.IgnoreCase);
        // A plus sign becomes concatenation only beside a literal; between two string columns it
        // stays SQLite's numeric addition, unlike SQL Server, which joins the strings.
        sql = Regex.Replace(sql, @"\+(?=\s*" + Open + ")|(?<=" + Close + @"\s*)\+", "||");

        Match convert;
        while ((convert = Regex.Match(sql, @"\bCONVERT\s*\(", RegexOptions.IgnoreCase | RegexOptions.RightToLeft)).Success)
        {
            int start = convert.Index + convert.Length, depth = 1, end = start;
            var args = new List<string>();
            for (int last = start; depth > 0 && end < sql.Length; end++)
            {
                if (sql[end] == '(') depth++;
                if (sql[end] == ')') depth--;
                if ((sql[end] == ',' && depth == 1) || depth == 0)
                {
                    args.Add(sql.Substring(last, end - last).Trim());
                    last = end + 1;
                }
            }
            string type = Regex.Replace(args[0], @"\(.*\)", "").Trim().ToLowerInvariant();
            string expression = args.Count > 1 ? args[1] : "NULL";
            // A character CONVERT with any style other than 113 becomes a plain cast to text, so
            // the style SQL Server would apply is ignored.
            string replacement = type == "date" ? $"date({expression})"
                : type.Contains("datetime") ? $"datetime({expression})"
                : type.Contains("char") && args.Count > 2 && args[2] == "113" ? $"tsql_style113({expression})"
                : Regex.IsMatch(type, "int|bit") ? $"CAST({expression} AS INTEGER)"
                : Regex.IsMatch(type, "float|real|decimal|numeric|money") ? $"CAST({expression} AS REAL)"
                : $"CAST({expression} AS TEXT)";
            sql = sql.Substring(0, convert.Index) + replacement + sql.Substring(end);
        }

        Match top = Regex.Match(sql, @"^\s*SELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
        if (top.Success)
            sql = "SELECT " + top.Groups[1].Value + sql.Substring(top.Length) + " LIMIT " + top.Groups[2].Value;
        return sql;
    }

    /// <summary>CONVERT(varchar, date, 113): dd mon yyyy hh:mi:ss:mmm.</summary>
    public static object Style113(object value)
    {
        return value is string text && DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime date)
            ? date.ToString("dd MMM yyyy HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture)
            : value;
    }
}
