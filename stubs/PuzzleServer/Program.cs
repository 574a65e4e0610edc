// Stand-in for the game's puzzle server: PuzzleServer.exe PORT FILE answers the form POST to
// /games/getDataMath on 127.0.0.1:PORT with FILE's puzzles whose PuzzleID is above the form's pid,
// or with status 500 when FILE can't be read as a JSON array.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public static class PuzzleServer
{
    static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    // Port 0 takes a free port; Stop on the listener ends the server.
    public static TcpListener Start(int port, string file)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        Answer(client.GetStream(), file);
                    }
                }
            }
            catch (SocketException)
            {
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(Stream stream, string file)
    {
        var reader = new StreamReader(stream);
        var target = reader.ReadLine().Split(' ')[1];
        var length = 0;
        for (var line = reader.ReadLine(); line != ""; line = reader.ReadLine())
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
        }
        var body = new char[length];
        reader.ReadBlock(body, 0, length);
        var form = new string(body);
        Console.WriteLine("POST " + target + " " + form);
        var status = "404 Not Found";
        var answer = "";
        if (target.EndsWith("/games/getDataMath"))
        {
            status = "200 OK";
            var pid = int.Parse(form.Split('&').First(field => field.StartsWith("pid=")).Substring(4));
            try
            {
                answer = new JArray(JArray.Parse(File.ReadAllText(file)).Where(row => (int)row["PuzzleID"] > pid)).ToString();
            }
            catch (Exception e)
            {
                status = "500 Internal Server Error";
                answer = e.Message;
            }
        }
        var writer = new StreamWriter(stream);
        writer.Write("HTTP/1.1 " + status + "\r\nConnection: close\r\nContent-Length: " + Encoding.UTF8.GetByteCount(answer) + "\r\n\r\n" + answer);
        writer.Flush();
    }
}
