namespace Taltebex.CheckForUpdate
{
	/// <summary>
	/// How an update is delivered: an installer (MSI) or a zip of files (FileList, also named ZIP).
	/// </summary>
	public enum UpdateTypes
	{
		FileList = 0,
		MSI = 1,
		ZIP = FileList
	}

	public enum UpdatesURL
	{
		TestHost,
		UAU_TaltebexBuild
	}

	public struct ProductInfoStruct
	{
		public string strProductName;
		public string strCurrentVersion;
		public string strLicenceMode;
		public string strOwnerName;
		public string strLicenceKey;
		public string strUserEmail;
		public string strPathToRegistry;
	}

	public delegate void TSetStringValue(string strValue);
	public delegate void TSetRegistryValue(string strProductName, string strValue);
	public delegate void TSetUpdateType(UpdateTypes utValue);

	public class LocalUpdateDetails
	{
		public string strProductName;
		public string strVersion;
		public string strDownloadURL;
	}
}
