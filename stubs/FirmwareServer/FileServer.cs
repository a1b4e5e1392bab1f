// Stand-in for the firmware download server (not the maker's server): a plain HTTP file server
// that serves the files of one folder of this machine under one address. The program reaches it
// through its download-links address (a setting); the folder holds DownloadLinks.xml, the
// Config.xml versions file and the files it names.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace FirmwareServer
{
    public sealed class FileServer : IDisposable
    {
        private readonly string root;
        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        /// <param name="root">The folder whose files are served.</param>
        /// <param name="prefix">The address, e.g. http://127.0.0.1:8765/ (ends with '/').</param>
        public FileServer(string root, string prefix)
        {
            this.root = root;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "FileServer" };
            thread.Start();
        }

        private void Serve()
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
                Answer(context);
            }
        }

        /// <summary>
        /// GET of a file below the root returns its bytes; anything else is 404.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')
                    .Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar);
                string file = Path.Combine(root, relative);
                if (context.Request.HttpMethod == "GET" && File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    response.StatusCode = 200;
                    response.ContentType = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml" : "application/octet-stream";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                    Console.WriteLine("200 " + context.Request.Url.AbsolutePath);
                }
                else
                {
                    response.StatusCode = 404;
                    Console.WriteLine("404 " + context.Request.Url.AbsolutePath);
                }
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>
        /// FirmwareServer [folder] [address]; defaults: the files folder beside the program and
        /// http://127.0.0.1:8765/. Runs until Enter is pressed or the process is ended.
        /// </summary>
        public static int Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files");
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8765/";
            using (FileServer server = new FileServer(root, prefix))
            {
                server.Start();
                Console.WriteLine("Serving " + root + " at " + prefix);
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
                Console.ReadLine();
            }
            return 0;
        }
    }
}
