using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace System.Net.Http
{
	public class RemoteCertificateValidation
	{
		private readonly RemoteCertificateValidationOptions _options;

		public RemoteCertificateValidation( RemoteCertificateValidationOptions options )
		{
			_options = options ?? throw new ArgumentNullException(nameof(options));
		}

		public virtual bool ValidateCertificate( object sender,
											  X509Certificate certificate,
											  X509Chain chain,
											  SslPolicyErrors sslPolicyErrors )
		{
			// If there are no issues, then gtfo.
			if ( sslPolicyErrors == SslPolicyErrors.None )
			{
				return true;
			}

			// If allowing a name mismatch, ignore the RemoteCertificateNameMismatch in the SslPolicyErrors
			if ( _options.AllowNameMismatchCertificate )
			{
				// Allowed errors are stripped first so the check below accepts a certificate whose
				// only problems were permitted.
				sslPolicyErrors &= ~SslPolicyErrors.RemoteCertificateNameMismatch;
			}

			if( _options.AllowCertificateChainErrors)
			{
				sslPolicyErrors &= ~SslPolicyErrors.RemoteCertificateChainErrors;
			}

			// If there are no issues, then gtfo.
			if ( sslPolicyErrors == SslPolicyErrors.None )
			{
				return true;
			}

			// Remaining errors are rejected unless untrusted certificates are allowed.
			if(!_options.AllowUnstrustedCertificate) return false;

			switch ( sslPolicyErrors )
			{
				case SslPolicyErrors.None:
				// Only leftover chain errors can still pass; a leftover name mismatch or an
				// unavailable certificate is rejected.
				case SslPolicyErrors.RemoteCertificateChainErrors:
					if ( chain?.ChainStatus != null )
					{
						// Cert is trusted if self-issued AND the status == UntrustedRoot
						foreach ( var status in chain.ChainStatus )
						{
							// An untrusted root is excused only for a self-issued certificate; any
							// other status except NoError rejects. A missing status list accepts.
							if ( certificate.Subject == certificate.Issuer
								 && status.Status == X509ChainStatusFlags.UntrustedRoot )
							{
								continue;
							}
							else if ( status.Status != X509ChainStatusFlags.NoError )
							{
								return false;
							}
						}
					}

					break;
				default:
					// Remote cert is not trusted, so no way.
					return false;
			}

			return true;
		}
	}
}
