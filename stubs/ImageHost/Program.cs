// Stands in for the image host that UploadImage posts to: a proxy-reached server on 127.0.0.1 that stores Filedata uploads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class ImageHost
{
    public static IDisposable Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread thread = new Thread(() => Serve(listener, folder));
        thread.IsBackground = true;
        thread.Start();
        return new Stopper(listener);
    }

    private class Stopper : IDisposable
    {
        private readonly TcpListener listener;

        public Stopper(TcpListener listener)
        {
            this.listener = listener;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    private static void Serve(TcpListener listener, string folder)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                using (client)
                {
                    try
                    {
                        Handle(client.GetStream(), folder);
                    }
                    catch (Exception)
                    {
                    }
                }
            });
        }
    }

    private static void Handle(NetworkStream stream, string folder)
    {
        string[] requestLine = ReadLine(stream).Split(' ');
        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
        {
            int colon = line.IndexOf(':');
            if (colon > 0)
            {
                headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
        }
        if (requestLine.Length < 3)
        {
            Fail(stream, "bad request");
            return;
        }
        string method = requestLine[0];
        string target = requestLine[1];
        string path = target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0];
        string value;
        if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
        {
            byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
            stream.Write(go, 0, go.Length);
        }
        byte[] body = ReadBody(stream, headers);
        if (method == "GET" && path.EndsWith(".png") && path.LastIndexOf('/') == 0)
        {
            string file = Path.Combine(folder, path.Substring(1));
            if (File.Exists(file))
            {
                Send(stream, 200, "image/png", File.ReadAllBytes(file));
                return;
            }
            Fail(stream, "not found");
            return;
        }
        if (method != "POST" || path != "/upload")
        {
            Fail(stream, "unknown request");
            return;
        }
        string contentType;
        headers.TryGetValue("Content-Type", out contentType);
        string error;
        byte[] data = FindFiledata(contentType, body, out error);
        if (data == null)
        {
            Fail(stream, error);
            return;
        }
        string hash = Convert.ToHexString(SHA1.HashData(data)).ToLowerInvariant().Substring(0, 7);
        File.WriteAllBytes(Path.Combine(folder, hash + ".png"), data);
        string json = "{\"data\":{\"hash\":\"" + hash + "\"},\"success\":true,\"status\":200}";
        Send(stream, 200, "application/json", Encoding.UTF8.GetBytes(json));
    }

    private static string ReadLine(Stream stream)
    {
        StringBuilder line = new StringBuilder();
        for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
        {
            if (b != '\r')
            {
                line.Append((char)b);
            }
        }
        return line.ToString();
    }

    private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
    {
        MemoryStream body = new MemoryStream();
        string value;
        if (headers.TryGetValue("Transfer-Encoding", out value) && value.Contains("chunked"))
        {
            for (int size = Convert.ToInt32(ReadLine(stream).Split(';')[0], 16); size > 0; size = Convert.ToInt32(ReadLine(stream).Split(';')[0], 16))
            {
                Copy(stream, body, size);
                ReadLine(stream);
            }
            while (ReadLine(stream).Length > 0)
            {
            }
        }
        else if (headers.TryGetValue("Content-Length", out value))
        {
            Copy(stream, body, long.Parse(value));
        }
        return body.ToArray();
    }

    private static void Copy(Stream from, Stream to, long count)
    {
        byte[] buffer = new byte[81920];
        while (count > 0)
        {
            int read = from.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            to.Write(buffer, 0, read);
            count -= read;
        }
    }

    private static byte[] FindFiledata(string contentType, byte[] body, out string error)
    {
        error = null;
        int at = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (contentType == null || !contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || at < 0)
        {
            error = "not multipart/form-data";
            return null;
        }
        string boundary = contentType.Substring(at + 9).Split(';')[0].Trim().Trim('"');
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
        byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        int start = IndexOf(body, delimiter, 0);
        if (start < 0)
        {
            error = "bad multipart";
            return null;
        }
        while (true)
        {
            int partStart = start + delimiter.Length;
            int next = IndexOf(body, delimiter, partStart);
            if (next < 0)
            {
                error = "no Filedata part";
                return null;
            }
            int headersEnd = IndexOf(body, headerEnd, partStart);
            if (headersEnd < 0 || headersEnd > next)
            {
                error = "bad multipart";
                return null;
            }
            string headers = Encoding.UTF8.GetString(body, partStart, headersEnd - partStart);
            if (IsFiledata(headers))
            {
                int dataStart = headersEnd + 4;
                int dataEnd = next - 2;
                if (dataEnd < dataStart || body[dataEnd] != '\r' || body[dataEnd + 1] != '\n')
                {
                    error = "bad multipart";
                    return null;
                }
                if (dataEnd == dataStart)
                {
                    error = "empty file";
                    return null;
                }
                return body.AsSpan(dataStart, dataEnd - dataStart).ToArray();
            }
            start = next;
        }
    }

    private static bool IsFiledata(string headers)
    {
        foreach (string line in headers.Split("\r\n"))
        {
            if (line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string field in line.Split(';'))
                {
                    string f = field.Trim();
                    if (f == "name=\"Filedata\"" || f == "name=Filedata")
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private static int IndexOf(byte[] data, byte[] pattern, int from)
    {
        int i = data.AsSpan(from).IndexOf(pattern);
        return i < 0 ? -1 : from + i;
    }

    private static void Fail(Stream stream, string reason)
    {
        string json = "{\"data\":{\"error\":\"" + reason + "\"},\"success\":false,\"status\":400}";
        Send(stream, 400, "application/json", Encoding.UTF8.GetBytes(json));
    }

    private static void Send(Stream stream, int status, string type, byte[] bytes)
    {
        string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Bad Request") + "\r\nContent-Type: " + type
            + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(bytes, 0, bytes.Length);
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        string folder = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "images");
        using (Start(port, folder))
        {
            Console.WriteLine("Image host listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
