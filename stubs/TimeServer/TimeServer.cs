// Stand-in for the public time server that GameTool.GetSeverTime asks: answers its path with the
// current Hong Kong time (UTC+8, which the caller takes off again) as "0=<milliseconds since 1970>".
// Start: dotnet run --project stubs/TimeServer [prefix]
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class TimeServer
{
    public const string Path = "/cgi-bin/gts/time5a.pr";

    public static HttpListener Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(HttpListener listener)
    {
        while (listener.IsListening)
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
            if (context.Request.Url.AbsolutePath == Path)
            {
                byte[] body = Encoding.ASCII.GetBytes("0=" + DateTimeOffset.UtcNow.AddHours(8).ToUnixTimeMilliseconds());
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://localhost:5081/";
        Start(prefix);
        Console.WriteLine("time server on " + prefix + " (WWW_BASE=" + prefix.TrimEnd('/') + ")");
        Thread.Sleep(Timeout.Infinite);
    }
}
