// Stands in for SQL Server: listens for TDS on 127.0.0.1 and hands every statement to PostgreSQL.
// Settings: SQLSERVER_PORT (default 1433), SQLSERVER_POSTGRES (Npgsql connection string; the default
// reaches Debian's PostgreSQL over its unix socket as a role named after the OS user, database brokerage).
using System.Net;
using System.Net.Sockets;

var port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433");
var postgres = Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? "Host=/var/run/postgresql;Database=brokerage";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, postgres).Run());
}
