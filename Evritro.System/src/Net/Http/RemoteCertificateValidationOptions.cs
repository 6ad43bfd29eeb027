/*
 * Flags read by RemoteCertificateValidation to relax certificate checks; each defaults to false.
 */
namespace System.Net.Http
{
	public class RemoteCertificateValidationOptions
	{
		public bool AllowUnstrustedCertificate { get; set; }

		public bool AllowNameMismatchCertificate { get; set; }

		public bool AllowCertificateChainErrors { get; set; }
	}
}
