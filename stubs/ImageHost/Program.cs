// Stands in for the image host that UploadImage posts to: an HttpListener reached through the proxy setting that stores Filedata uploads.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class ImageHost
{
    public static IDisposable Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        // The proxied request keeps the fixed URL's host name, which only a wildcard prefix accepts; it binds all interfaces.
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Thread thread = new Thread(() => Serve(listener, folder));
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    private static void Serve(HttpListener listener, string folder)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(context, folder);
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }
    }

    private static void Handle(HttpListenerContext context, string folder)
    {
        HttpListenerRequest request = context.Request;
        MemoryStream body = new MemoryStream();
        request.InputStream.CopyTo(body);
        if (!request.IsLocal || request.HttpMethod != "POST" || request.Url.AbsolutePath != "/upload")
        {
            Fail(context.Response, "unknown request");
            return;
        }
        string error;
        byte[] data = FindFiledata(request.ContentType, body.ToArray(), out error);
        if (data == null)
        {
            Fail(context.Response, error);
            return;
        }
        string hash = Convert.ToHexString(SHA1.HashData(data)).ToLowerInvariant().Substring(0, 7);
        File.WriteAllBytes(Path.Combine(folder, hash + ".png"), data);
        string json = "{\"data\":{\"hash\":\"" + hash + "\"},\"success\":true,\"status\":200}";
        Send(context.Response, 200, json);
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

    private static void Fail(HttpListenerResponse response, string reason)
    {
        string json = "{\"data\":{\"error\":\"" + reason + "\"},\"success\":false,\"status\":400}";
        Send(response, 400, json);
    }

    private static void Send(HttpListenerResponse response, int status, string json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        response.StatusCode = status;
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        string folder = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "images");
        using (Start(port, folder))
        {
            Console.WriteLine("Image host listening on port " + port + " (use it as the proxy http://127.0.0.1:" + port + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
