// Starts the stand-ins: the ERP service on localhost:ERP_STUB_PORT (default 8085), filled from
// seed.xml, and the web application's mail call on localhost:80, recording calls in mail-calls.log.
using System;
using System.IO;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(Environment.GetEnvironmentVariable("ERP_STUB_PORT") ?? "8085");
            using var erp = new ErpStub(Path.Combine(AppContext.BaseDirectory, "seed.xml"), port);
            using var webApp = new WebAppStub(80, Path.Combine(Directory.GetCurrentDirectory(), "mail-calls.log"));
            Console.WriteLine("ERP stand-in on http://localhost:" + port + "/, web application stand-in on http://localhost:80/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
