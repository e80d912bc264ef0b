using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

public class UploadTests
{
    /// <summary>
    /// A fixed image payload shared by the upload tests.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

    static int FreePort()
    {
        // Port 0 lets the system choose a free port; stopping the listener leaves it open for the
        // host.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static string Upload(Game g, Action<Action<string>> start)
    {
        // "pending" tells an unanswered upload apart from a callback that gave null.
        string result = "pending";
        start(url => result = url);
        // At most 500 frames with 10 ms sleeps, about five seconds; past that "pending" is
        // returned.
        for (int i = 0; i < 500 && result == "pending"; i++)
        {
            g.Runner.Frames(1);
            Thread.Sleep(10);
        }
        return result;
    }

    [Fact]
    public void UploadAnswersWithTheUrlOfTheStoredImage()
    {
        int port = FreePort();
        string folder = Path.Combine(Path.GetTempPath(), "images-" + Guid.NewGuid().ToString("N"));
        WWW.Proxy = "http://127.0.0.1:" + port;
        try
        {
            using (ImageHost.Start(port, folder))
            using (Game g = new Game("Preview"))
            {
                string url = Upload(g, done => UploadImage.Instance.StartUpload(Png, done));
                Assert.Matches(@"^http://.*/[0-9a-f]+\.png$", url);

                string path = Path.Combine(g.Data, "picture.png");
                File.WriteAllBytes(path, Png);
                // The same bytes uploaded from a file give the same url, so the stored name
                // follows the content.
                Assert.Equal(url, Upload(g, done => UploadImage.Instance.StartUpload(path, done)));
                Assert.Empty(Engine.Errors);
            }
        }
        finally
        {
            WWW.Proxy = null;
        }
    }

    [Fact]
    public void UploadReadsAHashThatFollowsTheSuccessMarker()
    {
        int port = FreePort();
        WWW.Proxy = "http://127.0.0.1:" + port;
        WebApplication host = WebApplication.Create();
        host.Urls.Add("http://127.0.0.1:" + port);
        // Every POST to /upload gets a JSON answer whose data hash is abc1234, and the url is
        // built from that hash plus ".png".
        host.MapPost("/upload", () => Results.Text("{\"status\":200,\"success\":true,\"data\":{\"hash\":\"abc1234\"}}", "application/json"));
        host.Start();
        try
        {
            using (host)
            using (Game g = new Game("Preview"))
            {
                Assert.EndsWith("/abc1234.png", Upload(g, done => UploadImage.Instance.StartUpload(Png, done)));
                Assert.Empty(Engine.Errors);
            }
        }
        finally
        {
            WWW.Proxy = null;
        }
    }

    [Fact]
    public void UploadGivesNullWithTheHostDownOrOnAnErrorAnswer()
    {
        int port = FreePort();
        WWW.Proxy = "http://127.0.0.1:" + port;
        try
        {
            using (Game g = new Game("Preview"))
            {
                // With nothing listening on the port, the callback gets null.
                Assert.Null(Upload(g, done => UploadImage.Instance.StartUpload(Png, done)));
                using (ImageHost.Start(port, Path.Combine(Path.GetTempPath(), "images-" + Guid.NewGuid().ToString("N"))))
                {
                    // Empty data makes the host answer HTTP 400, which is logged and gives null,
                    // while Engine.Errors stays empty.
                    Assert.Null(Upload(g, done => UploadImage.Instance.StartUpload(new byte[0], done)));
                }
                Assert.Contains("Error: HTTP 400", g.Log.ToString());
                Assert.Empty(Engine.Errors);
            }
        }
        finally
        {
            WWW.Proxy = null;
        }
    }
}
