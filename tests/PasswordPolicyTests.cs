using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.PolicyEnforcement;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// The Testing page's check behind the licence: the credential builder, the password checker and the reason
	/// translator from the console's container, under a policy on the Finance group saved through its settings provider.
	/// </summary>
	[Collection("Registry and console")]
	public class PasswordPolicyTests : ConsoleTestBase
	{
		private const string Finance = "CN=Finance,OU=Staff,DC=garsavia,DC=test";

		/// <summary>
		/// Replaces every policy with one default policy on the Finance group. It returns a fresh
		/// load so the caller works with what was stored.
		/// </summary>
		private GarsaviaForAdCompositeSettings SavePolicy(Action<MonitoringPolicy> change)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			var policy = new MonitoringPolicy { Id = "finance", Name = "Finance", IsDefault = true };
			policy.MonitoredUsers.Groups = new[] { new ActiveDirectoryPathV5 { Path = Finance } };
			change(policy);
			settings.SharedSettings.MonitoringPolicies.Clear();
			settings.SharedSettings.MonitoringPolicies.Add(policy);
			provider.Save(settings);
			return provider.Load(true);
		}

		/// <summary>
		/// The verdict and the rejection type as the page works them out from the result, and the kinds of match.
		/// </summary>
		private string Check(string name, string password, List<string> lines = null)
		{
			var user = container.Resolve<IActiveDirectoryUserCredentialBuilder>().BuildBySamAccountNameUpnOrNativeGuid(name, container.Resolve<IAdAccessIssueStatusReporter>());
			user.Password = password;
			var context = new CheckPasswordOperationContext(container.Resolve<ICompositeSettingsProvider>().Load(true), null, user, null, false, true);
			context.Notification += (sender, e) => lines?.Add(e.Message);
			var result = container.Resolve<IActiveDirectoryPasswordChecker>().CheckPasswordOperation(context);
			var reasons = container.Resolve<IPasswordRejectionReasonTranslator>().GetRejectionReasons(result.MatchResults);
			// Gives, for example, "Error PolicyNoncompliant: AtLeastOneNumber, Username". With no
			// matches the result is "Valid None: ".
			return $"{result.PasswordIntegrity} {reasons.GetCompromisedOrOutOfPolicyType()}: {string.Join(", ", result.MatchResults)}";
		}

		[Fact]
		public void NumberAndLoginNameRulesPutThePasswordOutOfPolicyForBothReasons()
		{
			SavePolicy(p => { p.PasswordPolicy.RequireOneNumber = true; p.PasswordPolicy.UserNameBlocking = true; });
			var lines = new List<string>();

			Assert.Equal("Error PolicyNoncompliant: AtLeastOneNumber, Username", Check("bob.nguyen", "nguyenPassword", lines));
			Assert.Contains("The password has no number.", lines);
			Assert.Contains("The password contains the user's login name.", lines);
			Assert.Equal("Valid None: ", Check("bob.nguyen", "Quiet-Harbor-Lantern-42"));
		}

		[Fact]
		public void CharacterClassAndRepeatingCharacterRulesRejectWhatTheyName()
		{
			SavePolicy(p =>
			{
				p.PasswordPolicy.RequireOneLowercaseChar = p.PasswordPolicy.RequireOneUppercaseChar = p.PasswordPolicy.RequireOneSymbol = true;
				p.PasswordPolicy.RepeatingCharacterBlockingEnabled = true;
				p.PasswordPolicy.RepeatingCharacterBlockingMaxAllowed = 3;
			});

			// Twelve "a"s meet the lowercase rule but lack an uppercase letter and a symbol, and a
			// run of 12 exceeds the maximum of 3.
			Assert.Equal("Error PolicyNoncompliant: AtLeastOneUppercaseCharacter, AtLeastOneSymbol, RepeatingCharacters", Check("bob.nguyen", "aaaaaaaaaaaa"));
			// A run of three "L"s is within the maximum of 3, so only the lowercase rule fails.
			Assert.Equal("Error PolicyNoncompliant: AtLeastOneLowercaseCharacter", Check("bob.nguyen", "QUIET-HARBOR-LLLANTERN"));
			Assert.Equal("Valid None: ", Check("bob.nguyen", "Quiet-Harbor-lllantern"));
		}

		[Fact]
		public void NameAndEmailRulesMatchTheirPartsAndWithFuzzyMatchingTheirLeetVariants()
		{
			SavePolicy(p => p.PasswordPolicy.UserDisplayNameBlocking = p.PasswordPolicy.UserEmailBlocking = true);
			// One part of the display name, "Nguyen", is enough to match.
			Assert.Equal("Error PolicyNoncompliant: DisplayName", Check("bob.nguyen", "Harbor-Nguyen-42"));
			Assert.Equal("Error PolicyNoncompliant: DisplayName, Email", Check("bob.nguyen", "bob.nguyen@garsavia.test"));
			Assert.Equal("Valid None: ", Check("bob.nguyen", "Harbor-B0b-42"));

			SavePolicy(p => p.PasswordPolicy.UserDisplayNameBlocking = p.PasswordPolicy.FuzzyPasswordMatching = true);
			Assert.Equal("Error PolicyNoncompliant: DisplayName", Check("bob.nguyen", "Harbor-B0b-42"));
		}

		[Fact]
		public void FuzzyAndRootVariantsOfCompromisedPasswordsCountUnlessOnlyExposedPasswordsDo()
		{
			SavePolicy(p => p.PasswordPolicy.FuzzyPasswordMatching = p.PasswordPolicy.RootPasswordDetection = true);
			Assert.Equal("Error Compromised: FuzzyCompromised", Check("bob.nguyen", "P4ssw0rd"));
			Assert.Equal("Error Compromised: RootPassword", Check("bob.nguyen", "12monkey!!"));
			Assert.Equal("Error Compromised: RootPassword", Check("bob.nguyen", "!!Dr4gon2024"));

			// With ExposedPasswordsOnly, fuzzy and root variants no longer count. Only the exact
			// compromised password does.
			SavePolicy(p => p.PasswordPolicy.ExposedPasswordsOnly = p.PasswordPolicy.FuzzyPasswordMatching = p.PasswordPolicy.RootPasswordDetection = true);
			Assert.Equal("Valid None: ", Check("bob.nguyen", "P4ssw0rd"));
			Assert.Equal("Valid None: ", Check("bob.nguyen", "12monkey!!"));
			Assert.Equal("Error Compromised: Compromised", Check("bob.nguyen", "password"));
		}

		[Fact]
		public void NestedGroupAddsItsMembersOnlyWhileRecursionIsOn()
		{
			container.Resolve<IAdDataAccessProvider>().GetDomainNamingContexts();
			string file = Path.Combine(temp, "directory.json");
			var directory = JObject.Parse(File.ReadAllText(file));
			((JArray)directory["objects"].First(o => (string)o["dn"] == Finance)["attributes"]["member"]).Add("CN=Help Desk,OU=Staff,DC=garsavia,DC=test");
			File.WriteAllText(file, directory.ToString());

			string[] Monitored(bool disableRecursion)
			{
				var settings = SavePolicy(p => p.MonitoredUsers.DisableRecursion = disableRecursion);
				var users = new List<string>();
				container.Resolve<MonitoredUserEnumerator>().EnumerateUsers(settings.SharedSettings, container.Resolve<IAdAccessIssueStatusReporter>(),
					CancellationToken.None, user => users.Add(user.SamAccountName));
				return users.OrderBy(x => x).ToArray();
			}

			Assert.Equal(new[] { "alice.martin", "bob.nguyen", "carol.diaz", "frank.li" }, Monitored(false));
			Assert.Equal(new[] { "alice.martin", "bob.nguyen" }, Monitored(true));
		}
	}
}
