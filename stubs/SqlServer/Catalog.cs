// Stand-in for SQL Server: the catalogue of databases and sessions (the master database, a SQLite file
// that every session attaches as "sys"), and BACKUP and RESTORE in the stand-in's own backup format.
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class SqlError : Exception
{
    public readonly int Number;

    public SqlError(int number, string message) : base(message)
    {
        Number = number;
    }
}

public class DatabaseInfo
{
    public string Name, State, DataFile, LogFile, DataName, LogName, BaseGuid;
    public long Id;
}

/// <summary>A backup file: a header, then the database's SQLite file.</summary>
public class BackupFile
{
    private const string Magic = "SQL Server stand-in backup";
    public int Type; // 1: full, 5: differential
    public string DatabaseName, BackupSetGuid, DifferentialBaseGuid, DataName, LogName, DataFile, LogFile;
    public DateTime Start, Finish;
    public byte[] Data;

    public void Write(string path)
    {
        // Files written here have their own layout rather than the Microsoft Tape Format that SQL
        // Server's BACKUP writes. A real .bak file therefore fails the magic check in Read and
        // gives 3241. File.Create also overwrites an existing file, where SQL Server's BACKUP
        // without INIT appends a further backup set to the media.
        using var writer = new BinaryWriter(File.Create(path));
        writer.Write(Magic);
        writer.Write(Type);
        foreach (string value in new[] { DatabaseName, BackupSetGuid, DifferentialBaseGuid, DataName, LogName, DataFile, LogFile })
            writer.Write(value ?? "");
        writer.Write(Start.Ticks);
        writer.Write(Finish.Ticks);
        writer.Write(Data.Length);
        writer.Write(Data);
    }

    public static BackupFile Read(string path)
    {
        if (!File.Exists(path))
            throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error 2(The system cannot find the file specified.).");
        try
        {
            using var reader = new BinaryReader(File.OpenRead(path));
            if (reader.ReadString() != Magic)
                throw new InvalidDataException();
            var backup = new BackupFile { Type = reader.ReadInt32() };
            backup.DatabaseName = reader.ReadString();
            backup.BackupSetGuid = reader.ReadString();
            backup.DifferentialBaseGuid = reader.ReadString();
            backup.DataName = reader.ReadString();
            backup.LogName = reader.ReadString();
            backup.DataFile = reader.ReadString();
            backup.LogFile = reader.ReadString();
            backup.Start = new DateTime(reader.ReadInt64());
            backup.Finish = new DateTime(reader.ReadInt64());
            backup.Data = reader.ReadBytes(reader.ReadInt32());
            return backup;
        }
        catch (Exception ex) when (ex is InvalidDataException || ex is EndOfStreamException || ex is IOException)
        {
            throw new SqlError(3241, $"The media family on device '{path}' is incorrectly formed. SQL Server cannot process this media family.");
        }
    }
}

public class Catalog
{
    private static readonly object Lock = new object();
    public readonly string DataFolder;
    public readonly string MasterFile;

    public Catalog(string dataFolder)
    {
        DataFolder = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(DataFolder);
        MasterFile = Path.Combine(DataFolder, "master.mdf");
        Execute("CREATE TABLE IF NOT EXISTS databases (name TEXT PRIMARY KEY COLLATE NOCASE, database_id INTEGER, create_date TEXT, state_desc TEXT, data_file TEXT, log_file TEXT, data_name TEXT, log_name TEXT, base_guid TEXT);" +
                "CREATE TABLE IF NOT EXISTS sysprocesses (spid INTEGER PRIMARY KEY, dbid INTEGER);" +
                "INSERT OR IGNORE INTO databases VALUES ('master', 1, datetime('now', 'localtime'), 'ONLINE', $file, '', 'master', 'mastlog', NULL);",
                ("$file", MasterFile));
    }

    public static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    public SqliteConnection OpenMaster()
    {
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = MasterFile, Pooling = false }.ToString());
        connection.Open();
        return connection;
    }

    public void Execute(string sql, params (string Name, object Value)[] parameters)
    {
        using SqliteConnection connection = OpenMaster();
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        foreach (var (name, value) in parameters)
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        command.ExecuteNonQuery();
    }

    public DatabaseInfo Find(string name)
    {
        using SqliteConnection connection = OpenMaster();
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = "SELECT name, database_id, state_desc, data_file, log_file, data_name, log_name, base_guid FROM databases WHERE name = $name";
        command.Parameters.AddWithValue("$name", name ?? "");
        using SqliteDataReader reader = command.ExecuteReader();
        if (!reader.Read())
            return null;
        string Text(int i) => reader.IsDBNull(i) ? null : reader.GetString(i);
        return new DatabaseInfo { Name = Text(0), Id = reader.GetInt64(1), State = Text(2), DataFile = Text(3), LogFile = Text(4), DataName = Text(5), LogName = Text(6), BaseGuid = Text(7) };
    }

    /// <summary>The database, when it exists and can be opened.</summary>
    public DatabaseInfo Usable(string name, int errorNumber, string error)
    {
        DatabaseInfo database = Find(name);
        if (database == null)
            throw new SqlError(errorNumber, error);
        if (database.State != "ONLINE")
            throw new SqlError(927, $"Database '{database.Name}' cannot be opened. It is in the middle of a restore.");
        return database;
    }

    /// <summary>Opens a database's data file with the master database attached as "sys".</summary>
    public SqliteConnection Open(DatabaseInfo database)
    {
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = database.DataFile, Pooling = false }.ToString());
        connection.Open();
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = "ATTACH DATABASE $master AS sys";
        command.Parameters.AddWithValue("$master", MasterFile);
        command.ExecuteNonQuery();
        return connection;
    }

    public void SetProcess(int spid, long? dbid)
    {
        if (dbid == null)
            Execute("DELETE FROM sysprocesses WHERE spid = $spid", ("$spid", spid));
        else
            Execute("INSERT OR REPLACE INTO sysprocesses VALUES ($spid, $dbid)", ("$spid", spid), ("$dbid", dbid));
    }

    public void Create(string name)
    {
        lock (Lock)
        {
            if (Find(name) != null)
                throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
            string dataFile = Path.Combine(DataFolder, name + ".mdf");
            string logFile = Path.Combine(DataFolder, name + "_log.ldf");
            File.WriteAllBytes(dataFile, new byte[0]);
            File.WriteAllBytes(logFile, new byte[0]);
            Register(new DatabaseInfo { Name = name, State = "ONLINE", DataFile = dataFile, LogFile = logFile, DataName = name, LogName = name + "_log" });
        }
    }

    private void Register(DatabaseInfo database)
    {
        // New ids come from MAX + 1, so the first database after master gets 2. On SQL Server,
        // user databases start at 5, after master, tempdb, model and msdb.
        Execute("INSERT OR REPLACE INTO databases VALUES ($name, COALESCE((SELECT database_id FROM databases WHERE name = $name), (SELECT MAX(database_id) + 1 FROM databases)), $date, $state, $data, $log, $dataName, $logName, $guid)",
            ("$name", database.Name), ("$date", Now), ("$state", database.State), ("$data", database.DataFile), ("$log", database.LogFile),
            ("$dataName", database.DataName), ("$logName", database.LogName), ("$guid", database.BaseGuid));
    }

    public void Drop(string name)
    {
        lock (Lock)
        {
            DatabaseInfo database = Find(name);
            if (database == null || database.Id == 1)
                throw new SqlError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
            using (SqliteConnection connection = OpenMaster())
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM sysprocesses WHERE dbid = $dbid";
                command.Parameters.AddWithValue("$dbid", database.Id);
                if ((long)command.ExecuteScalar() > 0)
                    throw new SqlError(3702, $"Cannot drop database \"{database.Name}\" because it is currently in use.");
            }
            Execute("DELETE FROM databases WHERE name = $name", ("$name", name));
            File.Delete(database.DataFile);
            File.Delete(database.LogFile);
        }
    }

    public void Backup(string name, string path, bool differential)
    {
        DatabaseInfo database = Usable(name, 911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        if (differential && database.BaseGuid == null)
            throw new SqlError(3035, $"Cannot perform a differential backup for database \"{database.Name}\", because a current database backup does not exist.");
        var backup = new BackupFile
        {
            Type = differential ? 5 : 1, DatabaseName = database.Name, BackupSetGuid = Guid.NewGuid().ToString().ToUpperInvariant(),
            DifferentialBaseGuid = differential ? database.BaseGuid : "", DataName = database.DataName, LogName = database.LogName,
            DataFile = database.DataFile, LogFile = database.LogFile, Start = DateTime.Now
        };
        using (var stream = new FileStream(database.DataFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            // A differential here copies the whole data file, the same as a full backup. SQL
            // Server's differential holds only the extents changed since the base full backup.
            backup.Data = new byte[stream.Length];
            stream.ReadExactly(backup.Data);
        }
        backup.Finish = DateTime.Now;
        // A missing folder in path surfaces here as a DirectoryNotFoundException from File.Create.
        // SQL Server reports the same case as error 3201, cannot open backup device.
        backup.Write(path);
        if (!differential)
            Execute("UPDATE databases SET base_guid = $guid WHERE name = $name", ("$guid", backup.BackupSetGuid), ("$name", database.Name));
    }

    public static (List<TdsColumn>, List<object[]>) Header(BackupFile backup)
    {
        // These 12 columns are far fewer than the dozens that SQL Server's RESTORE HEADERONLY
        // returns, such as the LSN and recovery-model columns. Position is fixed at 1 because each
        // file holds one set.
        var columns = new[] { "BackupName", "BackupDescription", "BackupType", "Position", "DeviceType", "ServerName", "DatabaseName", "BackupSize",
            "BackupStartDate", "BackupFinishDate", "BackupSetGUID", "DifferentialBaseGUID" }.Select(n => new TdsColumn { Name = n, Kind = 's' }).ToList();
        foreach (int i in new[] { 2, 3, 4 })
            columns[i].Kind = 'i';
        columns[7].Kind = 'l';
        var row = new object[] { "*** INCOMPLETE ***", null, backup.Type, 1, 2, Environment.MachineName, backup.DatabaseName, (long)backup.Data.Length,
            backup.Start.ToString("yyyy-MM-dd HH:mm:ss"), backup.Finish.ToString("yyyy-MM-dd HH:mm:ss"), backup.BackupSetGuid,
            backup.DifferentialBaseGuid == "" ? null : backup.DifferentialBaseGuid };
        return (columns, new List<object[]> { row });
    }

    public static (List<TdsColumn>, List<object[]>) FileList(BackupFile backup)
    {
        var columns = new[] { "LogicalName", "PhysicalName", "Type", "FileGroupName", "Size", "FileId" }.Select(n => new TdsColumn { Name = n, Kind = 's' }).ToList();
        columns[4].Kind = 'l';
        columns[5].Kind = 'i';
        // The log row reports a size of 0 and the column set is short. SQL Server's FILELISTONLY
        // gives the log file's real size and many more columns.
        return (columns, new List<object[]>
        {
            new object[] { backup.DataName, backup.DataFile, "D", "PRIMARY", (long)backup.Data.Length, 1 },
            new object[] { backup.LogName, backup.LogFile, "L", null, 0L, 2 }
        });
    }

    /// <summary>
    /// Restores a backup into a database; a differential goes only onto a database left restoring by its own
    /// full backup. Reports progress every <paramref name="stats"/> percent.
    /// </summary>
    public void Restore(string name, BackupFile backup, Dictionary<string, string> moves, bool replace, bool recovery, int stats, Action<int> progress)
    {
        lock (Lock)
        {
            DatabaseInfo database = Find(name);
            foreach (string logical in moves.Keys)
                if (!string.Equals(logical, backup.DataName, StringComparison.OrdinalIgnoreCase) && !string.Equals(logical, backup.LogName, StringComparison.OrdinalIgnoreCase))
                    throw new SqlError(3234, $"Logical file '{logical}' is not part of database '{name}'. Use RESTORE FILELISTONLY to list the logical file names.");
            if (backup.Type == 5)
            {
                if (database == null || database.State != "RESTORING")
                    throw new SqlError(3117, "The log or differential backup cannot be restored because no files are ready to rollforward.");
                if (database.BaseGuid != backup.DifferentialBaseGuid)
                    throw new SqlError(3136, "This differential backup cannot be restored because the database has not been restored to the correct earlier state.");
            }
            else if (database != null && !replace && database.State == "ONLINE")
                throw new SqlError(3154, $"The backup set holds a backup of a database other than the existing '{name}' database.");

            string Target(string logical, string current) =>
                moves.FirstOrDefault(m => string.Equals(m.Key, logical, StringComparison.OrdinalIgnoreCase)).Value?.Replace('\\', '/') ?? current;
            // With no MOVE, a full restore under a new name writes to the very file the backed-up
            // database still uses, and both entries then point at it. SQL Server refuses such an
            // overwrite with a file-in-use error.
            string dataFile = Target(backup.DataName, backup.Type == 5 ? database.DataFile : backup.DataFile);
            string logFile = Target(backup.LogName, backup.Type == 5 ? database.LogFile : backup.LogFile);
            foreach (string file in new[] { dataFile, logFile })
                if (!Directory.Exists(Path.GetDirectoryName(file)))
                    throw new SqlError(5133, $"Directory lookup for the file \"{file}\" failed with the operating system error 3(The system cannot find the path specified.).");

            using (var stream = new FileStream(dataFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                int step = stats > 0 && stats <= 100 ? stats : 100;
                int written = 0;
                for (int percent = step; percent <= 100; percent += step)
                {
                    int end = (int)((long)backup.Data.Length * percent / 100);
                    stream.Write(backup.Data, written, end - written);
                    written = end;
                    if (stats > 0)
                        progress(percent);
                }
                stream.Write(backup.Data, written, backup.Data.Length - written);
            }
            // The log file is left empty. SQL Server restores the log file's contents from the
            // backup.
            File.WriteAllBytes(logFile, new byte[0]);
            Register(new DatabaseInfo
            {
                Name = name, State = recovery ? "ONLINE" : "RESTORING", DataFile = dataFile, LogFile = logFile,
                DataName = backup.DataName, LogName = backup.LogName, BaseGuid = backup.Type == 5 ? backup.DifferentialBaseGuid : backup.BackupSetGuid
            });
        }
    }
}
