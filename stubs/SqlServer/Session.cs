// Stand-in for SQL Server: one client session. It logs the client in, then runs each batch or
// sp_executesql call statement by statement on the SQLite files of the catalogue.
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class Session
{
    private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    private readonly Server _server;
    private readonly TcpClient _client;
    private readonly TdsStream _tds;
    private readonly Dictionary<string, object> _variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    private SqliteConnection _connection;
    private DatabaseInfo _database;
    private string _loginDatabase;
    private bool _inProcedure;
    public readonly int Spid;
    public readonly List<string> Errors = new List<string>();

    public Session(Server server, int spid, TcpClient client)
    {
        _server = server;
        Spid = spid;
        _client = client;
        _tds = new TdsStream(client == null ? Stream.Null : client.GetStream()) { Spid = spid };
    }

    /// <summary>Ends the session, as KILL does.</summary>
    public void Abort()
    {
        _client?.Close();
    }

    public void Run()
    {
        try
        {
            for (TdsMessage message = _tds.Read(); message != null; message = _tds.Read())
            {
                if (message.Type == TdsStream.PreLogin)
                    _tds.PreLoginResponse();
                else if (message.Type == TdsStream.Login7 && !Login(message))
                    return;
                else if (message.Type == TdsStream.Batch || message.Type == TdsStream.Rpc)
                {
                    if ((message.Status & 0x18) != 0)
                        Use(_loginDatabase, false);
                    Respond(message);
                }
                else if (message.Type == TdsStream.Attention)
                {
                    // SQL Server cancels the running request on an attention; here a batch always
                    // runs to completion before the next packet is read, so only the
                    // acknowledgement with the attention bit 0x20 is sent.
                    _tds.Done(0xFD, 0x20, 0);
                    _tds.Flush(true);
                }
            }
        }
        catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
        {
        }
        finally
        {
            _connection?.Dispose();
            _server.End(this);
            _client?.Close();
        }
    }

    private bool Login(TdsMessage message)
    {
        var reader = new TdsReader(message.Data);
        string user = reader.LoginField(40), password = reader.LoginPassword(44), database = reader.LoginField(68);
        try
        {
            // Only the one login given on the command line is accepted, whereas SQL Server checks
            // its own logins and permissions.
            if (user != _server.User || password != _server.Password)
                throw new SqlError(18456, $"Login failed for user '{user}'.");
            _loginDatabase = database == "" ? _server.DefaultDatabase : database;
            try
            {
                Use(_loginDatabase, false);
            }
            catch (SqlError)
            {
                throw new SqlError(4060, $"Cannot open database \"{_loginDatabase}\" requested by the login. The login failed.");
            }
        }
        catch (SqlError error)
        {
            _tds.Message(error.Number, 14, error.Message);
            _tds.Done(0xFD, TdsStream.DoneError, 0);
            _tds.Flush(true);
            return false;
        }
        _tds.EnvChange(1, _database.Name, "master");
        _tds.CollationChange();
        _tds.LoginAck();
        _tds.EnvChange(4, _tds.PacketSize.ToString(), _tds.PacketSize.ToString());
        _tds.Done(0xFD, 0, 0);
        _tds.Flush(true);
        return true;
    }

    private void Use(string name, bool tell)
    {
        DatabaseInfo database = _server.Catalog.Usable(name, 911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        _connection?.Dispose();
        _connection = _server.Catalog.Open(database);
        _connection.CreateFunction("DB_ID", (string n) => _server.Catalog.Find(n)?.Id);
        _connection.CreateFunction("tsql_style113", (object value) => TSql.Style113(value));
        _connection.CreateFunction("tsql_get", (string n) => _variables.TryGetValue(n, out object value) ? value : null, false);
        _connection.CreateFunction("tsql_set", (string n, object value) => _variables[n] = value, false);
        if (tell && _database != null)
            _tds.EnvChange(1, database.Name, _database.Name);
        _database = database;
        _server.Catalog.SetProcess(Spid, database.Id);
    }

    /// <summary>Runs a batch, or an RPC call of sp_executesql, and sends its results.</summary>
    private void Respond(TdsMessage message)
    {
        var reader = new TdsReader(message.Data);
        reader.SkipHeaders();
        string sql;
        _variables.Clear();
        _inProcedure = message.Type == TdsStream.Rpc;
        // A failing statement stops the rest of the batch here, while SQL Server goes on with the
        // next statement after the many errors that end only the statement.
        try
        {
            if (message.Type == TdsStream.Batch)
                sql = reader.Unicode((message.Data.Length - reader.Position) / 2);
            else
            {
                int nameLength = reader.UShort();
                string procedure = nameLength == 0xFFFF ? (reader.UShort() == 10 ? "sp_executesql" : "?") : reader.Unicode(nameLength);
                reader.UShort();
                if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new SqlError(2812, $"Could not find stored procedure '{procedure}'.");
                var parameters = new List<object>();
                var names = new List<string>();
                while (!reader.AtEnd && parameters.Count < 2 + names.Count)
                {
                    string name = reader.Unicode(reader.Byte());
                    reader.Byte();
                    object value = reader.Value();
                    if (parameters.Count >= 2)
                        _variables[name.TrimStart('@')] = value;
                    else
                        parameters.Add(value);
                    if (parameters.Count == 2 && names.Count == 0)
                        names.AddRange(Regex.Matches(parameters[1] as string ?? "", @"@\w+").Select(m => m.Value));
                }
                sql = parameters[0] as string ?? "";
            }
            RunBatch(sql);
            if (_inProcedure)
            {
                _tds.ReturnStatus(0);
                _tds.Done(0xFE, 0, 0);
            }
            else
                _tds.Done(0xFD, 0, 0);
        }
        catch (SqlError error)
        {
            Fail(error);
        }
        catch (Exception ex) when (ex is SqliteException || ex is NotSupportedException || ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException || ex is UnauthorizedAccessException || ex is IOException && !(ex.InnerException is SocketException))
        {
            Fail(Translate(ex));
        }
        _tds.Flush(true);
    }

    private void Fail(SqlError error)
    {
        Errors.Add(error.Message);
        _tds.Message(error.Number, 16, error.Message);
        _tds.Done(_inProcedure ? 0xFE : 0xFD, TdsStream.DoneError, 0);
    }

    private static SqlError Translate(Exception ex)
    {
        if (ex is SqliteException)
        {
            Match match = Regex.Match(ex.Message, @"no such table: (?:\w+\.)?(\w+)");
            if (match.Success)
                return new SqlError(208, $"Invalid object name '{match.Groups[1].Value}'.");
            match = Regex.Match(ex.Message, @"no such column: ([\w.]+)");
            if (match.Success)
                return new SqlError(207, $"Invalid column name '{match.Groups[1].Value}'.");
            match = Regex.Match(ex.Message, @"near ""([^""]*)"": syntax error");
            if (match.Success)
                return new SqlError(102, $"Incorrect syntax near '{match.Groups[1].Value}'.");
        }
        // SQLite errors that match none of the patterns above, and the other caught exceptions,
        // reach the client as error 50000 with the raw message rather than the number SQL Server
        // gives for that case.
        return new SqlError(50000, ex.Message);
    }

    /// <summary>Runs the statements of a batch; used by the script mode of the stand-in too.</summary>
    public void RunScript(string sql)
    {
        try
        {
            Use(_server.DefaultDatabase, false);
            foreach (string batch in Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                RunBatch(batch);
        }
        catch (SqlError error)
        {
            Errors.Add(error.Message);
        }
        catch (SqliteException ex)
        {
            Errors.Add(Translate(ex).Message);
        }
        finally
        {
            _connection?.Dispose();
            _server.Catalog.SetProcess(Spid, null);
        }
    }

    private void RunBatch(string sql)
    {
        var literals = new List<string>();
        foreach (string statement in TSql.Split(TSql.Mask(sql, literals)))
            Run(statement, literals);
    }

    private string Value(string masked, List<string> literals)
    {
        masked = masked.Trim();
        if (masked.StartsWith("@"))
            return _variables.TryGetValue(masked.Substring(1), out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : throw Undeclared(masked);
        return TSql.Value(masked, literals);
    }

    private static SqlError Undeclared(string name) => new SqlError(137, $"Must declare the scalar variable \"{name}\".");

    private void Run(string statement, List<string> literals)
    {
        Match m;
        // Only the statement forms matched below are handled by name, and anything else goes to
        // SQLite after translation. SET options such as NOCOUNT are matched and ignored, so row
        // counts are still sent as if NOCOUNT were off.
        if ((m = Regex.Match(statement, @"^USE\s+(.+)$", Options)).Success)
        {
            Use(Value(m.Groups[1].Value, literals), true);
            Done(0);
        }
        else if ((m = Regex.Match(statement, @"^DECLARE\s+@(\w+)\s+[^=]*?(?:=(.*))?$", Options)).Success)
            _variables[m.Groups[1].Value] = m.Groups[2].Success ? Scalar(m.Groups[2].Value, literals) : null;
        else if ((m = Regex.Match(statement, @"^SET\s+@(\w+)\s*=(.*)$", Options)).Success)
            _variables[m.Groups[1].Value] = Scalar(m.Groups[2].Value, literals);
        else if (Regex.IsMatch(statement, @"^SET\s+\w+", Options))
        {
        }
        else if ((m = Regex.Match(statement, @"^SELECT\s+@(\w+)\s*=(.*)$", Options)).Success)
        {
            // SELECT @v = expression FROM ...: the expression is evaluated row by row, seeing the value that
            // the row before gave the variable.
            string name = m.Groups[1].Value;
            if (!_variables.ContainsKey(name))
                throw Undeclared("@" + name);
            string rest = Regex.Replace(m.Groups[2].Value, "@" + name + @"\b", $"tsql_get('{name}')", RegexOptions.IgnoreCase);
            Match from = Regex.Match(rest, @"\sFROM\s", RegexOptions.IgnoreCase);
            string select = from.Success ? $"SELECT tsql_set('{name}', {rest.Substring(0, from.Index)}) {rest.Substring(from.Index)}" : $"SELECT tsql_set('{name}', {rest})";
            using SqliteCommand command = Command(select, literals);
            using SqliteDataReader reader = command.ExecuteReader();
            long rows = 0;
            while (reader.Read())
                rows++;
            Done(rows);
        }
        else if ((m = Regex.Match(statement, @"^EXEC(?:UTE)?\s*\((.*)\)$", Options)).Success)
            RunBatch(Convert.ToString(Scalar(m.Groups[1].Value, literals), CultureInfo.InvariantCulture) ?? "");
        else if ((m = Regex.Match(statement, @"^KILL\s+(\d+)$", Options)).Success)
        {
            _server.Kill(int.Parse(m.Groups[1].Value), Spid);
            Done(0);
        }
        else if ((m = Regex.Match(statement, @"^CREATE\s+DATABASE\s+(\S+)$", Options)).Success)
        {
            _server.Catalog.Create(Value(m.Groups[1].Value, literals));
            Done(0);
        }
        else if ((m = Regex.Match(statement, @"^DROP\s+DATABASE\s+(\S+)$", Options)).Success)
        {
            _server.Catalog.Drop(Value(m.Groups[1].Value, literals));
            Done(0);
        }
        else if ((m = Regex.Match(statement, @"^BACKUP\s+DATABASE\s+(\S+)\s+TO\s+DISK\s*=\s*(\S+)(?:\s+WITH\s+(.*))?$", Options)).Success)
        {
            string path = Value(m.Groups[2].Value, literals).Replace('\\', '/');
            _server.Catalog.Backup(Value(m.Groups[1].Value, literals), path, Regex.IsMatch(m.Groups[3].Value, @"\bDIFFERENTIAL\b", RegexOptions.IgnoreCase));
            Info(3014, "BACKUP DATABASE successfully processed.");
            Done(0);
        }
        else if ((m = Regex.Match(statement, @"^RESTORE\s+(HEADERONLY|FILELISTONLY)\s+FROM\s+DISK\s*=\s*(\S+)", Options)).Success)
        {
            BackupFile backup = BackupFile.Read(Value(m.Groups[2].Value, literals).Replace('\\', '/'));
            var (columns, rows) = m.Groups[1].Value.ToUpperInvariant() == "HEADERONLY" ? Catalog.Header(backup) : Catalog.FileList(backup);
            Send(columns, rows);
        }
        else if ((m = Regex.Match(statement, @"^RESTORE\s+DATABASE\s+(\S+)\s+FROM\s+DISK\s*=\s*(\S+)(?:\s+WITH\s+(.*))?$", Options)).Success)
            Restore(Value(m.Groups[1].Value, literals), Value(m.Groups[2].Value, literals).Replace('\\', '/'), m.Groups[3].Value, literals);
        else
            Query(statement, literals);
    }

    private void Restore(string name, string device, string with, List<string> literals)
    {
        BackupFile backup = BackupFile.Read(device);
        var moves = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        bool replace = false, recovery = true;
        int stats = 0;
        foreach (string option in with.Split(','))
        {
            Match m = Regex.Match(option.Trim(), @"^(MOVE\s+(\S+)\s+TO\s+(\S+)|REPLACE|NORECOVERY|RECOVERY|STATS(?:\s*=\s*(\d+))?)$", Options);
            // Options that match nothing are skipped without an error, where SQL Server reports a
            // syntax error.
            if (!m.Success)
                continue;
            string word = m.Groups[1].Value.ToUpperInvariant();
            if (m.Groups[2].Success)
                moves[Value(m.Groups[2].Value, literals)] = Value(m.Groups[3].Value, literals);
            else if (word == "REPLACE")
                replace = true;
            else if (word == "NORECOVERY")
                recovery = false;
            else if (word.StartsWith("STATS"))
                stats = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 10;
        }
        _server.Catalog.Restore(name, backup, moves, replace, recovery, stats, percent =>
        {
            Info(3211, $"{percent} percent processed.");
            _tds.Done(0xFF, TdsStream.DoneMore, 0);
            _tds.Flush(false);
        });
        Info(3014, $"RESTORE DATABASE successfully processed {backup.Data.Length / 8192 + 1} pages.");
        Done(0);
    }

    private void Info(int number, string text) => _tds.Message(number, 0, text);

    private void Done(long rows) => _tds.Done(_inProcedure ? 0xFF : 0xFD, TdsStream.DoneMore | TdsStream.DoneCount, rows);

    private SqliteCommand Command(string masked, List<string> literals)
    {
        string translated = TSql.Translate(masked);
        SqliteCommand command = _connection.CreateCommand();
        command.CommandText = TSql.Unmask(translated, literals);
        foreach (string name in Regex.Matches(translated, @"@(\w+)").Select(x => x.Groups[1].Value).Distinct(StringComparer.OrdinalIgnoreCase))
        {
            if (!_variables.TryGetValue(name, out object value))
                throw Undeclared("@" + name);
            command.Parameters.AddWithValue("@" + name, value ?? DBNull.Value);
        }
        return command;
    }

    private object Scalar(string expression, List<string> literals)
    {
        using SqliteCommand command = Command("SELECT " + expression, literals);
        object value = command.ExecuteScalar();
        return value == DBNull.Value ? null : value;
    }

    private void Query(string statement, List<string> literals)
    {
        using SqliteCommand command = Command(statement, literals);
        using SqliteDataReader reader = command.ExecuteReader();
        if (reader.FieldCount == 0)
        {
            reader.Close();
            Done(reader.RecordsAffected < 0 ? 0 : reader.RecordsAffected);
            return;
        }
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        var columns = new List<TdsColumn>();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var values = rows.Select(r => r[i]).Where(v => v != null).ToList();
            // Column types are guessed from the returned values, so an empty result or an all-null
            // column is sent as a string column, whereas SQL Server sends each column's declared
            // type.
            char kind = values.Count == 0 || values.Any(v => v is string) ? 's'
                : values.All(v => v is long) ? (values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? 'i' : 'l')
                : values.All(v => v is long || v is double) ? 'f' : values.All(v => v is byte[]) ? 'b' : 's';
            columns.Add(new TdsColumn { Name = reader.GetName(i), Kind = kind });
        }
        Send(columns, rows);
    }

    private void Send(List<TdsColumn> columns, List<object[]> rows)
    {
        _tds.ColumnMetadata(columns);
        foreach (object[] row in rows)
            _tds.Row(columns, row);
        Done(rows.Count);
    }
}
