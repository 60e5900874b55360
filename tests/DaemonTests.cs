using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using Xunit;
using ErrorEventArgs = GarsaviaSharedCode.Models.Events.ErrorEventArgs;

namespace Security.Tests
{
	public class DaemonTests
	{
		private class Errors : IUnexpectedErrorHandler
		{
			public readonly List<Exception> Handled = new List<Exception>();
			public void Handle(string source, Exception ex) { lock (Handled) Handled.Add(ex); }
		}

		/// <summary>
		/// Counts the waits of the daemon's loop; one wait comes before each pass.
		/// </summary>
		private class CountingScheduler : IDelayIntervalDaemonScheduler
		{
			public readonly SemaphoreSlim Waits = new SemaphoreSlim(0);
			public TimeSpan Delay;
			public void RunAfterDelay(TimeSpan delay) => Delay = delay;
			public TimeSpan GetDelayBeforeNextRun() { Waits.Release(); return Delay; }
		}

		private class Settings : ICompositeSettingsProvider, IMachinePersistentSettings
		{
			public string DelegateId;
			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false)
			{
				var settings = new GarsaviaForAdCompositeSettings();
				settings.SharedSettings.General.DelegateServerMachineId = DelegateId;
				return settings;
			}
			public string MachineId => "me";
			public string CurrentDomainDnsName => throw new NotImplementedException();
			public void Save(GarsaviaForAdCompositeSettings settings) => throw new NotImplementedException();
			public bool CanSave(List<string> errors = null) => throw new NotImplementedException();
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool a, bool b, bool c) => throw new NotImplementedException();
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => throw new NotImplementedException();
			public TestingModeFlags TestingMode => TestingModeFlags.None;
			public uint ServicePort => 0;
			public uint E2EConsolePort => 0;
			public uint E2EServicePort => 0;
			public string MemberDomain => null;
			public DateTime LastFilterEventTimestamp { get; set; }
		}

		private class TestDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
		{
			public bool Delegate, Prerequisites = true, Throw;
			public int Runs;
			public CancellationToken LastToken;

			public TestDaemon(Settings settings, IDelayIntervalDaemonScheduler scheduler, Errors errors)
				: base(() => new MutexWrapper(), () => new ManualResetEventWrapper(), new TaskFactory(new TaskTracker(), errors),
					new LoggerService(new DateTimeProvider()), errors, settings, settings, scheduler) { }

			protected override bool NeedsToBeDelegate => Delegate;
			protected override bool CheckPrerequisites() => Prerequisites;
			protected override void ConfigureSchedule() => Scheduler.RunAfterDelay(TimeSpan.FromMilliseconds(10));

			protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
			{
				LastToken = cancelToken;
				Interlocked.Increment(ref Runs);
				if (Throw) throw new InvalidOperationException("boom");
			}
		}

		/// <summary>
		/// Starts the daemon, lets it wait three times (two passes) and stops it.
		/// </summary>
		private static TestDaemon RunTwoPasses(Action<TestDaemon> setup, string delegateId, Errors errors, List<ErrorEventArgs> raised = null)
		{
			var scheduler = new CountingScheduler();
			var daemon = new TestDaemon(new Settings { DelegateId = delegateId }, scheduler, errors);
			setup(daemon);
			if (raised != null) daemon.Error += (s, e) => { lock (raised) raised.Add(e); };
			daemon.Start();
			for (int i = 0; i < 3; i++) Assert.True(scheduler.Waits.Wait(TimeSpan.FromSeconds(10)));
			daemon.Stop();
			Assert.Equal(TimeSpan.FromMilliseconds(10), scheduler.Delay);
			return daemon;
		}

		[Fact]
		public void Daemon_RunsOnItsScheduleAndStopsCleanly()
		{
			var errors = new Errors();
			TestDaemon daemon = RunTwoPasses(d => { }, null, errors);
			int runs = daemon.Runs;

			Assert.True(runs >= 2);
			Assert.True(daemon.LastToken.IsCancellationRequested);
			Thread.Sleep(50);
			Assert.Equal(runs, daemon.Runs);
			Assert.Empty(errors.Handled);
			daemon.Dispose();
		}

		[Theory]
		[InlineData(true, "other", true, false)]
		[InlineData(true, "me", true, true)]
		[InlineData(false, "other", true, true)]
		[InlineData(false, "me", false, false)]
		public void Daemon_SkipsWhenNotTheDelegateOrPrerequisitesFail(bool needsDelegate, string delegateId, bool prerequisites, bool runs)
		{
			TestDaemon daemon = RunTwoPasses(d => { d.Delegate = needsDelegate; d.Prerequisites = prerequisites; }, delegateId, new Errors());

			Assert.Equal(runs, daemon.Runs > 0);
		}

		[Fact]
		public void Daemon_ErrorInExecuteGoesToHandlerAndErrorEvent()
		{
			var errors = new Errors();
			var raised = new List<ErrorEventArgs>();
			TestDaemon daemon = RunTwoPasses(d => d.Throw = true, null, errors, raised);

			Assert.Equal(daemon.Runs, raised.Count);
			Assert.True(raised.Count >= 2);
			Assert.Equal("boom", raised[0].Exception.Message);
			Assert.Same(raised[0].Exception, errors.Handled[0]);
		}

		[Fact]
		public void LogArchiver_ZipsPreviousDaysAndPurgesOldestArchives()
		{
			string folder = Path.Combine(Path.GetTempPath(), "logarchiver-" + Guid.NewGuid().ToString("N"));
			string archive = Path.Combine(folder, "Archive");
			Directory.CreateDirectory(archive);
			try
			{
				DateTime today = DateTime.Today;
				foreach (var (name, age) in new[] { ("a.log", 1), ("b.log", 1), ("c.log", 2), ("today.log", 0) })
				{
					string path = Path.Combine(folder, name);
					File.WriteAllText(path, name);
					File.SetLastWriteTime(path, today.AddDays(-age).AddHours(12));
				}
				foreach (string old in new[] { "2000-01-01", "2000-01-02", "2000-01-03" })
				{
					using (ZipFile.Open(Path.Combine(archive, $"Logs_{old}.zip"), ZipArchiveMode.Create)) { }
				}

				new LogArchiver(new DateTimeProvider(), new LoggerService(new DateTimeProvider())).ArchivePreviousAndPurgeOverflow(folder, 3);

				Assert.Equal(new[] { "today.log" }, Directory.GetFiles(folder).Select(Path.GetFileName));
				string yesterday = $"Logs_{today.AddDays(-1):yyyy-MM-dd}.zip";
				Assert.Equal(new[] { "Logs_2000-01-03.zip", $"Logs_{today.AddDays(-2):yyyy-MM-dd}.zip", yesterday },
					Directory.GetFiles(archive).Select(Path.GetFileName).OrderBy(x => x));
				using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(archive, yesterday)))
				{
					Assert.Equal(new[] { "a.log", "b.log" }, zip.Entries.Select(x => x.Name).OrderBy(x => x));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
