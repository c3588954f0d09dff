/*
 * Holds process-wide constants and static state for the player: schedule, home and stream
 * endpoints, registry key paths, session fields and the selected program. Other code sets and
 * reads the static fields, which keep their values for the life of the process.
 */
namespace ToyPlayer
{
    public static class CommonLib
    {
        #region CONST VAR AREA
        public const string   APP_NAME              = "elmevex Toy Player";
        public const string   APP_VER               = "v3.1";
        public const string   SCH_FM1_URL           = "http://elmevex.example/fm/schedule.do";
        public const string   SCH_EFM_URL           = "http://elmevex.example/eFm/schedule.do";
        public const string   SCH_TV_URL            = "http://elmevex.example/tv/schedule.do";
        public const string   HOME_PAGE_URL         = "http://elmevex.example";
        /// <summary>
        /// Each stream has a primary and a sub address; the FM1 and eFM pairs use the same two
        /// hosts in swapped order.
        /// </summary>
        public const string   FM_MMS_URL            = "rtsp://203.0.113.32/FM1";
        public const string   FM_MMS_SUB_URL        = "rtsp://203.0.113.33/FM1";
        public const string   EFM_MMS_URL           = "rtsp://203.0.113.33/eFM";
        public const string   EFM_MMS_SUB_URL       = "rtsp://203.0.113.32/eFM";
        public const string   TV_SET_SERVER         = "rtmp://203.0.113.60:1935/catvlive";
        public const string   TV_SET_STREAM         = "myStream";

        public const string   REG_PATH              = "Software\\elmevex\\TOY";
        /// <summary>
        /// Verbatim string, so its single backslashes equal the escaped double backslashes used in
        /// REG_PATH.
        /// </summary>
        public const string   REG_VIRTUAL_PATH      = @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\TOYKOR";
        #endregion

        #region PUBLIC STRUCT, VAR AREA
        /// <summary>
        /// These start as null until other code assigns them, so readers must handle null.
        /// </summary>
        public static string ServiceUri             = null;
        public static string ChannelName            = null;
        public static string MemberId               = null;
        public static string MemberPwd              = null;
        public static string SessionId              = null;

        /// <summary>
        /// Every field is a string, even the isBora flag and the start and end times, so any
        /// parsing falls to the code using them.
        /// </summary>
        public struct PROGRAM_DATA
        {
            public string channel;
            public string programId;
            public string mmsUrl;
            public string mmsSubUrl;
            public string boraUrl;
            public string isBora;
            public string proName;
            public string dj;
            public string proUrl;
            public string imgUrl;
            public string serviceUrl;
            public string cfUrl;
            public string noticeA;
            public string noticeP;
            public string general;
            public string sTime;
            public string eTime;
            public string prog_direction;
            public string prog_description;
            public string prog_disp_time;
            public string prog_disp_date;
            public string prog_next_disp_time;
            public string prog_next_disp_progname;
        }
        /// <summary>
        /// As a struct, SelProgram is copied on assignment, so edits made to a copy must be
        /// assigned back to this field.
        /// </summary>
        public static PROGRAM_DATA SelProgram;
        #endregion

    }
}
