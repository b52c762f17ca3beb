// Stand-in for Microsoft SQL Server: a TDS server that hands each statement on to MariaDB.
// Program.cs: command line and the listener; one thread per client connection.
// Usage: dotnet SqlServer.dll [--port 1433] [--mysql "Server=127.0.0.1;Port=3306"]
using System.Net;
using System.Net.Sockets;

namespace SqlServerStub;

static class Program
{
    static int Main(string[] args)
    {
        int port = 1433; string mysql = "Server=127.0.0.1;Port=3306";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--mysql") mysql = args[i + 1];
            else { Console.Error.WriteLine($"unknown option {args[i]}"); return 2; }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        ushort spid = 50;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            var session = new Session(client, mysql, ++spid < 50 ? spid = 51 : spid);
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}
