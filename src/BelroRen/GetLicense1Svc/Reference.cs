using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BelroRen.GetLicense1Svc
{
	/// <summary>
	/// Version report sent to the licence server by CheckVersion.
	/// </summary>
	[DataContract]
	internal class GetLicense1Version
	{
		[DataMember] public string EncompassClientID = "";
		[DataMember] public string ProdID = "";
		[DataMember] public string ProdVersion = "";
		[DataMember] public string DllVersions = "";
		[DataMember] public string UserName = "";
		[DataMember] public string UserEmail = "";
	}
}

// The licence server's contract (GetLicense1Soap) names its message types in namespace A, and their
// data contract namespace follows it, so they keep it.
namespace A
{
	/// <summary>
	/// CheckLicense request.
	/// </summary>
	[DataContract]
	internal class QS
	{
	}

	/// <summary>
	/// CheckLicense reply.
	/// </summary>
	[DataContract]
	internal class FS
	{
	}

	/// <summary>
	/// RequestResponse request: a trial or key reminder request.
	/// </summary>
	[DataContract]
	internal class CV
	{
		[DataMember] public string OrderDetail = "";
		[DataMember] public string ClientID = "";
		[DataMember] public string CompanyName = "";
		[DataMember] public string UserName = "";
		[DataMember] public string UserEmail = "";
		[DataMember] public string Admins = "";
	}

	/// <summary>
	/// RequestResponse reply: the licence key, or empty when none is given.
	/// </summary>
	[DataContract]
	internal class SV
	{
		[DataMember] public string LicenseKey = "";
	}

	/// <summary>
	/// CheckVersion request.
	/// </summary>
	[DataContract]
	internal class VV
	{
		[DataMember] public BelroRen.GetLicense1Svc.GetLicense1Version Version = null;
	}

	/// <summary>
	/// CheckVersion reply.
	/// </summary>
	[DataContract]
	internal class ZV
	{
		[DataMember] public string Result = "";
	}

	/// <summary>
	/// WCF client of the licence server's GetLicense1 service.
	/// </summary>
	internal class GetLicense1Client : ClientBase<BelroRen.GetLicense1Svc.GetLicense1Soap>
	{
		public GetLicense1Client(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
		{
		}

		public SV RequestResponse(CV request)
		{
			return base.Channel.RequestResponse(request);
		}

		/// <summary>
		/// Sends the version report and returns the server's text.
		/// </summary>
		public string GetLicense1(BelroRen.GetLicense1Svc.GetLicense1Version version)
		{
			VV request = new VV();
			request.Version = version;
			return base.Channel.CheckVersion(request).Result;
		}
	}
}
