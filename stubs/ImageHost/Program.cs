// Stands in for the image host that UploadImage posts to: an ASP.NET Core server on this machine, reached through the proxy setting, that stores Filedata uploads.
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class ImageHost
{
    public static IDisposable Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        WebApplication app = WebApplication.Create();
        app.Urls.Add("http://127.0.0.1:" + port);
        app.MapPost("/upload", async (HttpRequest request) =>
        {
            IFormFile file = request.HasFormContentType ? (await request.ReadFormAsync()).Files["Filedata"] : null;
            if (file == null || file.Length == 0)
            {
                return Results.Json(new { data = new { error = "no Filedata file" }, success = false, status = 400 }, statusCode: 400);
            }
            MemoryStream data = new MemoryStream();
            await file.CopyToAsync(data);
            byte[] bytes = data.ToArray();
            string hash = Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant().Substring(0, 7);
            await File.WriteAllBytesAsync(Path.Combine(folder, hash + ".png"), bytes);
            return Results.Json(new { data = new { hash }, success = true, status = 200 });
        });
        app.Start();
        return app;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        string folder = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "images");
        using (IDisposable host = Start(port, folder))
        {
            Console.WriteLine("Image host listening on port " + port + " (use it as the proxy http://127.0.0.1:" + port + ")");
            ((IHost)host).WaitForShutdown();
        }
    }
}
