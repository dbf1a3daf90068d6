/*
 * Calls the update web service over SOAP and carries its data. Updates sends each call through
 * SoapHttpClientProtocol.Invoke as a document/literal wrapped message in the service namespace,
 * and XmlSerializer writes and reads the four data classes below as the arguments and results.
 * Each call blocks until the reply arrives, and a SOAP fault from the server comes back as an
 * exception from Invoke. The address is read from Updater.strURLForUpdate when an instance is
 * built, so changing that field afterwards affects only new instances.
 */
namespace Taltebex.CheckForUpdate.BBUpdates
{
	using System;
	using System.Web.Services;
	using System.Web.Services.Description;
	using System.Web.Services.Protocols;
	using System.Xml.Serialization;

	/// <summary>
	/// SOAP 1.1 client of the update web service (Updates.asmx); Url starts at Updater.strURLForUpdate.
	/// </summary>
	[WebServiceBinding(Name = "UpdatesSoap", Namespace = Updates.Namespace)]
	public class Updates : SoapHttpClientProtocol
	{
		/// <summary>
		/// Every attribute in this file builds on this namespace, and each SOAP action is this
		/// string followed by the method name, so it must match the service exactly.
		/// </summary>
		public const string Namespace = "http://www.vendor-updates.example/Updates/";

		public Updates()
		{
			Url = Updater.strURLForUpdate;
		}

		[SoapDocumentMethod(Namespace + "GetProductUpdateType", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string GetProductUpdateType(string productName)
		{
			// Invoke returns the reply's values as an array, and the method's return value is its
			// first element.
			return (string)Invoke("GetProductUpdateType", new object[] { productName })[0];
		}

		[SoapDocumentMethod(Namespace + "CheckForUpdate_FilesList", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UpdateCheckDetails CheckForUpdate_FilesList(string bbInfo, string productName, string quality, FileDetails[] files)
		{
			// The array must list the arguments in the method's parameter order, because Invoke
			// maps them to the wrapped request's elements by position.
			return (UpdateCheckDetails)Invoke("CheckForUpdate_FilesList", new object[] { bbInfo, productName, quality, files })[0];
		}

		[SoapDocumentMethod(Namespace + "CheckForUpdateMsi", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UpdateCheckDetails CheckForUpdateMsi(string bbInfo, string productName, string quality)
		{
			return (UpdateCheckDetails)Invoke("CheckForUpdateMsi", new object[] { bbInfo, productName, quality })[0];
		}

		[SoapDocumentMethod(Namespace + "RegisterUser", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void RegisterUser(string bbInfo, UserDetails user)
		{
			// The reply carries no return value, so the result array is not read.
			Invoke("RegisterUser", new object[] { bbInfo, user });
		}
	}

	[XmlType(Namespace = Updates.Namespace)]
	public class UpdateCheckDetails
	{
		public string Error;
		public bool HasNew;
		public bool RegistrationRequired;
		/// <summary>
		/// This can be null or empty even when a reply arrives, and UpdateForm treats both cases as
		/// no update.
		/// </summary>
		public UpdateBuildDetails[] Builds;
	}

	[XmlType(Namespace = Updates.Namespace)]
	public class UpdateBuildDetails
	{
		public string Version;
		public string BaseDir;
		public string DownloadURL;
		public string DownloadId;
		public string Description;
	}

	[XmlType(Namespace = Updates.Namespace)]
	public class FileDetails
	{
		public string FileName;
		public int FileDetailsVer;
		public bool Exists;
		public DateTime Created;
		public DateTime Modified;
		public ulong CRC;
	}

	[XmlType(Namespace = Updates.Namespace)]
	public class UserDetails
	{
		public string Email;
		public string FirstName;
		public string LastName;
		public string Company;
		public string Password;
	}
}
