// Stand-in for the vendor's online verification server (dh.verify.example, named in
// ServerCommonLibrary.OnlineVerify.OnlineVerifier). It always refuses: no installation is ever
// registered, every registration and dongle binding is turned down, and nothing else is served.
// The web application reaches it through its proxy setting (system.net/defaultProxy), whose
// stand-in (stubs/VendorServers) hands the verification host's requests on to this server with
// the same path and body; a request in proxy form (full address on the request line) is answered
// the same way. Only loopback is listened on. Usage: OnlineVerify.exe [PORT] (default 8082).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OnlineVerify
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8082;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("OnlineVerify (stand-in, always refuses) listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string requestLine = ReadLine(stream);
                    string host = "", expect = "";
                    int length = 0;
                    for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                    {
                        int colon = line.IndexOf(':');
                        if (colon < 0) continue;
                        string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
                        if (name == "host") host = value;
                        else if (name == "content-length") length = int.Parse(value);
                        else if (name == "expect") expect = value;
                    }
                    if (expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) break;
                        read += n;
                    }

                    string[] parts = requestLine.Split(' ');
                    Uri uri;
                    string path = parts.Length > 1 && Uri.TryCreate(parts[1], UriKind.Absolute, out uri) ? uri.AbsolutePath : (parts.Length > 1 ? parts[1] : "/");
                    string answer = Answer(path);
                    Console.WriteLine("{0} {1}{2} -> {3}", parts[0], host, path, answer ?? "403");
                    if (answer == null)
                        Respond(stream, "403 Forbidden", "text/plain", "Refused.");
                    else
                        Respond(stream, "200 OK", "application/json", answer);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The refusal that each of the verifier's requests gets; null means 403.
        /// </summary>
        static string Answer(string path)
        {
            switch (path)
            {
                case "/MainProduct/Validate":
                    // VerifyResult.NotFound: the installation is not registered.
                    return "{\"result\":6,\"message\":\"This installation is not registered (verification stand-in).\"}";
                case "/MainProduct/Register":
                case "/MainProduct/BindingDogNo":
                    return "{\"retCode\":-1,\"retMsg\":\"Refused by the verification stand-in.\"}";
                default:
                    return null;
            }
        }

        static void Respond(NetworkStream stream, string status, string type, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            Write(stream, "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(body, 0, body.Length);
        }

        static void Write(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static string ReadLine(NetworkStream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                if (b != '\r') line.Append((char)b);
            return line.ToString();
        }
    }
}
