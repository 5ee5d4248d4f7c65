using System;
using NationalInstruments;

namespace NationalInstruments.Internal
{
	internal class MStudioAssemblyInfo
	{
		public const string Version = "9.2.35.35";

		public static bool IsBetaExpired()
		{
			DateTime now = DateTime.Now;
			// True outside the window from StartDate inclusive to ExpireDate exclusive, so a clock
			// set too early also counts as expired.
			return now >= ExpireDate || now < StartDate;
		}

		internal static readonly DateTime StartDate	= new DateTime(2003, 12, 1);

		internal static readonly DateTime ExpireDate = new DateTime(2004, 12, 1);
	}
}
