// Stand-in for the SailPlay and MTS Premium HTTP APIs, which can't be reached from here: it answers the SailPlay login
// and the MTS Premium location request from the store departments, tokens and locations given on its command line.
// ApiServer.exe PREFIX [--department ID:KEY:PIN]... [--token TOKEN]... [--location ID=ADDRESS]...
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args);
            Console.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string[] args)
        {
            var departments = new HashSet<string>();
            var tokens = new HashSet<string>();
            var locations = new Dictionary<string, string>();
            for (var i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--department": departments.Add(args[i + 1]); break;
                    case "--token": tokens.Add(args[i + 1]); break;
                    case "--location":
                        var location = args[i + 1].Split(new[] { '=' }, 2);
                        locations[location[0]] = location[1];
                        break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Task.Run(() =>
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

                    var request = context.Request;
                    var path = request.Url.AbsolutePath;
                    if (path == "/api/v2/login/")
                    {
                        var department = $"{request.QueryString["store_department_id"]}:{request.QueryString["store_department_key"]}:{request.QueryString["pin_code"]}";
                        Answer(context, 200, departments.Contains(department)
                            ? (object)new { status = "ok", token = Guid.NewGuid().ToString("N") }
                            : new { status = "error", message = "Store department not found" });
                    }
                    else if (path.StartsWith("/api/v1/locations/"))
                    {
                        var authorization = request.Headers["Authorization"] ?? "";
                        var id = Uri.UnescapeDataString(path.Substring("/api/v1/locations/".Length));
                        if (!authorization.StartsWith("Bearer ") || !tokens.Contains(authorization.Substring("Bearer ".Length)))
                            Answer(context, 401, null);
                        else if (locations.TryGetValue(id, out var address))
                            Answer(context, 200, new { id, address });
                        else
                            Answer(context, 404, null);
                    }
                    else
                    {
                        Answer(context, 404, null);
                    }
                }
            });
            return listener;
        }

        static void Answer(HttpListenerContext context, int statusCode, object content)
        {
            context.Response.StatusCode = statusCode;
            if (content != null)
            {
                var body = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(content));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }
}
