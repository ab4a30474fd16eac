/*
 * Stands in for the game's update server, the one UILoading asks for the version (gs/keyvalue with
 * key=jjboomver) and downloads the package from. It listens on loopback as an HTTP proxy, so the
 * game reaches it under the code's own host name when the proxy setting points at Address. It
 * answers the version key with {"data": "{\"ver\":V,\"pkg\":URL}"}, the package's URL on the host
 * the game asked for, and serves the package file there, from the start a Range header gives; a
 * missing file is not found, and BreakOffAfter makes the answer break off after that many bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateServerStandIn
{
    public class UpdateServer
    {
        readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
        readonly string mPackage;

        /// <summary>The version offered; it may be changed while the server runs.</summary>
        public string Version { get; set; }
        /// <summary>The bytes of a package answer sent before the connection closes.</summary>
        public int BreakOffAfter { get; set; } = int.MaxValue;
        public Uri Address => new Uri("http://127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port);

        public UpdateServer(string version, string packageFile)
        {
            Version = version;
            mPackage = packageFile;
            mListener.Start();
            new Thread(run) { IsBackground = true }.Start();
        }

        public void Stop() => mListener.Stop();

        void run()
        {
            while (true)
            {
                TcpClient client;
                try { client = mListener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                using (client)
                    serve(client.GetStream());
            }
        }

        void serve(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            string range = null;
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
                    range = line.Substring(6).Trim();
            Uri uri;
            // A proxy is asked with the whole URL.
            if (request.Length < 2 || !Uri.TryCreate(request[1], UriKind.Absolute, out uri))
            {
                respond(stream, "400 Bad Request", null, new byte[0]);
                return;
            }
            string pkgPath = "/" + Path.GetFileName(mPackage);
            if (uri.AbsolutePath == "/gs/keyvalue" && uri.Query == "?key=jjboomver")
            {
                string data = "{\\\"ver\\\":\\\"" + Version + "\\\",\\\"pkg\\\":\\\"http://" + uri.Authority + pkgPath + "\\\"}";
                respond(stream, "200 OK", null, Encoding.UTF8.GetBytes("{\"data\": \"" + data + "\"}"));
            }
            else if (uri.AbsolutePath == pkgPath && File.Exists(mPackage))
            {
                byte[] package = File.ReadAllBytes(mPackage);
                long from = 0;
                if (range != null && range.StartsWith("bytes=") && long.TryParse(range.Substring(6).TrimEnd('-'), out from) && from < package.Length)
                    respond(stream, "206 Partial Content", "Content-Range: bytes " + from + "-" + (package.Length - 1) + "/" + package.Length + "\r\n",
                        package.AsSpan((int)from).ToArray(), BreakOffAfter);
                else
                    respond(stream, "200 OK", null, package, BreakOffAfter);
            }
            else
                respond(stream, "404 Not Found", null, new byte[0]);
        }

        static void respond(NetworkStream stream, string status, string headers, byte[] body, int sent = int.MaxValue)
        {
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\n" + headers + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, Math.Min(body.Length, sent));
        }
    }
}
