/*
 * Checks a web service for product updates, runs the update dialog, and keeps a per-machine XML
 * record of product, licence and machine details that is sent with each check. SetProductInfo,
 * SetDownloadID and SetStatsInfo each read that record through ReadCookie, edit it as an
 * XmlDocument and write it back through WriteCookie. WriteCookie stores the record both in a
 * settings file and in a WinINet cookie, and ReadCookie prefers the file and falls back to the
 * cookie. CheckForUpdateAvailable sends the record to the service and stores whether the update is
 * ZIP or MSI, which the download-complete handler later uses to decide whether to unpack.
 * LaunchCheckForUpdate shows UpdateForm with delegates back into this class, so the form can
 * report the downloaded path, the update type and a new download id, and that id is stored only
 * after SetProductInfo has supplied a registry path.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Taltebex.CheckForUpdate
{
    public class Updater
    {
        /// <summary>
        /// Called with a null name, it fills data with every cookie for the URL as "name=value;
        /// name=value"; dataSize goes in as the buffer size and comes back as the size used or
        /// needed.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetGetCookie(string url, string name, StringBuilder data, ref int dataSize);


        /// <summary>
        /// A cookie header that carries an expires attribute is stored as a persistent cookie
        /// rather than one that lasts only for the session.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string url, string name, string cookieHeader);

        [DllImport("kernel32.dll")] 
        private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer, UInt32 VolumeNameSize, 
            ref UInt32 VolumeSerialNumber, ref UInt32 MaximumComponentLength, ref UInt32 FileSystemFlags,
            StringBuilder FileSystemNameBuffer, UInt32 FileSystemNameSize);

        /// <summary>
        /// Returns the serial number of the volume at a drive letter; SetProductInfo uses it as the
        /// machine's "hid" value.
        /// </summary>
        private string GetVolumeSerial(string strDriveLetter)
        {
            LogSys.LogInfo("GetVolumeSerial start");
            UInt32 serialNumber = 0;
            UInt32 maxCompLength = 0;
            StringBuilder VolLabel = new StringBuilder(256); // Label
            UInt32 VolFlags = 0;
            StringBuilder FSName = new StringBuilder(256); // File System Name
            // Turns a bare letter such as "C" into the root path "C:\" that the API expects.
            strDriveLetter += @":\";
            GetVolumeInformation(strDriveLetter, VolLabel, (UInt32)VolLabel.Capacity, ref serialNumber,ref maxCompLength,
                ref VolFlags,FSName, (UInt32)FSName.Capacity);
            LogSys.LogInfo("GetVolumeSerial end");
            // The unsigned serial comes back in decimal. The API's result is not checked, so if
            // the call fails the serial stays 0 and "0" is returned.
            return Convert.ToString(serialNumber);
        }

        private static string RetrieveIECookiesForUrl(string url)
        {
            LogSys.LogInfo("RetrieveIECookiesForUrl start");
            int datasize = 256;
            // Filling the buffer with 256 spaces makes its Length 256, and that length is passed
            // as the size, rather than 0.
            StringBuilder cookieData = new StringBuilder(new string(' ', datasize), datasize);
            int datasizeBuf = cookieData.Length;
            if (!InternetGetCookie(url, null, cookieData, ref datasizeBuf))
            {
                // On failure the API may report the size it needs; the code then retries once with
                // a buffer of that size. The retry's result is not checked, so the text that comes
                // back can be empty.
                if (datasizeBuf < 0)
                {
                    LogSys.LogInfo("RetrieveIECookiesForUrl end - String.Empty");
                    return string.Empty;
                }
                else
                {
                    cookieData = new StringBuilder(datasizeBuf);
                    InternetGetCookie(url, null, cookieData, ref datasizeBuf);
                }
            }
            LogSys.LogInfo("RetrieveIECookiesForUrl end");
            return cookieData.ToString();
        }

        /// <summary>
        /// The URL that every cookie in this class is read from and set on.
        /// </summary>
        private string strMainSite = Utils.strCookieHost;

        string strDownloadedUpdatePath = "";
        /// <summary>
        /// Set by SetProductInfo. While it is empty, download ids reported by the form are dropped
        /// rather than stored.
        /// </summary>
        private string strRegistryPath = "";
        /// <summary>
        /// Static, so every instance shares it: SetHostForUpdate replaces it and
        /// CheckForUpdateAvailable reads it on each call.
        /// </summary>
        public  static string strURLForUpdate = @"http://localhost/Taltebex.UpdateServer/Updates.asmx";
        private string strNonUIProductName = "";
        private UpdateTypes utUpdateType;
        private Utils utils;
        /// <summary>
        /// Read only by DownloadedSuccessfully; while it is null the launcher-extraction step is
        /// skipped.
        /// </summary>
        private Taltebex.CheckForUpdate.BBUpdates.UpdateBuildDetails ubdDetails;
        
        /// <summary>
        /// A machine-wide folder under common application data, so every user account on the
        /// machine reads and writes the same settings file.
        /// </summary>
        private static string strSettingsPath = 
            System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Taltebex\Updates\";
        private static string strSettingsName = "settings.set";
        public Updater()
        {
            
        }

        private void SetUpdateType(UpdateTypes utValue)
        {
            utUpdateType = utValue;
        }

        /// <summary>
        /// The form calls this through its TSetRegistryValue delegate. Nothing is stored until
        /// SetProductInfo has set strRegistryPath.
        /// </summary>
        private void UpdateDownloadID(string strProductName, string strValue)
        {
            if (strRegistryPath != "")
            {
                SetDownloadID(strProductName, strRegistryPath, strValue);
            }
        }

        public UpdateTypes GetUpdateType()
        {
            return utUpdateType;
        }

        /// <summary>
        /// Runs the update dialog modally and returns the path the form reported through
        /// SetDownloadedUpdatePath, or "" if there is none.
        /// </summary>
        public string LaunchCheckForUpdate(string strProductName)
        {
            LogSys.LogInfo("LaunchCheckForUpdate start");
            
            strDownloadedUpdatePath = "";
            // The three delegates are how the form writes back into this instance: the downloaded
            // path, a new download id, and the update type.
            UpdateForm fUpdateForm = new UpdateForm(strProductName, null, new TSetStringValue(SetDownloadedUpdatePath), new TSetRegistryValue(UpdateDownloadID), new TSetUpdateType(SetUpdateType));
            
            DialogResult drResult = fUpdateForm.ShowDialog();

            // A cancelled or failed dialog discards any path the form may already have reported,
            // so the caller gets "".
            if (drResult != DialogResult.OK)
            {
                strDownloadedUpdatePath = "";
            }
            LogSys.LogInfo("LaunchCheckForUpdate end");
            return strDownloadedUpdatePath;
        }

        private bool bDownloadProcessed;
        /// <summary>
        /// Converts byte counts to megabytes for the log; for example, 1572864 of 3145728 bytes is
        /// logged as "1.500 Mb of 3.0 Mb".
        /// </summary>
        private void process_OnProgress(DorneRio.CFileTransferProcess process)
        {
            float mbytesTransmitted = (float)(process.TransmitedBytes * 1.0 / (1024 * 1024));
            float mbytesTotal = (float)(process.TotalBytes * 1.0 / (1024 * 1024));

            LogSys.LogInfo(mbytesTransmitted.ToString("0.000") + " Mb of " + mbytesTotal.ToString("0.0") + " Mb");
        }

        private void process_OnMessage(DorneRio.CFileTransferProcess process, string message)
        {
            LogSys.LogInfo(message);
        }

        /// <summary>
        /// Resets the shared transfer state before reporting the failure, so a later download
        /// starts from zero.
        /// </summary>
        private void process_OnError(DorneRio.CFileTransferProcess process)
        {
            LogSys.LogError("There are some errors in the file transfer process.");
            if (utils != null)
            {
                utils.ZeroProcess();
            }
            DownloadFailed("");
        }
        /// <summary>
        /// Success is reported only when utils is present and the download was not force-stopped; a
        /// stopped download ends silently. Clearing utils afterwards means a second completion does
        /// nothing.
        /// </summary>
        private void process_OnComplete(DorneRio.CFileTransferProcess process)
        {
            LogSys.LogInfo(string.Format("[{0}] Process is finishing.", DateTime.Now.TimeOfDay));
            if (utils != null)
            {
                utils.ZeroProcess();
                
                if (!utils.Get_bForceStopDownload())
                {
                    DownloadedSuccessfully();
                }
            }
            utils = null;
        }
        /// <summary>
        /// For ZIP updates, unpacks the download and can extract a launcher before it reports the
        /// new path. Any other type passes the temp download path on unchanged.
        /// </summary>
        private void DownloadedSuccessfully()
        {
            LogSys.LogInfo("Download complete");
            string strDownloadResult = ""; 
                             
            if (utUpdateType == UpdateTypes.ZIP)
            {
                string strNewFilePath = "";
                // On success, strNewFilePath receives the unpacked location, which then replaces
                // the temp download path.
                if (!Utils.UnZipArchive(Utils.strTempPath_ForDownload, strNonUIProductName, ref strNewFilePath))
                {
                    strDownloadResult = "Archive is corrupted.";
                }
                else if (ubdDetails != null && !Utils.ExtractLauncher(ubdDetails.BaseDir, Utils.strTempPath_ForDownload))
                {
                    strDownloadResult = "Launcher is not extracted.";
                }
                else
                {
                    Utils.strTempPath_ForDownload = strNewFilePath;
                }
            }
            // An MSI, or any type other than ZIP, gets here with an empty result and is accepted
            // as downloaded. Only a ZIP step that failed falls through to DownloadFailed.
            if ((utUpdateType == UpdateTypes.MSI) || (strDownloadResult == ""))
            {
                SetDownloadedUpdatePath(Utils.strTempPath_ForDownload);
                bDownloadProcessed = false;
                return;
            }
            DownloadFailed(strDownloadResult);
        }

        /// <summary>
        /// Only logs the reason; no path is set, so LaunchCheckForUpdate returns whatever the form
        /// reported before.
        /// </summary>
        private void DownloadFailed(string strDownloadResult)
        {
            LogSys.LogInfo("Download failed");
            LogSys.LogInfo("strDownloadResult: " + strDownloadResult);
            bDownloadProcessed = false;
        }

        /// <summary>
        /// Same as the one-argument overload, except that it passes strQuality to the form instead
        /// of null.
        /// </summary>
        public string LaunchCheckForUpdate(string strProductName, string strQuality)
        {
            LogSys.LogInfo("LaunchCheckForUpdate start");

            strDownloadedUpdatePath = "";
            UpdateForm fUpdateForm = new UpdateForm(strProductName, strQuality, new TSetStringValue(SetDownloadedUpdatePath), new TSetRegistryValue(UpdateDownloadID), new TSetUpdateType(SetUpdateType));

            DialogResult drResult = fUpdateForm.ShowDialog();

            if (drResult != DialogResult.OK)
            {
                strDownloadedUpdatePath = "";
            }
            LogSys.LogInfo("LaunchCheckForUpdate end");
            return strDownloadedUpdatePath;
        }

        private void SetDownloadedUpdatePath(string strInputValue)
        {
            strDownloadedUpdatePath = strInputValue;
        }

        private void SetHostForUpdate(string updateUrl)
        {
            strURLForUpdate = updateUrl;
        }

        /// <summary>
        /// TestHost selects the test service; every other value selects the production service.
        /// </summary>
        public void SetHostForUpdate(UpdatesURL uuValue)
        {
            LogSys.LogInfo("SetURLForUpdate start");
            LogSys.LogInfo("uuValue: " + uuValue.ToString());
            if (uuValue == UpdatesURL.TestHost)
            {
                SetHostForUpdate("https://updates.test.vendor.example/Updates.asmx");
            }
            else
            {
                SetHostForUpdate("https://updates.vendor.example/Updates.asmx");
            }

            LogSys.LogInfo("SetURLForUpdate end");
        }

        public void SetUseIEProxy(bool bValue)
        {
            Utils.SetUseIEProxy(bValue);
        }

        /// <summary>
        /// Builds or updates the stored XML record with machine and product details and then writes
        /// it back. It must run before CheckForUpdateAvailable for the record to be sent, and
        /// before the dialog for download ids to be stored.
        /// </summary>
        public void SetProductInfo(ProductInfoStruct pisStruct)
        {
            LogSys.LogInfo("SetProductInfo start");
            // The stored text is encoded; Utils.DecodeXML turns it back into XML before it is
            // parsed.
            string strCookieValue = ReadCookie(strMainSite, "BBInfo");
            System.Xml.XmlDocument xmlDoc = null;
            System.Xml.XmlNode nodeApp = null;
            if (strCookieValue != "")
            {
                strCookieValue = Utils.DecodeXML(strCookieValue);
                LogSys.LogInfo("strCookieValue length: " + strCookieValue.Length);
                xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(strCookieValue);
                System.Xml.XmlNodeList xmlnodeAppColl = xmlDoc.GetElementsByTagName("App");
                foreach (System.Xml.XmlNode node in xmlnodeAppColl)
                {
                    // Names are compared case-insensitively, and the first match wins.
                    if (node.Attributes["name"].Value.ToLower() == pisStruct.strProductName.ToLower())
                    {
                        nodeApp = node;
                        // Only the matching App's attributes are cleared and rewritten below; its
                        // child nodes, such as tracking data added by SetStatsInfo, are kept.
                        nodeApp.Attributes.RemoveAll();
                        break;
                    }
                }

                System.Xml.XmlNodeList xmlnodePCInfoCol = xmlDoc.GetElementsByTagName("PCInfo");
                System.Xml.XmlNode nodePCInfo = null;
                if (xmlnodePCInfoCol.Count > 0)
                {
                    nodePCInfo = xmlnodePCInfoCol[0];
                    // An existing PCInfo keeps its position but loses its attributes; hid and uid
                    // are appended again below.
                    nodePCInfo.Attributes.RemoveAll();
                }
                else
                {
                    nodePCInfo = xmlDoc.DocumentElement.AppendChild(xmlDoc.CreateElement("PCInfo"));    
                }

                // Takes the drive letter from SystemRoot: "C:\Windows" has ":\" at index 1, so
                // Substring(0, 1) gives "C".
                string strSystemDrive = Environment.GetEnvironmentVariable("SystemRoot");
                strSystemDrive = strSystemDrive.Substring(0, strSystemDrive.IndexOf(@":\"));

                string strDeviceId = GetVolumeSerial(strSystemDrive);

                nodePCInfo.Attributes.Append(xmlDoc.CreateAttribute("hid"));
                nodePCInfo.Attributes.Append(xmlDoc.CreateAttribute("uid"));
                nodePCInfo.Attributes["hid"].Value = strDeviceId;
                // The uid comes from the "BBWeb_UID" cookie, which ReadCookie always looks up in
                // the WinINet cookies and not in the settings file.
                nodePCInfo.Attributes["uid"].Value = ReadCookie(strMainSite, "BBWeb_UID");

            }
            else
            {
                LogSys.LogInfo("strCookieValue is \"\" ");
                xmlDoc = new System.Xml.XmlDocument();
                System.Xml.XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

                // The new document has no root yet, so root is null and the declaration becomes
                // its first node.
                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                xmlDoc.InsertBefore(xmldecl, root);

                System.Xml.XmlNode nodeRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("BBInfo"));
                nodeRoot.Attributes.Append(xmlDoc.CreateAttribute("ver"));
                nodeRoot.Attributes["ver"].Value = "1";

                System.Xml.XmlElement elmBBInfo = xmlDoc.DocumentElement;
                System.Xml.XmlNode nodePCInfo = elmBBInfo.AppendChild(xmlDoc.CreateElement("PCInfo"));

                string strSystemDrive = Environment.GetEnvironmentVariable("SystemRoot");
                strSystemDrive = strSystemDrive.Substring(0, strSystemDrive.IndexOf(@":\"));

                string strDeviceId = GetVolumeSerial(strSystemDrive);

                nodePCInfo.Attributes.Append(xmlDoc.CreateAttribute("hid"));
                nodePCInfo.Attributes.Append(xmlDoc.CreateAttribute("uid"));
                nodePCInfo.Attributes["hid"].Value = strDeviceId;
                nodePCInfo.Attributes["uid"].Value = ReadCookie(strMainSite, "BBWeb_UID");

            }

            {
                // Reached on both paths; with a fresh record, or with no App matching the product,
                // a new App element is added under the root.
                if (nodeApp == null)
                {
                    System.Xml.XmlElement elmDocumentElement = xmlDoc.DocumentElement;
                    if (elmDocumentElement != null)
                    {
                        nodeApp = elmDocumentElement.AppendChild(xmlDoc.CreateElement("App"));
                    }
                    else
                    {
                        nodeApp = xmlDoc.AppendChild(xmlDoc.CreateElement("App"));
                    }
                }
                // The attributes are appended in a fixed order. The did and rid values come from
                // the product's registry key and are "" when that key or value is missing.
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("name"));
                nodeApp.Attributes["name"].Value = pisStruct.strProductName;
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("ver"));
                nodeApp.Attributes["ver"].Value = pisStruct.strCurrentVersion;
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("did"));
                nodeApp.Attributes["did"].Value = GetDownloadID(pisStruct.strPathToRegistry);
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("rid"));
                nodeApp.Attributes["rid"].Value = GetResellerID(pisStruct.strPathToRegistry);
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("mode"));
                nodeApp.Attributes["mode"].Value = pisStruct.strLicenceMode;
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("owner"));
                nodeApp.Attributes["owner"].Value = pisStruct.strOwnerName;
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("key"));
                nodeApp.Attributes["key"].Value = pisStruct.strLicenceKey;
                nodeApp.Attributes.Append(xmlDoc.CreateAttribute("mail"));
                nodeApp.Attributes["mail"].Value = pisStruct.strUserEmail;

                // Remembered so that download ids reported later by the form are written under
                // this product's key.
                strRegistryPath = pisStruct.strPathToRegistry;

                WriteCookie("BBInfo", Utils.EncodeXML(xmlDoc.OuterXml));

                // Static on UpdateForm, so the last product given here sets the version that every
                // form sees.
                UpdateForm.strCurrentProductVersion = pisStruct.strCurrentVersion;

                LogSys.LogInfo("SetProductInfo end");
            }
        }

        /// <summary>
        /// Saves the value to the settings file and as a persistent WinINet cookie. strName is used
        /// only for the cookie, so the file holds a single value that ReadCookie returns for every
        /// name other than "BBWeb_UID".
        /// </summary>
        private void WriteCookie(string strName, string strValue)
        {
            try
            {
                if (!Directory.Exists(strSettingsPath))
                {
                    Directory.CreateDirectory(strSettingsPath);
                }
                // FileMode.Create replaces any earlier file.
                FileStream fs = new FileStream(strSettingsPath + strSettingsName, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                // A trailing "\0" is added and counted: "abc" is written as the int 4 and then the
                // four characters "abc\0", which ReadCookie later trims.
                string strValueForWrite = strValue + "\0";
                bw.Write(strValueForWrite.Length);
                char[] chBuff = strValueForWrite.ToCharArray();

                bw.Write(chBuff);

                bw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                LogSys.LogError("WriteCookie Exception: " + ex.Message);
            }


            // The cookie is set even when the file write failed, so ReadCookie can still fall back
            // to it.
            strValue += ";expires=Mon, 01-Jan-2100 00:00:00 GMT";
            InternetSetCookie(strMainSite, null, strName + "=" + strValue);
        }

        /// <summary>
        /// Stores a new download id in the registry and, if a stored record exists, updates the did
        /// attribute of the matching App.
        /// </summary>
        private void SetDownloadID(string strProductName, string strPathToRegistry, string strValue)
        {
            LogSys.LogInfo("SetDownLoadID");
            // The registry write comes first and happens even when no stored record exists.
            SetRegistryValue(strPathToRegistry, "DownloadId", strValue);
            string strCookieValue = ReadCookie(strMainSite, "BBInfo");
            System.Xml.XmlDocument xmlDoc = null;
            System.Xml.XmlNode nodeApp = null;
            if (strCookieValue != "")
            {
                strCookieValue = Utils.DecodeXML(strCookieValue);
                LogSys.LogInfo("strCookieValue length: " + strCookieValue.Length);
                xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.XmlResolver = null;

                xmlDoc.LoadXml(strCookieValue);
                System.Xml.XmlNodeList xmlnodeAppColl = xmlDoc.GetElementsByTagName("App");
                foreach (System.Xml.XmlNode node in xmlnodeAppColl)
                {
                    if (node.Attributes["name"].Value.ToLower() == strProductName.ToLower())
                    {
                        nodeApp = node;
                        break;
                    }
                }

                if (nodeApp != null)
                {
                    try
                    {
                        LogSys.LogInfo("trying to change did attribute with value: " + strValue);
                        // An App without a did attribute throws here; the exception is logged, and
                        // the record is still written back unchanged.
                        nodeApp.Attributes["did"].Value = strValue;
                    }
                    catch (Exception ex)
                    {
                        LogSys.LogError(ex.Message + " " + ex.StackTrace);
                    }
                }
                
                // The record is written back even when no App matched, so its stored form is
                // refreshed either way.
                WriteCookie("BBInfo", Utils.EncodeXML(xmlDoc.OuterXml));
            }
        }

        private string GetDownloadID(string strPathToRegistry)
        {
            LogSys.LogInfo("GetDownloadID");

            return GetRegistryValue(strPathToRegistry, "DownloadId");
        }

        private string GetResellerID(string strPathToRegistry)
        {
            return GetRegistryValue(strPathToRegistry, "ResellerId");
        }

        /// <summary>
        /// Attaches a tracking XML fragment to every App element with the given name, replacing
        /// that App's first child.
        /// </summary>
        public void SetStatsInfo(string strProductName, string strXmlTracking)
        {
            LogSys.LogInfo("SetStatsInfo start");
            LogSys.LogInfo("strProductName: " + strProductName);
            LogSys.LogInfo("strXmlTracking: " + strXmlTracking);
            string strCookieValue = ReadCookie(strMainSite, "BBInfo");
            // Without stored product info there is no product to put the tracking under.
            if (strCookieValue == "")
            {
                LogSys.LogInfo("SetStatsInfo end - no product info");
                return;
            }

            strCookieValue = Utils.DecodeXML(strCookieValue);

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(strCookieValue);


            System.Xml.XmlNodeList xmlnodeAppColl = xmlDoc.GetElementsByTagName("App");
            // There is no break, so every App with a matching name gets its own copy of the
            // tracking element.
            foreach (System.Xml.XmlNode node in xmlnodeAppColl)
            {
                if (node.Attributes["name"].Value.ToLower() == strProductName.ToLower())
                {
                    System.Xml.XmlDocument xmlDocTracking = new System.Xml.XmlDocument();
                    xmlDocTracking.XmlResolver = null;
                    xmlDocTracking.LoadXml(strXmlTracking);

                    // Only the first child is removed. An App with one earlier tracking element
                    // ends up with just the new one; one with more children keeps the rest.
                    if (node.HasChildNodes)
                    {
                        node.RemoveChild(node.FirstChild);                        
                    }
                    // The tracking root has to be imported into xmlDoc before it can be appended
                    // there, because it belongs to another document.
                    System.Xml.XmlNode nodeImported = xmlDoc.ImportNode(xmlDocTracking.DocumentElement, true);
                    node.AppendChild(nodeImported);


                }
            }
            WriteCookie("BBInfo", Utils.EncodeXML(xmlDoc.OuterXml));
            LogSys.LogInfo("SetStatsInfo end");
        }

        /// <summary>
        /// Reads a value under HKEY_CURRENT_USER as text. A missing key or a missing value both
        /// give "".
        /// </summary>
        private string GetRegistryValue(string strRegistryPath, string strParamName)
        {
            LogSys.LogInfo("GetRegistryValue start");
            LogSys.LogInfo("strRegistryPath: " + strRegistryPath);
            LogSys.LogInfo("strParamName: " + strParamName);
            RegistryKey rkSubkey = Registry.CurrentUser.OpenSubKey(strRegistryPath);
            if (rkSubkey == null)
            {
                LogSys.LogInfo("GetRegistryValue end");
                return "";
            }

            object objValue = rkSubkey.GetValue(strParamName);
            string strValue = "";
            if (objValue != null)
            {
                strValue = objValue.ToString();
            }
            rkSubkey.Close();
            LogSys.LogInfo("GetRegistryValue end");
            return strValue;
        }

        private void SetRegistryValue(string strRegistryPath, string strParamName, string strSetValue)
        {
            LogSys.LogInfo("SetRegistryValue start");
            LogSys.LogInfo("strRegistryPath: " + strRegistryPath);
            LogSys.LogInfo("strParamName: " + strParamName);
            LogSys.LogInfo("strSetValue: " + strSetValue);
            // CreateSubKey opens the key, or creates it and any missing parent keys, so the write
            // does not depend on the key already existing.
            RegistryKey rkSubkey = Registry.CurrentUser.CreateSubKey(strRegistryPath);
            // The value is always stored as a string.
            rkSubkey.SetValue(strParamName, strSetValue);

            rkSubkey.Close();
            LogSys.LogInfo("SetRegistryValue end");
        }

        /// <summary>
        /// Returns a stored value: the settings file is tried first, and the WinINet cookies for
        /// strDomain are tried when the file gives "". "BBWeb_UID" skips the file and is always
        /// read from the cookies.
        /// </summary>
        public static string ReadCookie(string strDomain, string strName)
        {
            LogSys.LogInfo("ReadCookie start");
            LogSys.LogInfo("strDomain:" + strDomain);
            LogSys.LogInfo("strName:" + strName);
            string strReturnValue = "";
            if (strName != "BBWeb_UID")
            {
                try
                {
                    if (File.Exists(strSettingsPath + strSettingsName))
                    {
                        // A truncated or corrupt file throws while it is read; it is closed then too.
                        using (FileStream fs = new FileStream(strSettingsPath + strSettingsName, FileMode.Open, FileAccess.Read))
                        {
                            BinaryReader br = new BinaryReader(fs);

                            // The length prefix counts the trailing "\0" that WriteCookie appends.
                            int nLength = br.ReadInt32();
                            char[] chBuff = br.ReadChars(nLength);

                            br.Close();
                            fs.Close();

                            strReturnValue = new string(chBuff);

                            // Drops that trailing "\0". A zero length makes Substring throw; the
                            // exception is caught and the cookie fallback runs.
                            strReturnValue = strReturnValue.Substring(0, strReturnValue.Length - 1);
                        }
                    }
                    else
                    {
                        LogSys.LogInfo(string.Format("File {0} doesn't exist.",strSettingsPath + strSettingsName));
                    }
                }
                catch (Exception ex)
                {
                    LogSys.LogError("ReadCookie Exception: " + ex.Message);
                }
                    
                
            }
            if (strReturnValue == "" || strName == "BBWeb_UID")
            {



                string str = RetrieveIECookiesForUrl(strDomain);

                if ((null != str) && (0 < str.Length))
                {
                    // Parses the cookie string by hand: in "a=1; BBInfo=xyz; c=2", "BBInfo=" is at
                    // 5, the value starts at 12, the next ";" is at 15, giving "xyz". With no ";"
                    // after it, the value runs to the end.
                    int nIndex = str.IndexOf(strName + "=");
                    if (-1 < nIndex)
                    {
                        nIndex += strName.Length + 1;
                        int nEnd = str.IndexOf(";", nIndex);
                        strReturnValue = str.Substring(nIndex, (-1 == nEnd ? str.Length : nEnd) - nIndex);

                    }

                }
            }
            LogSys.LogInfo("ReadCookie end");
            return strReturnValue;
        }


        /// <summary>
        /// Asks the service whether a newer build exists for the product, and records the update
        /// type for the download handler. It returns true only when the service reports something
        /// new; strNewVersion is written only in that case.
        /// </summary>
        public bool CheckForUpdateAvailable(ref string strNewVersion, string strCurrentVersion, string strInputProdName,
            string strQuality)
        {
            LogSys.LogInfo("CheckForUpdateAvailable start");
            bool bReturnValue = false;
            try
            {
                Taltebex.CheckForUpdate.BBUpdates.Updates uService = new Taltebex.CheckForUpdate.BBUpdates.Updates();

                // The stored record is sent to the service in its encoded form, as read.
                string strCookieValue = ReadCookie(strMainSite, "BBInfo");
                uService.Url = strURLForUpdate;
                uService.Credentials = System.Net.CredentialCache.DefaultCredentials;
                Taltebex.CheckForUpdate.BBUpdates.UpdateCheckDetails updDetails = null;

                // The type is stored before the check, so DownloadedSuccessfully later knows
                // whether to unpack a ZIP.
                string strType = uService.GetProductUpdateType(strInputProdName);
                UpdateTypes currentUpdateType = Utils.GetUpdateType(strType);
                SetUpdateType(currentUpdateType);
                // ZIP checks send a list of local file details so the service can compare them;
                // any other type uses the MSI check.
                if (currentUpdateType == UpdateTypes.ZIP)
                {

                    Taltebex.CheckForUpdate.BBUpdates.FileDetails[] fdDetails =
                    Utils.CollectClientFilesInfo();

                    updDetails = uService.CheckForUpdate_FilesList(strCookieValue, strInputProdName, strQuality, fdDetails);
                }
                else
                {
                    updDetails = uService.CheckForUpdateMsi(strCookieValue, strInputProdName, strQuality);
                }

                if (updDetails != null && updDetails.HasNew)
                {
                    LogSys.LogInfo("updDetails.HasNew is true");
                    bReturnValue = true;
                    string strVersion = strCurrentVersion;
                    // Starts from the current version and replaces the candidate with each build
                    // that Utils.IsNewVersionBigger reports as bigger than it, so the builds can
                    // arrive in any order.
                    for (int i = 0; i < updDetails.Builds.Length; i++)
                    {
                        Taltebex.CheckForUpdate.BBUpdates.UpdateBuildDetails ubuild =
                            updDetails.Builds[i];
                        string strBuildVersion = ubuild.Version;
                        if (Utils.IsNewVersionBigger(strVersion, strBuildVersion))
                        {
                            strVersion = strBuildVersion;
                        }
                    }
                    // If no build beats the current version, the caller gets the current version
                    // back even though true is returned.
                    strNewVersion = strVersion;

                }
            }
            catch (Exception ex)
            {
                LogSys.LogError(ex.Message + "  " + ex.StackTrace);

                // A check that could not be made is not an answer: the caller gets the failure.
                throw;
            }
            LogSys.LogInfo("CheckForUpdateAvailable end");
            return bReturnValue;
        }
    }
}
