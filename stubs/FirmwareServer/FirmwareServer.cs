// Stand-in for the maker's firmware download server (which can't be had here). Serves, on
// 127.0.0.1, a listing of the firmware images in one folder as href links, and each image file.
// The program keeps its own URL; as an HTTP proxy (http_proxy=http://127.0.0.1:PORT) this server
// answers every request, whatever host it names: a path ending in "/" gets the listing, any other
// path the image file of that name from the folder (404 when missing).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FirmwareServer
{
    public class Server
    {
        private readonly string folder;
        private readonly TcpListener listener;

        public Server(string folder, int port = 0)
        {
            this.folder = folder;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Answer(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? string.Empty;
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                string path = target.Contains("://") ? new Uri(target).AbsolutePath : target;
                string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));

                byte[] body;
                string status = "200 OK";
                string type = "application/octet-stream";
                if (name.Length == 0)
                {
                    type = "text/html";
                    body = Encoding.ASCII.GetBytes("<html><body>\n" + string.Concat(Directory.GetFiles(folder)
                        .Select(Path.GetFileName).OrderBy(n => n)
                        .Select(n => "<a href=\"" + n + "\">" + n + "</a><br>\n")) + "</body></html>\n");
                }
                else if (File.Exists(Path.Combine(folder, name)) && name == Path.GetFileName(name))
                {
                    body = File.ReadAllBytes(Path.Combine(folder, name));
                }
                else
                {
                    status = "404 Not Found";
                    type = "text/plain";
                    body = Encoding.ASCII.GetBytes("not found\n");
                }
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type +
                    "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        /// <summary>Usage: FirmwareServer.exe FOLDER [PORT] — serves until stopped.</summary>
        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? args[0] : ".", args.Length > 1 ? int.Parse(args[1]) : 8080);
            server.Start();
            Console.WriteLine("firmware server on http://127.0.0.1:" + server.Port + "/ serving " + Path.GetFullPath(server.folder));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
