/*
 * Holds static helpers for a login call, network adapter details and a Base64-encoded conf.xml
 * file beside the executable. ReadConfigXML loads the service address, channel and member
 * credentials into CommonLib, and ConnectMemberData sends them as an XML POST, storing the
 * returned session id in CommonLib on success. WriteConfigXML saves the current CommonLib values
 * back in the same encoded form. So ReadConfigXML must run before ConnectMemberData, or the
 * request goes out with whatever CommonLib holds.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Net.NetworkInformation;

namespace ToyPlayer
{
    public static class CommonFunc
    {
        /// <summary>
        /// Returns true only when the server replies with code "0000", or when the status is not OK
        /// and no exception occurs. Every exception, from network, XML parsing or missing elements,
        /// is printed to the debug output and turned into false.
        /// </summary>
        public static bool ConnectMemberData()
        {
            // Declared outside the try so the finally block can close the response on every exit
            // path.
            HttpWebResponse httpResponse = null;
            try
            {
                #region [ HttpWebRequest를 통하여 인증정보확인 ]

                HttpWebRequest httpRequest;

                Stream httpRequestStream = null;
                Stream httpResponseStream = null;

                MemoryStream memory = new MemoryStream();

                // UTF8Encoding(false) leaves out the byte order mark, so the bytes in the
                // MemoryStream start directly with the XML declaration.
                XmlWriterSettings setting = new XmlWriterSettings();
                setting.Encoding = new UTF8Encoding(false);
                setting.ConformanceLevel = ConformanceLevel.Document;
                setting.Indent = true;
                XmlWriter writer = XmlWriter.Create(memory, setting);


                writer.WriteStartDocument();

                writer.WriteStartElement("message");

                writer.WriteStartElement("header");
                writer.WriteElementString("version", "toyplayer/3.1.0");
                writer.WriteElementString("sessionId", "");
                writer.WriteElementString("msgType", "1001");
                // Local time as 14 digits, year through seconds.
                writer.WriteElementString("requestTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
                writer.WriteElementString("responseTime", "");
                // The empty result block is sent anyway; the reply's own "code" element is read
                // later by tag name.
                writer.WriteStartElement("result");
                writer.WriteElementString("code", "");
                writer.WriteElementString("desc", "");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("body");
                writer.WriteElementString("userId", CommonLib.MemberId);
                writer.WriteElementString("pwd", CommonLib.MemberPwd);
                writer.WriteElementString("ch", CommonLib.ChannelName);
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndDocument();

                writer.Flush();
                // Close flushes and finishes the writer, so memory.ToArray below holds the
                // complete document.
                writer.Close();

                string xmlstr = Encoding.UTF8.GetString(memory.ToArray());

                XmlDocument xml = new XmlDocument();
                // Loading the text back into an XmlDocument drops the indentation whitespace,
                // because PreserveWhitespace defaults to false, so InnerXml gives a compact body.
                xml.LoadXml(xmlstr);

                httpRequest = (HttpWebRequest)WebRequest.Create(CommonLib.ServiceUri);

                byte[] requestBytes = Encoding.UTF8.GetBytes(xml.InnerXml);

                httpRequest.Method = "POST";
                // ContentLength has to be set before GetRequestStream and match the bytes written,
                // or the request is not completed.
                httpRequest.ContentLength = requestBytes.Length;
                httpRequest.ContentType = "text/xml; encoding='utf-8'";
                

                httpRequestStream = httpRequest.GetRequestStream();
                httpRequestStream.Write(requestBytes, 0, requestBytes.Length);
                httpRequestStream.Close();

                // GetResponse throws a WebException for error statuses, so those cases reach the
                // catch and return false.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    httpResponseStream = httpResponse.GetResponseStream();
                    XmlTextReader reader = new XmlTextReader(httpResponseStream);
                    // DTDs are prohibited and no resolver is set, so the reader fetches no
                    // external entities or documents while parsing the reply.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    
                    XmlDocument responseXml = new XmlDocument();
                    responseXml.XmlResolver = null;
                    responseXml.Load(reader);

                    // Takes the first "code" element in document order. If it is missing, the
                    // lookup fails and the catch returns false.
                    string _code = responseXml.GetElementsByTagName("code")[0].InnerText;

                    if (_code == "0000")
                    {
                        // Index 1 selects the second sessionId element in document order. If there
                        // are fewer than two, the lookup fails and the method returns false
                        // through the catch.
                        CommonLib.SessionId = responseXml.GetElementsByTagName("sessionId")[1].InnerText;
                    }
                    else
                    {
                        return false;
                    }
                }

                #endregion
                return true;
            }
            catch (Exception exp)
            {
                Debug.Print(exp.Message);
                return false;
            }
            finally
            {
                if (httpResponse != null) httpResponse.Close();
            }
        }

        /// <summary>
        /// Returns the address of the first adapter that is not loopback, as bare hex digits. If
        /// every adapter is loopback, Find returns null and the call throws.
        /// </summary>
        public static string DisplayMacAddress()
        {
            return Array.Find(NetworkInterface.GetAllNetworkInterfaces(), n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).GetPhysicalAddress().ToString();
        }

        public static void DisplayTypeAndAddress()
        {
            // Get a list of all network interfaces (usually one per network card, dialup, and VPN connection).
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            Console.WriteLine("Interface information for {0}.{1} ",
                    properties.HostName, properties.DomainName);

            // Enumerate the list, listing the type and address of each interface.
            foreach (NetworkInterface adapter in interfaces)
            {
                IPInterfaceProperties ipProperties = adapter.GetIPProperties();
                Console.WriteLine(adapter.Description);
                // Padding an empty string gives a row of '=' exactly as long as the description,
                // which underlines it.
                Console.WriteLine(string.Empty.PadLeft(adapter.Description.Length, '='));

                Console.WriteLine(" Interface type .......................... : {0}", adapter.NetworkInterfaceType);
                Console.WriteLine(" Physical Address ........................ : {0}",
                           adapter.GetPhysicalAddress().ToString());
                Console.WriteLine(" Is receive only.......................... : {0}", adapter.IsReceiveOnly);
                Console.WriteLine(" Multicast................................ : {0}", adapter.SupportsMulticast);
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Encodes UTF-8 bytes, so "abc" becomes "YWJj". Base64Decoding reverses it, and it throws
        /// a FormatException on text that is not valid Base64.
        /// </summary>
        public static string Base64Encoding(string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            return Convert.ToBase64String(bytes);
        }

        public static string Base64Decoding(string str)
        {
            byte[] bytes = Convert.FromBase64String(str);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Each value in conf.xml is stored Base64-encoded and decoded here into CommonLib. If the
        /// file or a node is missing, this throws, because no exception is caught.
        /// </summary>
        public static void ReadConfigXML()
        {
            XmlDocument _xml = new XmlDocument();

            string _path = Application.StartupPath + "\\conf.xml";

            _xml.Load(_path);
            CommonLib.ServiceUri = Base64Decoding(_xml.DocumentElement.SelectSingleNode("/toyPlayer/serviceUri").InnerText);
            CommonLib.ChannelName = Base64Decoding(_xml.DocumentElement.SelectSingleNode("/toyPlayer/channelName").InnerText);
            CommonLib.MemberId = Base64Decoding(_xml.DocumentElement.SelectSingleNode("/toyPlayer/member/id").InnerText);
            CommonLib.MemberPwd = Base64Decoding(_xml.DocumentElement.SelectSingleNode("/toyPlayer/member/pwd").InnerText);

            _path = null;
            _xml = null;
        }

        /// <summary>
        /// Loads the existing file instead of building a new one, so conf.xml and all four nodes
        /// must already exist. Values are encoded the same way ReadConfigXML decodes them.
        /// </summary>
        public static void WriteConfigXML()
        {
            XmlDocument _xml = new XmlDocument();

            string _path = Application.StartupPath + "\\conf.xml";

            _xml.Load(_path);
            _xml.DocumentElement.SelectSingleNode("/toyPlayer/serviceUri").InnerText = Base64Encoding(CommonLib.ServiceUri);
            _xml.DocumentElement.SelectSingleNode("/toyPlayer/channelName").InnerText = Base64Encoding(CommonLib.ChannelName);
            _xml.DocumentElement.SelectSingleNode("/toyPlayer/member/id").InnerText = Base64Encoding(CommonLib.MemberId);
            _xml.DocumentElement.SelectSingleNode("/toyPlayer/member/pwd").InnerText = Base64Encoding(CommonLib.MemberPwd);
            _xml.Save(_path);
            _xml = null;
        }
    }
}
