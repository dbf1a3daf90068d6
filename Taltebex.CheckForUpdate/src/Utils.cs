/*
 * Checks for and downloads product updates through the BBUpdates web service and a DorneRio
 * file-transfer engine, with path, version and encoding helpers that feed them. CheckForUpdate
 * reads the BBInfo cookie and asks the service which update type the product uses. It keeps that
 * type in the static utCurValue, then sends either file details built from fileslist.txt or an MSI
 * query. DownloadUpdate names its temp target from utCurValue, so it depends on an earlier check
 * in the same process. It then starts a transfer whose progress reaches the caller through the
 * handlers held in FileTransferProcessEvents. The pause, resume and stop methods act on the single
 * _process field while it is set, and ExtractLauncher and UnZipArchive unpack a zip archive given
 * by path.
 */
namespace Taltebex.CheckForUpdate
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
	using System.Web.Services;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using System.Xml;

	internal class FileTransferProcessEvents
	{
		/// <summary>
		/// Each of the four delegates is wrapped and attached to the transfer process in
		/// DownloadUpdate, so the caller fills them before that call.
		/// </summary>
		public DorneRio._IFileTransferProcessEvents_OnProgressEventHandler OnProgressEvent; 
		public DorneRio._IFileTransferProcessEvents_OnCompleteEventHandler OnCompleteEvent; 
		public DorneRio._IFileTransferProcessEvents_OnErrorEventHandler OnErrorEvent; 
		public DorneRio._IFileTransferProcessEvents_OnMessageEventHandler OnMessageEvent; 
	}

	internal class Utils
	{
		public Utils() {}
		/// <summary>
		/// The callback given here receives the update type found by CheckForUpdate before any
		/// update query is sent.
		/// </summary>
		public Utils(TSetUpdateType sutSetUpdateType)
		{
			sutMethod = sutSetUpdateType;
		}
		
		public static string strCookieHost = "http://www.vendor-updates.example";
		
		public static int STATUS_UNKNOWN = -1;
		public static int STATUS_OK = 0;
		public static int STATUS_INVALID_LICENSE = 1;
		public static int STATUS_INVALID_SHAREWARE = 2;
		public static int STATUS_INFO = 3;
		/// <summary>
		/// Only ever set to true in this class, by the catch in CheckForUpdate; nothing here resets
		/// it.
		/// </summary>
		public static bool fIsErrorDuringCheck = false;

		/// <summary>
		/// True only after StopDownload has stopped a live process; DownloadUpdate resets it before
		/// each start.
		/// </summary>
		private bool bForceStopDownload;

		/// <summary>
		/// The running transfer; it is null before a download, after StopDownload or ZeroProcess,
		/// and after a failed start, and then PauseProcess, ResumeProcess and StopDownload do
		/// nothing.
		/// </summary>
		private	DorneRio.CFileTransferProcess _process = null;
		public static System.TimeSpan _startedTime;
		public static System.TimeSpan _tempTime;

		private	DorneRio.CFileTransferEngineClass engine = new DorneRio.CFileTransferEngineClass();

		public  static bool bUseIEProxy = false;
		/// <summary>
		/// After DownloadUpdate this holds the full path of the target file, not just the temp
		/// folder.
		/// </summary>
		public  static string strTempPath_ForDownload = "";

		private TSetUpdateType sutMethod = null;	

		/// <summary>
		/// Static, so the type found by any instance's CheckForUpdate decides the file name in a
		/// later DownloadUpdate; it stays FileList until a check runs.
		/// </summary>
		private static UpdateTypes utCurValue = UpdateTypes.FileList;
		public static void SetUseIEProxy(bool bValue)
		{
			bUseIEProxy = bValue;
		}

		public static bool IsEmailValid(string email) 
		{ 
			Regex re = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
			Match m = re.Match(email);
			return m.Success;
		}

		public static string EncodeXML(string xml)
		{
			string result = "";
			if(xml!= null)
			{
				// Each character becomes two lowercase hex digits of its low byte XORed with 0xAA,
				// so the output is twice as long; for example 'A' (0x41) gives 0xEB, written "eb".
				for(int i=0;i!=xml.Length;++i)
					result += ((byte)xml[i] ^ 0xAA).ToString("x2");
			}
			return result;
		}
		
		public static string DecodeXML(string encodedXML)
		{
			string result = "";
			if(encodedXML != null)
			{
				// Takes two hex digits per step and XORs them with 0xAA again, which undoes
				// EncodeXML: "eb" gives 0xEB ^ 0xAA = 0x41, 'A'. Null input returns an empty
				// string.
				while(encodedXML.Length > 0)
				{
					string tempXML = encodedXML.Substring(0,2);
					result += (char)((Byte.Parse(tempXML, NumberStyles.HexNumber)) ^ 0xAA);
					encodedXML = encodedXML.Substring(tempXML.Length);
				}
			}
			return result;
		}
		// *****************************************************************************
		//	CollectClientFilesInfo	
		// *****************************************************************************
		public static Taltebex.CheckForUpdate.BBUpdates.FileDetails[] CollectClientFilesInfo()
		{
			ArrayList listFilesDetails = new ArrayList();
			// Each non-empty line of fileslist.txt, in the executable's folder, names one file,
			// possibly with a %folder% prefix that DecodeSysFileName resolves.
			string strFilePathClientFileList = Path.GetDirectoryName(Application.ExecutablePath) + "\\fileslist.txt";
			if (File.Exists(strFilePathClientFileList))
			{
				try
				{
					FileStream stream = new FileStream(strFilePathClientFileList, FileMode.Open, FileAccess.Read);
					StreamReader reader = new StreamReader(stream);
					try
					{
						string szFileName = reader.ReadLine();
						while(szFileName != null)
						{
							if (szFileName.Length > 0)
							{
								string result = DecodeSysFileName(szFileName);
								if (result.Length > 0)
								{
									Taltebex.CheckForUpdate.BBUpdates.FileDetails tmpFileDetails = new Taltebex.CheckForUpdate.BBUpdates.FileDetails();
									// The raw line, prefix included, is what gets sent, not the
									// resolved local path.
									tmpFileDetails.FileName = szFileName;
									tmpFileDetails.FileDetailsVer = 1;
									if (File.Exists(result))
									{
										tmpFileDetails.Exists = true;
										// Both timestamps are converted to UTC before they are
										// sent.
										tmpFileDetails.Created = File.GetCreationTime(result).ToUniversalTime();
										tmpFileDetails.Modified = File.GetLastWriteTime(result).ToUniversalTime();
										// Stays 0 if the file cannot be opened or read, since the
										// catch below swallows the error.
										tmpFileDetails.CRC = 0;
										try
										{
											ulong crc = 0;
											FileStream stream1 = new FileStream(result, FileMode.Open, FileAccess.Read);
											try
											{
												byte[] buf = new byte[1048576];
												int nBytes = stream1.Read(buf, 0, 1024);
												while (nBytes > 0)
												{
													for (int i = 0; i < nBytes; i++)
														crc = ((crc << 8) | (crc >> 56)) ^ buf[i];
													nBytes = stream1.Read(buf, 0, 1024);
												}
											}
											finally
											{
												stream1.Close();
											}
											tmpFileDetails.CRC = crc;
										}
										catch {}
									}
									else
									{
										tmpFileDetails.Exists = false;
									}
									// Missing files are still listed with Exists false, so every
									// line that resolves to a path yields one entry.
									listFilesDetails.Add(tmpFileDetails);
								}
							}
							szFileName = reader.ReadLine();
						}
					}
					finally
					{
						reader.Close();
						stream.Close();
					}
				}
				catch(System.Exception e)
				{
					System.LogSys.LogInfo("UpdateModule: couldn't open 'fileslist.txt' file. Exception: " + e.Message + " - " + e.StackTrace);
				}
			}
			else
			{
				System.LogSys.LogInfo("UpdateModule: file 'fileslist.xml' doesn't exist.");
			}

			// On a missing or unreadable list this is an empty array rather than null.
			Taltebex.CheckForUpdate.BBUpdates.FileDetails[] retFilesDetails = new Taltebex.CheckForUpdate.BBUpdates.FileDetails[listFilesDetails.Count];
			for (int i = 0; i < listFilesDetails.Count; i++)
				retFilesDetails[i] = (Taltebex.CheckForUpdate.BBUpdates.FileDetails) listFilesDetails[i];
			return retFilesDetails;
		}
		// *****************************************************************************
		//	DecodeSysFileName	
		// *****************************************************************************
		public static string DecodeSysFileName(string name)
		{
			string retStr = "";
			// A name without a leading %folder% marker is a plain path and is taken as it is.
			if (name.Length > 0)
			{
				int i = 1;
				string sysName = "";
				// Collects the text between the leading % and the next %, leaving i on the closing
				// %; the loop never runs when the name does not start with %.
				while ((name[0] == '%') && (i < name.Length) && (name[i] != '%'))
				{
					sysName += name[i];
					i++;
				}
				if (sysName.Length > 0)
				{
					// Markers are matched ignoring case; for example %AppPath%\x.dll gives the
					// executable's folder followed by \x.dll.
					if (0 == string.Compare(sysName, "apppath", true))
						sysName = Path.GetDirectoryName(Application.ExecutablePath);
					else if (0 == string.Compare(sysName, "commonfiles", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
					else if (0 == string.Compare(sysName, "appdata", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					else if (0 == string.Compare(sysName, "commappdata", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					else if (0 == string.Compare(sysName, "desktop", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
					else if (0 == string.Compare(sysName, "localappdata", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					else if (0 == string.Compare(sysName, "startup", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
					else if (0 == string.Compare(sysName, "personal", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					else if (0 == string.Compare(sysName, "system", true))
						sysName = Environment.GetFolderPath(Environment.SpecialFolder.System);
					else
						sysName = "";
					// Skips the closing % so that only the rest of the name, usually starting with
					// a backslash, is appended.
					i++;
					while (i < name.Length)
					{
						sysName += name[i];
						i++;
					}
					retStr = sysName;
				}
				else if (name.Length > 0)
					retStr = name;
			}
			return retStr;
		}

		public static bool IsNewVersionBigger(string strOldVersion, string strNewVersion)
		{
			bool ret = false;
			try
			{
				int major=0;
				int minor=0;
				int revision = 0;
				int build=0;

				// Missing parts stay 0 and parts past the fourth are ignored, so "1.2" compares as
				// 1.2.0.0.
				string[] verOld = strOldVersion.Split(new char[]{'.'});
				
				for(int i=0; i<verOld.Length; ++i)
				{
					if(i==0) major = int.Parse(verOld[i]);
					if(i==1)minor = int.Parse(verOld[i]);
					if(i==2)revision = int.Parse(verOld[i]);
					if(i==3)build = int.Parse(verOld[i]);
				}

				int mj = 0;
				int mn = 0;
				int rcn = 0;
				int bld = 0;
			
				string[] verNew = strNewVersion.Split(new char[]{'.'});
				
				for(int i=0; i<verNew.Length; ++i)
				{
					if(i==0) mj = int.Parse(verNew[i]);
					if(i==1)mn = int.Parse(verNew[i]);
					if(i==2)rcn = int.Parse(verNew[i]);
					if(i==3)bld = int.Parse(verNew[i]);
				}
				
				if((mj >major || (mj == major && mn > minor)
					|| (mj == major && mn == minor && rcn > revision)
					|| (mj == major && mn == minor && rcn == revision && bld > build)))
				{
					ret = true;
				}
			}
			catch (System.Exception ex)
			{
				System.LogSys.LogError("Utils.IsNewVersionBigger Exception: "+ex.Message+" "+ex.StackTrace);			
				// A non-numeric part makes int.Parse throw, so the result is false, meaning not
				// newer.
				ret = false;
			}
			return ret;
		}

		public static UpdateTypes GetUpdateType(string strValue)
		{
			// Matched after lowercasing; any other value falls back to FileList.
			switch (strValue.ToLower())
			{
				case "0b99b8b2-a7b6-4fed-aac1-bc9026707236":
					return UpdateTypes.FileList;
				case "1fcb9f11-df27-412c-b342-a9114072cf26":
					return UpdateTypes.MSI;
			}
			return UpdateTypes.FileList;
		}

		public static string PrepareXML(string strInputProductName)
		{
			System.LogSys.LogInfo("PrepareXML start");
			// The cookie holds the hex form that EncodeXML makes, hence the DecodeXML call below.
			string bbInfo = Updater.ReadCookie(strCookieHost, "BBInfo");
					
			XmlDocument xmlBBInfo = null;
			
			if(bbInfo != "")
			{
				bbInfo = DecodeXML(bbInfo);
				xmlBBInfo = new XmlDocument();
				xmlBBInfo.LoadXml(bbInfo);

				XmlNodeList products = xmlBBInfo.GetElementsByTagName("App");
				XmlNode xmlBBInfoEl = xmlBBInfo.DocumentElement;
				ArrayList productsToRemove = new ArrayList();
				// Nodes are gathered first and removed afterwards, because the list from
				// GetElementsByTagName is live and would change under the loop.
				foreach (XmlNode product in products) 
				{
					// Keeps only App elements whose name attribute equals the product name
					// ignoring case; RemoveChild on the root expects each App to be a direct child
					// of it.
					if(product.Attributes["name"].Value.ToLower()!= strInputProductName.ToLower())
						productsToRemove.Add(product);
				}
			
				foreach(object node in productsToRemove)
				{
					xmlBBInfoEl.RemoveChild(node as XmlNode);
				}
			}

			System.LogSys.LogInfo("xmlBBInfo.OuterXml: " + (xmlBBInfo==null ? "xmlBBInfo is null" : xmlBBInfo.OuterXml) );

			System.LogSys.LogInfo("PrepareXML end");
			// Empty string when there is no cookie, otherwise the XML trimmed to this product.
			return (xmlBBInfo==null ? "" : xmlBBInfo.OuterXml);
		}
		// *****************************************************************************
		//	GetSysZipPath	
		// *****************************************************************************
		public static string GetSysZipPath(string basedir, string name)
		{
			string retStr = "";
			if (name.Length > 0)
			{
				// Adds a trailing backslash so names join cleanly, while an empty basedir stays
				// empty. Plain names are simply appended, so launcherfiles.txt becomes
				// basedir\launcherfiles.txt.
				if ((basedir.Length > 0) && (basedir[basedir.Length - 1] != '\\'))
					basedir = basedir + '\\';
				string sysName = "";
				int i = 1;
				if (name[0] == '%')
				{
					while ((i < name.Length) && (name[i] != '%'))
					{
						sysName += name[i];
						i++;
					}
				}
				if (sysName.Length > 0)
				{
					if (0 == string.Compare(sysName, "apppath", true))
						sysName = basedir + "AppPath";
					else if (0 == string.Compare(sysName, "commonfiles", true))
						sysName = basedir + "Common Files";
					else if (0 == string.Compare(sysName, "appdata", true))
						sysName = basedir + "Application Data";
					else if (0 == string.Compare(sysName, "commappdata", true))
						sysName = basedir + "Common Application Data";
					else if (0 == string.Compare(sysName, "desktop", true))
						sysName = basedir + "Desktop";
					else if (0 == string.Compare(sysName, "localappdata", true))
						sysName = basedir + "Local Application Data";
					else if (0 == string.Compare(sysName, "startup", true))
						sysName = basedir + "Startup";
					else if (0 == string.Compare(sysName, "personal", true))
						sysName = basedir + "Personal";
					else if (0 == string.Compare(sysName, "system", true))
						sysName = basedir + "System";
					else
						sysName = "";
					i++;
					while (i < name.Length)
					{
						sysName += name[i];
						i++;
					}
					retStr = sysName;
				}
				else if (name.Length > 0)
					retStr = basedir + name;
			}
			return retStr;
		}

		public static bool ExtractLauncher(string strbasedir, string strZipFileName)
		{
			bool retResult = false;
			if (File.Exists(strZipFileName))
			{
				try
				{
					CDUnZipNET unzipper = new CDUnZipNET();
					unzipper.ZIPFile = strZipFileName;
					unzipper.AllQuiet = true;
					unzipper.DecryptFlag = false;
					unzipper.BackgroundProcessFlag = false;
					unzipper.RecurseFlag = true;
					unzipper.NoDirectoryItemsFlag = true;
					unzipper.NoDirectoryNamesFlag = true;
					unzipper.QuietFlag = true;
					// Each step assigns ActionDZ and then reads ErrorCode and ReturnCount, so the
					// code treats that assignment as running the action; quoting the filespec
					// keeps a path with spaces as one pattern.
					unzipper.Filespec = "\"" + Utils.GetSysZipPath(strbasedir , "launcherfiles.txt") + "\"";
					unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_FIND;
					// Exactly one match is required, and no match is taken to mean the launcher
					// needs no update, so the else branch below returns true.
					if ((unzipper.ErrorCode == CDUnZipNET.UNZIPRESPONSE.UNZR_OK) && (unzipper.ReturnCount==1))
					{
						unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_GETNAMEDINFO;
						if (unzipper.ErrorCode == CDUnZipNET.UNZIPRESPONSE.UNZR_OK)
						{
							// Reads the whole entry into UnZIPString instead of to disk, using the
							// size that GETNAMEDINFO reported.
							unzipper.UnZIPStringSize = unzipper.zi_oSize;
							unzipper.UnZIPStringOffset = 0;
							unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_UNZIPSTRING;
							unzipper.OverwriteFlag = true;
							if (unzipper.ErrorCode == CDUnZipNET.UNZIPRESPONSE.UNZR_OK)
							{
								System.LogSys.LogInfo("UpdateModule.ExtractLauncher (extract) - launcherfiles.txt has been extracted");
								string validFiles = unzipper.UnZIPString;
								// An empty list leaves the result false.
								if (validFiles.Length > 0)
								{
									StringReader reader = new StringReader(validFiles);
									string fName = reader.ReadLine();
									bool retRes = true;
									while (fName != null)
									{
										if (fName.Length > 0)
										{
											// Each line is resolved against the same basedir, and
											// lines with no matching entry are skipped without
											// error.
											string filename = Utils.GetSysZipPath(strbasedir, fName);
											unzipper.Filespec = "\"" + filename + "\"";
											unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_FIND;
											if ((unzipper.ErrorCode == CDUnZipNET.UNZIPRESPONSE.UNZR_OK) && (unzipper.ReturnCount==1))
											{
												System.LogSys.LogInfo("UpdateModule.ExtractLauncher (extract) - try to extract launcher file: '" + fName + "'");
												// The directory-name flags set above drop folders,
												// so each launcher file lands flat in the
												// executable's folder.
												unzipper.Destination = Path.GetDirectoryName(Application.ExecutablePath) + @"\";
												unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_UNZIP;
												if (unzipper.ErrorCode!= CDUnZipNET.UNZIPRESPONSE.UNZR_OK)
												{
													// The first failed extraction ends the loop and
													// makes the whole call return false.
													retRes = false;
													break;
												}
											}
										}
										fName = reader.ReadLine();
									}
									if(!retRes)
										System.LogSys.LogInfo("UpdateModule.ExtractLauncher (extract) - launcher files couldn't be extracted");
									else
										retResult=true;
								}
							}
							else
								System.LogSys.LogInfo("UpdateModule.ExtractLauncher (extract) - launcherfiles.txt doesn't exist in the zip or zip error (" + unzipper.ErrorCode.ToString() + "), so launcher is up to date");
						}
						else
							System.LogSys.LogInfo("UpdateModule.ExtractLauncher (info) - launcherfiles.txt doesn't exist in the zip or zip error (" + unzipper.ErrorCode.ToString() + "), so launcher is up to date");
					}
					else
					{
						System.LogSys.LogInfo("UpdateModule.ExtractLauncher (count) - launcherfiles.txt doesn't exist in the zip or zip error (" + unzipper.ErrorCode.ToString() + "), so launcher is up to date");							
						retResult = true;
					}
				
				}
				catch (System.Exception ex)
				{
					System.LogSys.LogInfo("UpdateModule.ExtractLauncher exception: " + ex.Message + " - " + ex.StackTrace);							
				}
			}
			return retResult;
		}

		public static bool UnZipArchive(string strZipFileName, string strProductName, ref string strReturnedValue)
		{
			bool retResult = false;
			// Extraction goes to a per-product folder starting with ~ under the temp path, and an
			// existing one is deleted and recreated so old files are not mixed in.
			string szTemp = Path.GetTempPath() + "~" + strProductName + "\\";
			if (Directory.Exists(szTemp))
			{
				Directory.Delete(szTemp,true);
				Directory.CreateDirectory(szTemp);
			}
			try
			{
				CDUnZipNET unzipper = new CDUnZipNET();
				unzipper.ZIPFile = strZipFileName;
				unzipper.AllQuiet = true;
				unzipper.DecryptFlag = false;
				unzipper.BackgroundProcessFlag = false;
				unzipper.RecurseFlag = true;
				unzipper.NoDirectoryItemsFlag = false;
				unzipper.NoDirectoryNamesFlag = false;
				unzipper.QuietFlag = true;
				// Unlike ExtractLauncher, directory names are kept here, so the archive's folder
				// tree is rebuilt under szTemp.
				unzipper.Filespec = "*.*";
				unzipper.Destination = szTemp;
				unzipper.ActionDZ = CDUnZipNET.DUZACTION.ACTION_UNZIP;
				if (unzipper.ErrorCode == CDUnZipNET.UNZIPRESPONSE.UNZR_OK)
				{
					// The ref value is written only on success; an exception is swallowed and
					// yields false.
					strReturnedValue = szTemp;
					retResult = true;
				}
			}
			catch(System.Exception)
			{
			}
			return retResult;
		}

		public BBUpdates.UpdateCheckDetails CheckForUpdate(string strProductName, string strQuality, bool bIsSilent)
		{
			System.LogSys.LogInfo("CheckForUpdate start");
			BBUpdates.UpdateCheckDetails retDetails = null;
			try
			{
				BBUpdates.Updates bbUpdater = new BBUpdates.Updates();

				// Passed on as read, still hex-encoded.
				string bbInfo = Updater.ReadCookie(strCookieHost, "BBInfo");

				bbUpdater.Url = Updater.strURLForUpdate;
				bbUpdater.Credentials = System.Net.CredentialCache.DefaultCredentials;
			
				BBUpdates.UpdateCheckDetails updDetails = null;

				string strTypeVersion = bbUpdater.GetProductUpdateType(strProductName);
				// Stored in the static field so that a later DownloadUpdate picks the matching
				// file name.
				utCurValue = GetUpdateType(strTypeVersion);
			
				//Not too good place for these lines  
				if(sutMethod != null)
					sutMethod(utCurValue);
			
				// FileList products send the state of every file from fileslist.txt, while other
				// types send only the product and quality.
				if (utCurValue == UpdateTypes.FileList)
				{
					BBUpdates.FileDetails[] fileslist = CollectClientFilesInfo();
					updDetails = bbUpdater.CheckForUpdate_FilesList(bbInfo, strProductName, strQuality, fileslist);
				}
				else
				{
					updDetails = bbUpdater.CheckForUpdateMsi(bbInfo, strProductName, strQuality);			
				}
			
				if(updDetails != null)
				{
					if(updDetails.Error != null && updDetails.Error != "")
					{
						System.LogSys.LogError("updDetails.Error: " + updDetails.Error);
					}

					if (updDetails.HasNew)
					{
						System.LogSys.LogInfo("updDetails.HasNew is true");
						// In silent mode registration is never asked for, and the details are
						// returned as they came.
						if((updDetails.RegistrationRequired)&& !bIsSilent)
						{
							System.LogSys.LogInfo("updDetails.RegistrationRequired is true");
							BBUpdates.UserDetails userDetails = new BBUpdates.UserDetails();
							HiddenRegistrationForm frm = new HiddenRegistrationForm();
							if (frm.ShowDialog() == DialogResult.OK)
							{
								userDetails.Email = frm.tbEmail.Text;
								userDetails.FirstName = frm.tbFirstName.Text;
								userDetails.LastName = frm.tbLastName.Text;
								userDetails.Company = frm.tbCompany.Text;
								userDetails.Password = frm.tbPass.Text;
	
								BBUpdates.Updates updRegUpdates = new BBUpdates.Updates();
								updRegUpdates.Credentials = System.Net.CredentialCache.DefaultCredentials;
								#region Force registration
								// Sends the cookie XML trimmed to this product and encoded with
								// EncodeXML, together with the form's fields.
								updRegUpdates.RegisterUser(EncodeXML(PrepareXML(strProductName)), userDetails);                  
								#endregion
								// Runs the whole check again after registering; if the service
								// still requires registration, the form appears again on each
								// round.
								retDetails = CheckForUpdate(strProductName, strQuality, bIsSilent);
							}
							else
							{
								System.LogSys.LogInfo("Update cancelled: HiddenRegistrationForm cancelled");
								// Cancelling leaves retDetails null, so the caller gets no update
								// details.
								MessageBox.Show("Update cancelled", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else
							retDetails = updDetails;
					}
					else
					{
						retDetails = updDetails;
					}
				}
			}
			catch (System.Exception e)
			{
				// Any failure, from the service, the form or registration, sets the static error
				// flag and returns null, the same value a cancelled registration gives.
				fIsErrorDuringCheck = true;
				System.LogSys.LogError(e.Message + "  " + e.StackTrace);
				return null;
			}
			System.LogSys.LogInfo("CheckForUpdate end");
			return retDetails;
		}

		// *****************************************************************************
		//	DownloadUpdate
		// *****************************************************************************
		public string DownloadUpdate(LocalUpdateDetails lud, FileTransferProcessEvents ftpeEvents, bool bIsSilent)
		{
			System.LogSys.LogInfo("DowloadUpdate start");
			string strReturnedValue = "";
			// The temp folder is created if missing, and then the field is extended into the
			// target file path.
			strTempPath_ForDownload = Path.GetTempPath();
			if (!Directory.Exists(strTempPath_ForDownload))
			{
				Directory.CreateDirectory(strTempPath_ForDownload);
			}
			// Example: product App, version 2.1 and a URL ending in setup.msi give App_2.1.zip for
			// FileList and App_2.1.msi for other types.
			if(utCurValue == UpdateTypes.FileList)
				strTempPath_ForDownload = strTempPath_ForDownload + lud.strProductName + "_" + lud.strVersion + ".zip";
			else
				strTempPath_ForDownload = strTempPath_ForDownload + lud.strProductName + "_" + lud.strVersion + Path.GetExtension(lud.strDownloadURL);
				
			System.LogSys.LogInfo("strTempPath: " + strTempPath_ForDownload);
			try
			{
				#region Download from
				System.LogSys.LogInfo("DownloadFile, strDownloadURL: " + lud.strDownloadURL + ", strTempPath: " + strTempPath_ForDownload); 
								
				engine.Server = lud.strDownloadURL;			
				engine.UseIEProxy = bUseIEProxy;
				engine.StateFileLocation = Path.GetTempPath();
			
				// DownloadFrom only creates the process; the handlers and settings are applied to
				// it before Start below.
				_process = (DorneRio.CFileTransferProcess) engine.DownloadFrom(lud.strDownloadURL, strTempPath_ForDownload);
			
				_process.OnProgress += new DorneRio._IFileTransferProcessEvents_OnProgressEventHandler(ftpeEvents.OnProgressEvent); 
				_process.OnComplete += new DorneRio._IFileTransferProcessEvents_OnCompleteEventHandler(ftpeEvents.OnCompleteEvent); 
				_process.OnError += new DorneRio._IFileTransferProcessEvents_OnErrorEventHandler(ftpeEvents.OnErrorEvent); 
				_process.OnMessage += new DorneRio._IFileTransferProcessEvents_OnMessageEventHandler(ftpeEvents.OnMessageEvent);

				// Must follow DownloadFrom because it writes to _process.
				SetSettings();
				
				// _tempTime starts equal to _startedTime, both taken as the time of day.
				_startedTime = DateTime.Now.TimeOfDay;
				_tempTime = DateTime.Now.TimeOfDay;
				bForceStopDownload = false;
				
				System.LogSys.LogInfo(string.Format(@"[{0}] Downloading process is starting ....", _startedTime));			
				_process.Start();
				// Silent runs block here until the transfer ends; otherwise the method returns at
				// once and the outcome arrives through the events.
				if(bIsSilent)
					_process.WaitForFinish();
				#endregion
			}
			catch (System.Exception ex)
			{
				// A process created before the failure is stopped and dropped, so later pause,
				// resume or stop calls do nothing.
				if (_process != null)
				{
					_process.Stop();
					_process = null;
				}
				// An empty return means the transfer started; anything else is the exception
				// message.
				strReturnedValue = ex.Message;
				System.LogSys.LogError(ex.Message + " " + ex.StackTrace);
			}
			        
			System.LogSys.LogInfo("strReturnedValue: " + strReturnedValue);                      
			System.LogSys.LogInfo("DowloadUpdate end");
			return strReturnedValue;			
		}

		// *****************************************************************************
		//	SetSettings
		// *****************************************************************************
		private void SetSettings()
		{
			// The process gets up to 10 attempts with a pause between them and resumes partial
			// downloads.
			_process.BufferSize = 2048;
			_process.Timeout = 10000;
			_process.Autoresume = true;
			_process.PauseTime = 1000;
			_process.Attempts = 10;
			_process.MD5Calculation = true;
			// The download is checked against the MD5 the server sends with it.
			engine.IntegrityMethod = DorneRio.IntegrityMethodEnum.MD5HttpHeader;				
			engine.DownloadMethod = DorneRio.DownloadMethodEnum.dmServer;
			engine.UploadMethod = DorneRio.UploadMethodEnum.PutHTTPUpload;
			engine.LogFileLocation = Path.GetTempPath();					
		}

		// *****************************************************************************
		//	ZeroProcess
		// *****************************************************************************
		public void ZeroProcess()
		{
			 // Drops the reference without calling Stop, so the pause, resume and stop methods
			 // stop reaching that transfer.
			 _process = null;
		}

		// *****************************************************************************
		//	StopDownload
		// *****************************************************************************
		public void StopDownload()
		{
			if (_process != null)
			{
				_process.Stop();
				// Set only when a live process existed; Get_bForceStopDownload exposes it so a
				// user stop can be told apart from other endings.
				bForceStopDownload = true;
				_process = null;
			}
		}
		// *****************************************************************************
		//	Get_bForceStopDownload
		// *****************************************************************************
		public bool Get_bForceStopDownload()
		{
			return bForceStopDownload;
		}

		// *****************************************************************************
		//	PauseProcess
		// *****************************************************************************
		public void PauseProcess()
		{
			if (_process != null)
			{
				// Does nothing when no transfer is held.
				_process.Pause();
			}
		}

		// *****************************************************************************
		//	ResumeProcess
		// *****************************************************************************
		public void ResumeProcess()
		{
			if (_process != null)
			{
				// Does nothing when no transfer is held, for example after StopDownload or
				// ZeroProcess.
				_process.Continue();
			}
		}
	}
}
