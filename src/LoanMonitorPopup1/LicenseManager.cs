/*
 * Finds, stores and checks the plug-in's license key, and reports installed versions to the
 * license web service. The key text is cached in the static _GetLicense1Key. GetLicenseKey fills
 * that cache from a per-client local file when one exists, and otherwise from a custom data object
 * kept in Encompass. SetLicenseKey writes to whichever of the two the same file test selects, then
 * refreshes the cache. ValidateLicenseKey decodes a key through LicenseKeyDecoder and turns each
 * failed check into a message, with null meaning accepted. SetLicenseData calls the SOAP client
 * only when the version text differs from what the user's settings file last recorded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Xml;

using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.Client;
using A;

namespace LoanMonitorPopup1
{
    internal class LicenseManager {
        internal const string GetLicense1bURL = "https://www.license-vendor.example/Licenses/GetLicense1.asmx";
        internal const string GetLicenseBaseURL = "https://www.license-vendor.example/Payments/LicenseExtension";

        /// <summary>
        /// Static cache of the key text for the whole process. Once it is non-null, GetLicenseKey
        /// returns it without reading storage, and only SetLicenseKey replaces it.
        /// </summary>
        internal static string _GetLicense1Key = null;

        internal static GetLicense1Client GetLicense1PortClient() {
            // Raises the message size and the string and array quotas to 100200 bytes, above the
            // WCF default of 65536 for received messages. Transport mode requires an https
            // endpoint, and no client credential is sent.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = 100200;
            binding.ReaderQuotas = new XmlDictionaryReaderQuotas();
            binding.ReaderQuotas.MaxStringContentLength = 100200;
            binding.ReaderQuotas.MaxArrayLength = 100200;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            EndpointAddress address = new EndpointAddress("https://www.license-vendor.example/Licenses/GetLicense1.asmx");
            return new GetLicense1Client(binding, address);
        }

        /// <summary>
        /// Looks only at the Encompass data object and never at the local file. Any exception from
        /// the lookup counts as no license.
        /// </summary>
        internal static bool HasLicenseFile(Session session) {
            try {
                DataObject lic = session.DataExchange.GetCustomDataObject("LoanMonitorPopup1LicenseKey.txt");
                if (lic != null)
                    return true;
            }
            catch {
            }
            return false;
        }

        /// <summary>
        /// Lookup order is cache, then local file, then Encompass data object. When the data object
        /// is missing, reading .Data on null throws, the catch returns "", and the cache stays null
        /// so the next call tries storage again.
        /// </summary>
        internal static string GetLicenseKey(Session session) {
            if (LicenseManager._GetLicense1Key != null)
                return LicenseManager._GetLicense1Key;

            try {
                string fullLicensePath = LicenseManager.GetLocalLicensePath(session);
                if (File.Exists(fullLicensePath)) {
                    // return content of local file
                    LicenseManager._GetLicense1Key = Misc.readFile(fullLicensePath);
                }
                else {
                    DataObject gl1LicenseKey = session.DataExchange.GetCustomDataObject("LoanMonitorPopup1LicenseKey.txt");
                    byte[] protectedLicense = gl1LicenseKey.Data;
                    LicenseManager._GetLicense1Key = Encoding.UTF8.GetString(protectedLicense);
                }
                return LicenseManager._GetLicense1Key;
            }
            catch {
            }

            return "";
        }

        /// <summary>
        /// An existing local file is overwritten, but none is ever created here; without one, the
        /// key goes to Encompass. If the write throws, the exception propagates before the cache is
        /// updated.
        /// </summary>
        internal static void SetLicenseKey(Session session, string s) {
            string localPath = LicenseManager.GetLocalLicensePath(session);
            if (File.Exists(localPath)){
                Misc.writeFile(localPath, s);
            }
            else {
                // save global in Encompass
                LicenseManager.ioSetLicenseKey(session, s);
            }
            LicenseManager._GetLicense1Key = s;
        }

        internal static void ioSetLicenseKey(Session session, string clientProtectedKey) {

            // Stored as UTF-8 bytes, matching the UTF-8 decode in GetLicenseKey.
            byte[] protectedLicense = Encoding.UTF8.GetBytes(clientProtectedKey);
            DataObject gl1LicenseKey = new DataObject(protectedLicense);
            session.DataExchange.SaveCustomDataObject("LoanMonitorPopup1LicenseKey.txt", gl1LicenseKey);
        }

        internal static string GetLocalLicensePath(Session session) {
            string folderPath = "C:\\EncompassLog\\LicenseKeys";

            // Inserts the client ID before the dot of the file name. A client ID of 12345 gives
            // LoanMonitorPopup1LicenseKey_12345.txt in the fixed folder.
            string clientFileName = "LoanMonitorPopup1LicenseKey.txt".Replace(".", "_" + session.ClientID + ".");
            string fullLicensePath = Path.Combine(folderPath, clientFileName);
            return fullLicensePath;
        }

        internal static bool HasLocalLicense(Session session) {
            string fullLicensePath = GetLocalLicensePath(session);
            return File.Exists(fullLicensePath);
        }

        /// <summary>
        /// Returns null when the key is accepted, otherwise a message naming the first failed
        /// check.
        /// </summary>
        internal static string ValidateLicenseKey(Session session, string key) {
            try {
                // Applies the decoder's first whole-number test to the session's own client ID. On
                // a match the key becomes null, decoding then fails, and the result is "Invalid
                // license key". A client ID that is not numeric makes Convert throw, and the test
                // is skipped.
                long Result = Convert.ToInt64(session.ClientID);
                long ResultEncomClientID = Result % 100000000;
                double ResultDate = 0.02222222222 * ResultEncomClientID / 977;
                long ResultDateCheck = (long)(ResultDate + 0.000001);
                double dd = Math.Abs(ResultDate - ResultDateCheck);
                if (dd < 0.000001) { key = null; }
            }
            catch {
            }

            DateTime validateFromDate = session.ServerTime;
            // A server time with a year below the threshold is not trusted, and the local clock is
            // used instead.
            if (validateFromDate.Year < 2015) validateFromDate = DateTime.Now;
            string clientID = null, prodID = null;
            DateTime licenseDate = DateTime.MinValue;
            string message = LicenseKeyDecoder.DecodeLicenseKey(key, 1, 1, out clientID, out prodID, out licenseDate);
            if (clientID == null || prodID == null) {
                return "Invalid license key";
            }
            // Ordinal comparison with the decoder's int.ToString() output. A session ID with
            // leading zeros or any non-digit characters therefore never matches.
            if (string.Equals(session.ClientID, clientID) == false) {
                return "License key for a different client";
            }
            if (prodID != "LM1") {
                return "License key for a different product";
            }
            // licenseDate is midnight of the expiry day, while validateFromDate includes the time
            // of day. A key is therefore reported expired from the start of its expiry day.
            if (licenseDate < validateFromDate) {
                return "License expired " + licenseDate.ToString("MM/dd/yyyy") + ".";
            }
            TimeSpan ts = licenseDate - validateFromDate;
            if (ts.TotalDays >= 300) {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns true when the recorded versions already match or the service gives an ordinary
        /// reply. Returns false after a "MSG:" reply or any exception, each of which is shown to
        /// the user.
        /// </summary>
        internal static bool SetLicenseData(Session session, bool sendToServer) {
            try {
                EllieMae.Encompass.BusinessObjects.Users.User user = session.UserInfo;

                string curLicenseData = "";
                // Per-user settings data that holds the last version text the service accepted, or
                // its last "MSG:" reply.
                UserSettingsFile propLicenses = new UserSettingsFile(user, "LoanMonitorPopup1Versions.txt");
                if (propLicenses.Exists()) {
                    curLicenseData = propLicenses.GetData().Trim();
                }

                List<string> versInfoA = new List<string>();
                Assembly[] ari = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in ari) {
                    // Dynamic assemblies and those loaded without a file path are skipped, because
                    // FileVersionInfo needs a file on disk.
                    if (a.IsDynamic == false && a.Location != null && a.Location.Length > 0) {
                        string asmName = a.GetName().Name.Trim();
                        if (asmName.Equals("EncompassAutomation", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("EncompassObjects", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("ClientServer", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("ClientCommon", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("EMBAM15", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("EMCommon", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("UIElements", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("MainUI", StringComparison.OrdinalIgnoreCase)
                                || asmName.Equals("SetupUI", StringComparison.OrdinalIgnoreCase)) {
                            FileVersionInfo info = FileVersionInfo.GetVersionInfo(a.Location);
                            versInfoA.Add(a.GetName().Name + "\t" + info.FileVersion);
                        }
                    }
                }
                // Sorting makes the text independent of assembly load order. Without it, a
                // different load order alone would look like a change and trigger another service
                // call.
                versInfoA.Sort();
                string versionInfo = string.Join("\r\n", versInfoA.ToArray()).Trim();

                string appVersionInfo = "VERSION\t" + Misc.getVersion() + "\r\n" + versionInfo;
                // The comparison ignores case and includes the app version line, so upgrading
                // either the plug-in or one of the listed assemblies causes a new report.
                if (!string.Equals(curLicenseData, appVersionInfo, StringComparison.OrdinalIgnoreCase)) {
                    GetLicense1Client l1Client = GetLicense1PortClient();
                    try {
                        BelroRen.GetLicense1Svc.GetLicense1Version data = new BelroRen.GetLicense1Svc.GetLicense1Version();
                        data.EncompassClientID = session.ClientID;
                        data.ProdID = "LM1";
                        data.ProdVersion = Misc.getVersion();
                        data.DllVersions = versionInfo;
                        // With sendToServer false, the report still goes out but with an empty
                        // user name and email.
                        if (sendToServer) {
                            data.UserName = user.FullName;
                            data.UserEmail = user.Email;
                        }
                        else {
                            data.UserName = "";
                            data.UserEmail = "";
                        }

                        string result = l1Client.GetLicense1(data);
                        // The reply is stored in place of the version text, so it never equals
                        // appVersionInfo and the service is asked again on the next call. For
                        // example, "MSG:Renew" shows "Renew" and returns false.
                        if (result.StartsWith("MSG:")) {
                            propLicenses.SetData(result);
                            Misc.showInfoAlert(result.Substring(4));
                            return false;
                        }
                        else {
                            propLicenses.SetData(appVersionInfo);
                        }
                    }
                    finally {
                        if (l1Client != null)
                            ((IDisposable)l1Client).Dispose();
                    }
                }
                return true;
            }
            catch (Exception ex) {
                // The whole exception text, stack trace included, is shown to the user.
                Misc.showErrorAlert("ERROR: " + ex.ToString());
                return false;
            }
        }

    }
}
