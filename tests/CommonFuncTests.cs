using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Xunit;

namespace ToyPlayer.Tests
{
    // One class, so that the tests of CommonLib's shared state never run at the same time.
    public class CommonFuncTests
    {
        [Fact]
        public void SettingsAreReadFromAndSavedToConfXmlAsBase64()
        {
            // Every setting is stored Base64-encoded. The asserts after ReadConfigXML give the
            // decoded values it must put into CommonLib.
            string path = Path.Combine(Application.StartupPath, "conf.xml");
            File.WriteAllText(path, "<toyPlayer><serviceUri>aHR0cDovLzEyNy4wLjAuMToxL3RveXNlcnZpY2Uv</serviceUri>"
                + "<channelName>Rk0x</channelName><member><id>c2FtcGxlX3VzZXI=</id><pwd>c2FtcGxlX3B3ZA==</pwd></member></toyPlayer>");
            // The finally block deletes the file, so later runs start without a conf.xml left
            // behind.
            try
            {
                CommonFunc.ReadConfigXML();
                Assert.Equal("http://127.0.0.1:1/toyservice/", CommonLib.ServiceUri);
                Assert.Equal("FM1", CommonLib.ChannelName);
                Assert.Equal("sample_user", CommonLib.MemberId);
                Assert.Equal("sample_pwd", CommonLib.MemberPwd);

                CommonLib.MemberId = "new_user";
                CommonLib.ChannelName = "EFM";
                CommonFunc.WriteConfigXML();
                string saved = File.ReadAllText(path);
                Assert.Contains("<id>bmV3X3VzZXI=</id>", saved);
                Assert.Contains("<channelName>RUZN</channelName>", saved);

                // The fields are cleared first, so the second read proves the values come from the
                // saved file and not from what was already in memory.
                CommonLib.MemberId = CommonLib.ChannelName = null;
                CommonFunc.ReadConfigXML();
                Assert.Equal("new_user", CommonLib.MemberId);
                Assert.Equal("EFM", CommonLib.ChannelName);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MemberLogsInOnlyWithItsPasswordAtALiveService()
        {
            // MemberService.exe must sit beside the test assembly, and mono must be found on the
            // path because the shell is not used.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MemberService.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" http://127.0.0.1:10018/toyservice/ test_user test_pwd")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process stub = Process.Start(start))
            {
                try
                {
                    // Waiting for the first output line means the listener has started before any
                    // login is sent.
                    Assert.StartsWith("Member service stand-in listening", stub.StandardOutput.ReadLine());
                    CommonLib.ServiceUri = "http://127.0.0.1:10018/toyservice/";
                    CommonLib.ChannelName = "FM1";
                    CommonLib.MemberId = "test_user";
                    CommonLib.MemberPwd = "test_pwd";
                    Assert.True(CommonFunc.ConnectMemberData());
                    string first = CommonLib.SessionId;
                    Assert.True(CommonFunc.ConnectMemberData());
                    Assert.False(string.IsNullOrEmpty(first));
                    Assert.NotEqual(first, CommonLib.SessionId);

                    CommonLib.MemberPwd = "wrong_pwd";
                    Assert.False(CommonFunc.ConnectMemberData());
                }
                finally
                {
                    stub.Kill();
                }
            }
            // Nothing is expected to answer on port 1, so the login must return false there rather
            // than throw.
            CommonLib.ServiceUri = "http://127.0.0.1:1/toyservice/";
            Assert.False(CommonFunc.ConnectMemberData());
        }

        [Fact]
        public void MacAddressIsTheAdaptersHexAddress()
        {
            // The address must be upper-case hex digits with no separators, and the plus means an
            // empty string fails.
            Assert.Matches("^[0-9A-F]+$", CommonFunc.DisplayMacAddress());
        }

        [Fact]
        public void ReportHasABlockForEveryInterface()
        {
            // Output is captured by swapping Console.Out. The finally block restores it even if
            // the report throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                CommonFunc.DisplayTypeAndAddress();
            }
            finally
            {
                Console.SetOut(console);
            }
            // Each adapter's block starts with its description, then an underline of the same
            // length, then the type line. For example, "eth0" is followed by "====".
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                string nl = Environment.NewLine;
                Assert.Contains(adapter.Description + nl + new string('=', adapter.Description.Length) + nl
                    + " Interface type .......................... : " + adapter.NetworkInterfaceType + nl, output.ToString());
            }
        }
    }
}
