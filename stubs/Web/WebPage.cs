// Stand-in for the outside web page the game's internet check reads (MMTools.IsInternetConnected fetches a search
// site's front page and looks for "schema.org/WebPage" in its first characters): a small page of that kind served
// over HTTP on 127.0.0.1 (a free port) from a background thread while the program runs. Nothing leaves the machine.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Web
{
    public static class WebPage
    {
        const string Page = "<!doctype html><html itemscope=\"\" itemtype=\"http://schema.org/WebPage\" lang=\"en\">"
                            + "<head><meta charset=\"UTF-8\"><title>Search</title></head><body></body></html>";
        static TcpListener listener;
        static readonly object gate = new object();

        /// The page's address ("http://127.0.0.1:<port>/"); the first call starts serving it.
        public static string Address
        {
            get
            {
                lock (gate)
                {
                    if (listener == null)
                    {
                        listener = new TcpListener(IPAddress.Loopback, 0);
                        listener.Start();
                        new Thread(Serve) { IsBackground = true, Name = "WebPage" }.Start();
                    }
                    return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
                }
            }
        }

        static void Serve()
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        // GET / answers the page; anything else is not found.
        static void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var request = reader.ReadLine() ?? "";
                    for (var line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine()) { }
                    bool found = request.StartsWith("GET / ");
                    var body = Encoding.UTF8.GetBytes(found ? Page : "Not Found");
                    var head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: text/html; charset=UTF-8\r\n"
                                                       + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }
    }
}
