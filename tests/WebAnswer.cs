using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>A web server on 127.0.0.1 that gives one answer to every GET; the scripts' fixed addresses point at it.</summary>
public sealed class WebAnswer : IDisposable {
    readonly HttpListener listener = new HttpListener();
    readonly string before = WWW.BaseUrl;
    public readonly List<string> Paths = new List<string>();

    public WebAnswer(string body) {
        // Binding to port 0 lets the system choose a free port. The probe is stopped straight away
        // so that HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        WWW.BaseUrl = "http://127.0.0.1:" + port;
        // The loop runs in the background until Dispose stops the listener, which makes GetContext
        // throw and ends it. Paths is locked because the test thread reads it.
        Task.Run(() => {
            try {
                while (true) {
                    var context = listener.GetContext();
                    lock (Paths) Paths.Add(context.Request.Url.AbsolutePath);
                    byte[] answer = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            } catch (Exception) {
                // stopped
            }
        });
    }

    public void Dispose() {
        WWW.BaseUrl = before;
        listener.Stop();
    }
}
