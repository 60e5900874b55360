namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// Password checks and their matches for one domain in one month. The match counts after
	/// TotalMatches break it down by the rule that matched.
	/// </summary>
	public class GetPasswordChecksUsageData
	{
		public int Checks { get; set; }
		public int TotalMatches { get; set; }
		public int CredentialMatches { get; set; }
		public int FuzzyMatches { get; set; }
		public int SimilarityMatches { get; set; }
		public int LocalDictionaryMatches { get; set; }
		public int RootPasswordMatches { get; set; }
		public int DisplayNameMatches { get; set; }
		public int UsernameMatches { get; set; }
		public int EmailMatches { get; set; }
		public int RepeatingCharactersMatches { get; set; }
		public int MinimumLengthMatches { get; set; }
		public int MaximumLengthMatches { get; set; }
		public int AtLeastOneLowercaseCharacterMatches { get; set; }
		public int AtLeastOneUppercaseCharacterMatches { get; set; }
		public int AtLeastOneNumberMatches { get; set; }
		public int AtLeastOneSymbolMatches { get; set; }

		/// <summary>
		/// Matches on the compromised-password list itself: the total less every other kind.
		/// </summary>
		public int GetExactMatches()
		{
			return TotalMatches - CredentialMatches - FuzzyMatches - SimilarityMatches - LocalDictionaryMatches
				- RootPasswordMatches - DisplayNameMatches - UsernameMatches - EmailMatches - RepeatingCharactersMatches
				- MinimumLengthMatches - MaximumLengthMatches - AtLeastOneLowercaseCharacterMatches
				- AtLeastOneUppercaseCharacterMatches - AtLeastOneNumberMatches - AtLeastOneSymbolMatches;
		}
	}
}
