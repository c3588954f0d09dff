/*
 * Loads the saved settings and prints them. Given exactly three arguments, it replaces the member
 * id, password and channel and saves them. It then tries to log in and prints the result, the
 * session id, the MAC address and the adapter report.
 */
using System;

namespace ToyPlayer.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CommonFunc.ReadConfigXML();
            Console.WriteLine("{0} {1}", CommonLib.APP_NAME, CommonLib.APP_VER);
            Console.WriteLine("Service URI : {0}", CommonLib.ServiceUri);
            Console.WriteLine("Channel     : {0}", CommonLib.ChannelName);
            Console.WriteLine("Member id   : {0}", CommonLib.MemberId);

            // The settings are saved before the login runs, so new credentials stay in the file
            // even when that login fails.
            if (args.Length == 3)
            {
                CommonLib.MemberId = args[0];
                CommonLib.MemberPwd = args[1];
                CommonLib.ChannelName = args[2];
                CommonFunc.WriteConfigXML();
            }

            Console.WriteLine("Login       : {0}", CommonFunc.ConnectMemberData());
            Console.WriteLine("Session id  : {0}", CommonLib.SessionId);
            Console.WriteLine("MAC address : {0}", CommonFunc.DisplayMacAddress());
            CommonFunc.DisplayTypeAndAddress();
        }
    }
}
