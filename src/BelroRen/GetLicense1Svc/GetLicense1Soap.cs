using System.CodeDom.Compiler;
using System.ServiceModel;

namespace BelroRen.GetLicense1Svc
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(ConfigurationName = "GetLicense1Svc.GetLicense1Soap", Namespace = "BelroRen.WebServices")]
	internal interface GetLicense1Soap
	{
		[OperationContract(Action = "BelroRen.WebServices/CheckLicense", ReplyAction = "*")]
		A.FS CheckLicense(A.QS request);

		[OperationContract(Action = "BelroRen.WebServices/RequestResponse", ReplyAction = "*")]
		A.SV RequestResponse(A.CV request);

		[OperationContract(Action = "BelroRen.WebServices/CheckVersion", ReplyAction = "*")]
		A.ZV CheckVersion(A.VV request);
	}
}
