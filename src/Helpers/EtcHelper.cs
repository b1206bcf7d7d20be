/*
 * Holds program-wide constants and shared static state, reads and writes INI values through
 * Kernel32 profile-string calls, loads and saves the MySetting object as JSON, and runs a
 * once-per-day check. RunDailyTask keeps the last run day in an INI file under the user data
 * folder and sends one analytics event through GAEventSender the first time it runs on a new day.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using WindowFit.Native;

namespace WindowFit.Helpers
{
    public static class EtcHelper
    {
        #region * Informations
        internal static String ProgramVersion = "2025121101";
        internal static String ProgramType = "R";

        internal static String baseUrl = "https://cdn.example";
        /// <summary>
        /// Static field initializers run in textual order, so baseUrl must stay above these links;
        /// they are built once, and reassigning baseUrl later does not change them.
        /// </summary>
        internal static String UpdateFileLink = baseUrl + "/windowfit/update.meta";     // 업데이트 파일 다운로드 경로
        internal static String SetupFileLink = baseUrl + "/windowfit/";                 // 업데이트 설치파일 경로
        internal static String PackFileName = baseUrl + "/wedropPack.pack";             // 컬러팩 업데이트 파일
        internal static String PackTestFileName = baseUrl + "/wedropPackTest.pack";     // 컬러팩 업데이트 파일
        internal static String Policy_FileName = baseUrl + "/c_policy.json";            // 이용약관파일
        internal static MySetting mySetting = new MySetting();
        internal static String MainTheme = "기본";                                      // 기본 테마 시스템

        internal static Boolean updateFlag = false;                                     // 업데이트 중인지 아닌지

        internal static class CustomMessages
        {
            public const Int32 WM_SHOW_APP = 0x8001;
        }
        #endregion
        public static String ReadINI(String section, String key, String def, String path)
        {
            // The 255-character buffer caps the value, so a longer INI entry comes back cut short;
            // a missing key or file yields def.
            StringBuilder stringBuilder = new StringBuilder(255);
            Kernel32.GetPrivateProfileString(section, key, def, stringBuilder, 255, path);
            return stringBuilder.ToString();
        }

        public static void WriteINI(String section, String key, String msg, String path)
        {
            Kernel32.WritePrivateProfileString(section, key, msg, path);
        }

        /// <summary>
        /// MySetting.json을 읽는다. 파일이 없거나 읽을 수 없으면 기본값
        /// </summary>
        public static MySetting LoadSetting(String path)
        {
            try
            {
                // A missing file, unreadable or malformed JSON, or a JSON null all produce a fresh
                // default MySetting instead of an exception.
                if (File.Exists(path))
                    return System.Text.Json.JsonSerializer.Deserialize<MySetting>(File.ReadAllText(path)) ?? new MySetting();
            }
            catch (Exception)
            {
            }
            return new MySetting();
        }

        public static void SaveSetting(MySetting setting, String path)
        {
            try
            {
                // Write failures are swallowed, so the caller cannot tell whether the file was
                // saved.
                File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(setting));
            }
            catch (Exception)
            {
            }
        }

        public static Boolean RunDailyTask()
        {
            Boolean needUpdate = false;
            String FullPath = GAEventSender.GetPathUserData("");
            String INIpath = $"{FullPath}\\{System.Windows.Forms.Application.ProductName}.ini";

            String dateStr = EtcHelper.ReadINI("Setup", "lastRunDate", "", INIpath);
            DateTime? lastRun = null;
            if (!String.IsNullOrWhiteSpace(dateStr) &&
                DateTime.TryParseExact(dateStr,
                    "yyyy-MM-dd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out DateTime parsedDate))
            {
                lastRun = parsedDate;
            }

            DateTime today = DateTime.Now.Date;

            // Fires when no valid date is stored or the stored day is earlier than today; a stored
            // day later than today, as after the clock is set back, returns false until that day
            // passes.
            if (!lastRun.HasValue || lastRun.Value.Date < today)
            {
                GAEventSender.SendEvent("app_live");

                String todayStr = today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                // Today's date is stored whether or not SendEvent succeeded, so a failed send is
                // not repeated that day.
                EtcHelper.WriteINI("Setup", "lastRunDate", todayStr, INIpath);
                needUpdate = true;
            }

            return needUpdate;
        }
    }
}
