// Stand-in for the player's member service, the outside sign-in server that CommonFunc.ConnectMemberData
// logs in to. It is not that server: it knows one member, given on its command line, and answers msgType 1001.
// Usage: mono MemberService.exe <prefix> <userId> <password>
using System;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ToyPlayer.Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Member service stand-in listening on {0}", args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement request = XElement.Load(context.Request.InputStream);
                XElement header = request.Element("header");
                XElement body = request.Element("body");
                bool _ok = (string)header.Element("msgType") == "1001"
                    && (string)body.Element("userId") == args[1]
                    && (string)body.Element("pwd") == args[2];

                XElement reply = new XElement("message",
                    new XElement("header",
                        header.Element("version"),
                        new XElement("sessionId", ""),
                        header.Element("msgType"),
                        header.Element("requestTime"),
                        new XElement("responseTime", DateTime.Now.ToString("yyyyMMddHHmmss")),
                        new XElement("result",
                            new XElement("code", _ok ? "0000" : "9001"),
                            new XElement("desc", _ok ? "OK" : "login refused"))),
                    new XElement("body", _ok ? new XElement("sessionId", Guid.NewGuid().ToString("N")) : null));

                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
