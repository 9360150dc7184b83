// Stand-in for the studio's more-games API server: serves stubs/StudioApi/moregames.xml on loopback; written for this project.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class StudioApiServer
{
    static TcpListener listener;

    public static int Start(int port = 0)
    {
        if (listener == null)
        {
            byte[] xml = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "stubs", "StudioApi", "moregames.xml"));
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/xml; charset=utf-8\r\nContent-Length: " +
                xml.Length + "\r\nConnection: close\r\n\r\n");
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listener = l;
            Task.Run(() => Serve(l, head, xml));
        }
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static void Stop()
    {
        listener?.Stop();
        listener = null;
    }

    static void Serve(TcpListener l, byte[] head, byte[] xml)
    {
        while (true)
        {
            try
            {
                using (TcpClient c = l.AcceptTcpClient())
                {
                    c.ReceiveTimeout = 5000;
                    NetworkStream s = c.GetStream();
                    var reader = new StreamReader(s, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    s.Write(head, 0, head.Length);
                    s.Write(xml, 0, xml.Length);
                }
            }
            catch (Exception)
            {
                if (listener != l) return;
            }
        }
    }

    public static bool RunFromArgs(string[] args)
    {
        if (args.Length == 0 || args[0] != "studio-api") return false;
        int port = Start(args.Length > 1 ? int.Parse(args[1]) : 8080);
        Console.WriteLine("studio API stand-in on http://127.0.0.1:" + port);
        var end = new ManualResetEventSlim();
        Console.CancelKeyPress += (o, e) => { e.Cancel = true; end.Set(); };
        Task.Run(() => { while (Console.In.ReadLine() != null) { } end.Set(); });
        end.Wait();
        Stop();
        return true;
    }
}
