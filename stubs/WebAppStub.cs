// STAND-IN for the company's web application that shares the database. It answers the service's
// Monday call GET /HT/php/API/sendEmailStockAlert.php and records each call (in Calls and, when a
// file is given, one line per call in that file); it sends no mail.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class WebAppStub : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string callsFile;
        private int calls;

        public int Calls => calls;

        public WebAppStub(int port, string callsFile = null)
        {
            this.callsFile = callsFile;
            listener.Prefixes.Add("http://localhost:" + port + "/HT/php/API/sendEmailStockAlert.php/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(result); } catch (Exception) { return; }
            listener.BeginGetContext(OnRequest, null);
            Interlocked.Increment(ref calls);
            if (callsFile != null)
                File.AppendAllText(callsFile, DateTime.Now.ToString("s") + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + Environment.NewLine);
            byte[] bytes = Encoding.UTF8.GetBytes("OK");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();
    }
}
