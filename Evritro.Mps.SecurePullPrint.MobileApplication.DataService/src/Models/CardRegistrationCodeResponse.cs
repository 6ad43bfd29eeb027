/*
 * The request carries a single card registration code; the response has no members.
 */
namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    public class CardRegistrationCodeRequest
	{
		public string Code { get; set; }
	}

	public class CardRegistrationCodeResponse
	{
	}
}
