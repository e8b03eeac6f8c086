// Replacement for the online compile service that InputManager posts to: a small HTTP server on
// 127.0.0.1 whose POST /v1/execute runs the JSON body's "script" with runghc (Debian's ghc) in a
// fresh temporary folder, with a time limit, and answers with the output, the status code and the
// measured memory (peak kilobytes) and CPU time (seconds).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class Service
{
    const int TimeLimitSeconds = 20;

    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        Start(port);
        Console.WriteLine($"Compile service listening on http://127.0.0.1:{port}/v1/execute");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening) Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
        return listener;
    }

    // Requests are answered one at a time, so the children's usage read around a run is its own.
    static void Answer(HttpListenerContext context)
    {
        string reply;
        if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/v1/execute")
        {
            context.Response.StatusCode = 404;
            reply = JsonSerializer.Serialize(new { error = "Not found", statusCode = 404 });
        }
        else
        {
            try
            {
                using var body = JsonDocument.Parse(context.Request.InputStream);
                reply = Execute(body.RootElement.GetProperty("script").GetString());
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                context.Response.StatusCode = 400;
                reply = JsonSerializer.Serialize(new { error = "The body must be JSON with a script: " + e.Message, statusCode = 400 });
            }
        }
        var bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static string Execute(string script)
    {
        var folder = Directory.CreateTempSubdirectory("compile-").FullName;
        try
        {
            File.WriteAllText(Path.Combine(folder, "main.hs"), script);
            var before = ChildrenUsage();
            var start = new ProcessStartInfo("runghc", "main.hs") { WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardError = true };
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            var finished = process.WaitForExit(TimeLimitSeconds * 1000);
            if (!finished) process.Kill(true);
            process.WaitForExit();
            var after = ChildrenUsage();
            var text = output.Result;
            if (!finished) text += $"Timed out: the program ran longer than {TimeLimitSeconds} seconds.\n";
            else if (process.ExitCode != 0) text += errors.Result;
            return JsonSerializer.Serialize(new
            {
                output = text,
                statusCode = 200,
                memory = after[4].ToString(),
                cpuTime = (Seconds(after) - Seconds(before)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
            });
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [DllImport("libc", SetLastError = true)]
    static extern int getrusage(int who, [Out] long[] usage);

    // struct rusage of the finished children: user and system time as seconds and microseconds,
    // then the largest peak resident size in kilobytes.
    static long[] ChildrenUsage()
    {
        var usage = new long[18];
        getrusage(-1, usage);
        return usage;
    }

    static double Seconds(long[] usage) => usage[0] + usage[1] / 1e6 + usage[2] + usage[3] / 1e6;
}
