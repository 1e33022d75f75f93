// Stand-in for SQL Server: a small TDS server on 127.0.0.1, with one login, that keeps each database
// as a SQLite file in its data folder.
//   SqlServer --data DIR --login USER:PASSWORD:DEFAULTDB [--script FILE] [--port N]
// --script runs a T-SQL script (batches split by GO lines) as the login first; --port then serves clients.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public class Server
{
    private readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
    private int _nextSpid = 51;
    public readonly Catalog Catalog;
    public readonly string User, Password, DefaultDatabase;

    public Server(string dataFolder, string user, string password, string defaultDatabase)
    {
        Catalog = new Catalog(dataFolder);
        User = user;
        Password = password;
        DefaultDatabase = defaultDatabase;
        if (Catalog.Find(defaultDatabase) == null)
            Catalog.Create(defaultDatabase);
    }

    public Session Start(TcpClient client)
    {
        lock (_sessions)
        {
            var session = new Session(this, _nextSpid++, client);
            _sessions[session.Spid] = session;
            return session;
        }
    }

    public void End(Session session)
    {
        lock (_sessions)
            _sessions.Remove(session.Spid);
        Catalog.SetProcess(session.Spid, null);
    }

    public void Kill(int spid, int own)
    {
        if (spid == own)
            throw new SqlError(6104, "Cannot use KILL to kill your own process.");
        Session session;
        lock (_sessions)
            if (!_sessions.TryGetValue(spid, out session))
                throw new SqlError(6106, $"Process ID {spid} is not an active process ID.");
        session.Abort();
        End(session);
    }

    public static int Main(string[] args)
    {
        var options = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            options[args[i].TrimStart('-')] = args[i + 1];
        if (!options.ContainsKey("data") || !options.ContainsKey("login") || options["login"].Split(':').Length != 3)
        {
            Console.Error.WriteLine("usage: SqlServer --data DIR --login USER:PASSWORD:DEFAULTDB [--script FILE] [--port N]");
            return 2;
        }
        string[] login = options["login"].Split(':');
        var server = new Server(options["data"], login[0], login[1], login[2]);
        if (options.TryGetValue("script", out string script))
        {
            Session session = server.Start(null);
            session.RunScript(File.ReadAllText(script));
            server.End(session);
            session.Errors.ForEach(Console.Error.WriteLine);
            if (session.Errors.Count > 0)
                return 1;
        }
        if (!options.TryGetValue("port", out string port))
            return 0;

        server.Catalog.Execute("DELETE FROM sysprocesses");
        // Binds to loopback only, unlike SQL Server, which listens on its configured addresses;
        // there is one login and no other accounts.
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{port}");
        while (true)
        {
            Session session = server.Start(listener.AcceptTcpClient());
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}
