using System;
using GarsaviaSharedCode.Concrete.DataStorage;

namespace ZalroLia.Concrete
{
    /// <summary>
    /// A caching policy for the console app that sets the interval for reading settings from Active Directory
    /// to TimeSpan.Zero.
    /// </summary>
    public class ConsoleDataCachingPolicy : DataCachingPolicy
    {
        /// <summary>
        /// Interval for reading settings from Active Directory is set to TimeSpan.Zero
        /// </summary>
        public override TimeSpan ReadGarsaviaSettingsFromAd => TimeSpan.Zero;
    }
}
