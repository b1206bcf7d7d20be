/*
 * Sends usage events to the Google Analytics Measurement Protocol as a JSON POST and manages the
 * per-user data folder and client id they rely on. Every event carries the id kept in
 * clientid.txt, the program version and a program type built from version.ini. Creating the id
 * triggers an extra app_run_first event that re-enters SendEvent.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace WindowFit.Helpers
{
	public static class GAEventSender
	{
		private static readonly String GAMID = "YOUR_MEASUREMENT_ID";
		private static readonly String GAMPW = "YOUR_API_SECRET";
        /// <summary>
        /// Cleared once the id file has been seen or created, so app_run_first is sent at most once
        /// per process.
        /// </summary>
        private static Boolean firstOne = true;



        public static String GetPathUserData(String _addFolderName)
        {
            String szAppDataRoaming = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "WindowFit");
            if (!Directory.Exists(szAppDataRoaming))
            {
                if (!DirectoryHelper.CreateDirectories(szAppDataRoaming))
                {
                    // If the folder cannot be created, the application directory is returned and
                    // _addFolderName is ignored.
                    return AppDomain.CurrentDomain.BaseDirectory;
                }
            }
            if (_addFolderName.Equals(""))
            {
                return szAppDataRoaming;
            }
            // The suffix is appended without a separator, so "\\Logs" is needed to get the Logs
            // subfolder under WindowFit.
            return szAppDataRoaming + _addFolderName;
        }

        public static String GetOrCreateClientId()
        {
            String PathUserData = GAEventSender.GetPathUserData("");
            String filePath = Path.Combine(PathUserData, "clientid.txt");

            if (File.Exists(filePath))
            {
                firstOne = false;
                return File.ReadAllText(filePath);
            }

            String newId = Guid.NewGuid().ToString();
            // The file is written before the nested SendEvent, whose own GetOrCreateClientId call
            // then finds it and returns, ending the recursion.
            File.WriteAllText(filePath, newId);
            if (firstOne)
            {
                firstOne = false;
                GAEventSender.SendEvent("app_run_first");
            }

            return newId;
        }

        public static Boolean SendEvent(String eventName, String info = "")
        {
            Boolean result = false;
            String measurementId = GAMID;
            String apiSecret = GAMPW;
            // The id lookup and INI read run before the try, so a file error there reaches the
            // caller instead of returning false.
            String clientId = GetOrCreateClientId();
            String _payload = "";
            String PathUserData = GAEventSender.GetPathUserData("");
            String INIFilePath = $"{PathUserData}\\version.ini";
            String licenseType = EtcHelper.ReadINI("Setup", "identify", "basic", INIFilePath);
            try
            {
                String _url = $"https://www.google-analytics.com/mp/collect?measurement_id={measurementId}&api_secret={apiSecret}";
                // @params escapes the keyword and serializes as "params"; with ProgramType "R" and
                // no identify key, program_type is "R_basic".
                _payload = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    client_id = clientId,
                    events = new[]
                    {
                        new
                        {
                            name = eventName,
                            @params = new
                            {
                                program_version = EtcHelper.ProgramVersion,
                                program_type = $"{EtcHelper.ProgramType}_{licenseType}",
                                info = info
                            }
                        }
                    }
                });

                Byte[] postData = Encoding.UTF8.GetBytes(_payload);

                var request = (HttpWebRequest)WebRequest.Create(_url);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = postData.Length;

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                }

                // GetResponse throws for error status codes, so reaching here means success; the
                // body is not read.
                using (var response = request.GetResponse())
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
	}
}
