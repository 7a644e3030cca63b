// Stand-in for the GeoNames web service (an outside server that can't be had here). It answers
// only countryInfo, with the geonames/country XML built from countries.tsv beside it. Clients
// reach it as their HTTP proxy, so a request for any host's /countryInfo is answered here.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace GeoNamesStub
{
    public class GeoNamesServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly string _dataFile;

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public GeoNamesServer(int port, string dataFile)
        {
            _dataFile = dataFile;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                _ = Task.Run(() => Answer(client));
            }
        }

        /// <summary>
        /// Reads one request (line and headers) and answers it, then closes the connection.
        /// </summary>
        private void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string target = request.Length > 1 ? request[1] : "/";
                string path = target.Contains("://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
                bool found = request[0] == "GET" && path.TrimEnd('/').EndsWith("/countryInfo");
                byte[] body = Encoding.UTF8.GetBytes(found ? CountryInfo() : "not found");
                string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\n"
                    + "Content-Type: " + (found ? "text/xml" : "text/plain") + "; charset=utf-8\r\n"
                    + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        /// <summary>
        /// One country element per data row, its children named by the file's header row.
        /// </summary>
        public string CountryInfo()
        {
            string[][] rows = File.ReadAllLines(_dataFile).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToArray();
            string[] names = rows[0];
            var doc = new XElement("geonames", rows.Skip(1).Select(r =>
                new XElement("country", names.Select((n, i) => new XElement(n, r[i])))));
            return new XDeclaration("1.0", "UTF-8", "yes") + Environment.NewLine + doc;
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "countries.tsv");
            using (var server = new GeoNamesServer(port, data))
            {
                Console.WriteLine("GeoNames stand-in on http://127.0.0.1:" + server.Port + "/ (use it as HTTP proxy); Ctrl+C stops it.");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
