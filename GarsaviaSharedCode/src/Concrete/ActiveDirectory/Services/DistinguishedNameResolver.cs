using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.ActiveDirectory.Services;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Concrete.ActiveDirectory.Services
{
	/// <summary>
	/// Resolves names under the default naming context of the machine's domain.
	/// </summary>
	public class DistinguishedNameResolver : IDistinguishedNameResolver
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private string defaultNamingContext;

		public DistinguishedNameResolver(IAdDataAccessProvider adDataAccessProvider)
		{
			this.adDataAccessProvider = adDataAccessProvider;
		}

		/// <inheritdoc />
		public DistinguishedName Resolve(string relativeDn)
		{
			// Asked once: the naming context of a domain does not change.
			if (defaultNamingContext == null)
			{
				defaultNamingContext = adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext;
			}

			return DistinguishedName.Create(relativeDn + "," + defaultNamingContext);
		}
	}
}
