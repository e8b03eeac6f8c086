/*
 * Drives a level through host commands to check compiling. Code typed into the Code tab goes to a
 * compile service started in this process, and the returned moves play as turns. Compiler output
 * is sorted into named error kinds that run nothing. Empty fields are refused before any request,
 * and an unreachable or non-JSON service still gives a result.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

public class CompileTests
{
    /// <summary>
    /// A static initializer runs once, so every test in this class shares one service on one port.
    /// </summary>
    static readonly string ServiceAddress = StartService();

    // The compile service replacement, in this process on a free port; it needs runghc.
    static string StartService()
    {
        var port = FreePort();
        Service.Start(port);
        return $"http://127.0.0.1:{port}/v1/execute";
    }

    /// <summary>
    /// Binding port 0 lets the system pick a free port, which is released again so the service or a
    /// test can bind it.
    /// </summary>
    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Clicks the Code tab, fills the code and function fields, presses Compile and then waits 2 so
    /// the reply can play out before the asserts. It returns the same host so that calls can chain.
    /// </summary>
    static Host Compile(Host host, string code, string function)
    {
        host.Do("click Code");
        host.Do("type Code Input " + code);
        host.Do("type Function Input " + function);
        host.Do("click Compile");
        host.Do("wait 2");
        return host;
    }

    [Fact]
    public void CompiledCommandsMoveTheHeroAndCompilerErrorsFillTheErrorField()
    {
        // This is set before Level builds the scene.
        Scenes.ServiceAddress = ServiceAddress;
        var host = Compile(Level(1), "moves = [Move alex East]", "moves");
        Assert.Equal((2, 1), At("alex"));
        Assert.Contains("Turn  1\nalex moved East.\n", Text("Result"));

        Compile(host, "moves = [Move bob East]", "moves");
        host.Do("click Errors");
        Assert.Contains("Variable not in scope: bob", Text("Error Output"));
        Assert.Contains("Syntax Error (Not in scope)", Text("Status"));
        // The failed compile ran no turn, so alex has not moved from where the first compile left
        // him.
        Assert.Equal((2, 1), At("alex"));
    }

    [Fact]
    public void EmptyCodeOrFunctionNameSendsNothing()
    {
        var port = FreePort();
        // A fresh free port with nothing listening on it, so a compile that gets past the
        // empty-field checks cannot connect.
        Scenes.ServiceAddress = $"http://127.0.0.1:{port}/v1/execute";
        var host = Compile(Level(1), "", "moves");
        Assert.Equal("ERROR. Please enter your code.\n", Text("Result"));
        Compile(host, "moves = []", "");
        Assert.EndsWith("ERROR. Please enter the function name.\n", Text("Result"));
        // Both empty-field cases were refused without sending a request.
        Assert.Equal(0u, InputManager.Instance.requestCount);

        Compile(host, "moves = []", "moves");
        Assert.EndsWith("ERROR. Could not connect to the server. Please check your internet connection.\n", Text("Result"));

        // A page where the service's JSON should be must not leave Compile stuck.
        var page = new HttpListener();
        page.Prefixes.Add($"http://127.0.0.1:{port}/");
        page.Start();
        // Answers exactly one request with an HTML body instead of the service's JSON, then closes
        // the response.
        Task.Run(() => { var context = page.GetContext(); context.Response.OutputStream.Write("<html></html>"u8); context.Response.Close(); });
        Compile(host, "moves = [Move alex East]", "moves");
        page.Stop();
        // Points the open level at the real service, so this compile shows the level still works
        // after the bad reply.
        InputManager.Instance.Set("apiUrl", ServiceAddress);
        Compile(host, "moves = [Move alex East]", "moves");
        Assert.Equal((2, 1), At("alex"));
    }

    [Fact]
    public void CompilerErrorsAreNamedByKindAndRunNothing()
    {
        var host = Level(2);
        var kinds = new[]
        {
            ("main.hs:5:7: error: Variable not in scope: bob", "Syntax Error (Not in scope)"),
            ("main.hs:5:7: error:\n    Couldn't match expected type", "Type Error (Couldn't match types)"),
            ("main.hs:5:7: error: parse error on input '='", "Parse error."),
            ("main.hs:5:7: error:\n    No instance for (Num Direction)", "Type Error (No instance)"),
            ("main: error\nmain.hs:3:7-13: Non-exhaustive patterns in function f", "Runtime Error (Non-exhaustive patterns)"),
            ("main.hs:5:7: error: Ambiguous occurrence", "An error was found."),
        };
        foreach (var (output, kind) in kinds)
        {
            // Clearing Status each round means StartsWith only sees this reply's message.
            GameObject.Find("Status").GetComponent<TMPro.TMP_InputField>().text = "";
            // Feeds a service reply straight to ParseResponse. Its output is a move list followed
            // by compiler text, as the service would send it.
            HaskellManager.Instance.ParseResponse(JsonSerializer.Serialize(new { output = "[" + Command("Move", "alex") + " East]\n" + output, statusCode = 200 }));
            host.Do("wait 1");
            Assert.StartsWith("ERROR\n" + kind, Text("Status"));
        }
        host.Do("click Errors");
        Assert.EndsWith("Ambiguous occurrence", Text("Error Output"));
        // None of the erroring replies moved alex, even though each one carried a Move command.
        Assert.Equal((1, 1), At("alex"));
    }
}
