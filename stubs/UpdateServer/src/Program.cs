// Stand-in for the vendor's update server, for the update tool (update.exe) on this machine.
// Usage: UpdateServer.exe <port> <folder>. Listens on http://127.0.0.1:<port>/.
// POST (the tool's licence-checking form): always refused, answered the way the tool reads a
// refusal, 200 OK (the tool reports "License Expired"); no key is ever accepted.
// GET: the file at that path under <folder> (esecupdateinfo.xml, the update packages), 404 if absent.

using System;
using System.IO;
using System.Net;
using System.Text;

namespace UpdateServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: UpdateServer.exe <port> <folder>");
                return 2;
            }
            string folder = Path.GetFullPath(args[1]);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("update server on 127.0.0.1:{0}, serving {1}", port, folder);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, folder);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url, ex.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        static void Answer(HttpListenerContext context, string folder)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            Console.WriteLine("{0} {1}", request.HttpMethod, request.Url.AbsolutePath);

            if (request.HttpMethod == "POST")
            {
                // the form (license, path, email, prodcode, prodver, build, installid) is read and refused
                using (StreamReader reader = new StreamReader(request.InputStream))
                    reader.ReadToEnd();
                Send(response, 200, "text/plain", Encoding.UTF8.GetBytes("The license key is not valid."));
                return;
            }

            string relative = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string path = Path.GetFullPath(Path.Combine(folder, relative));
            if (request.HttpMethod != "GET" || !path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
            {
                Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found."));
                return;
            }
            Send(response, 200, path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml" : "application/octet-stream", File.ReadAllBytes(path));
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
