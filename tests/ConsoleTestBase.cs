using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.GarsaviaApi;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Concrete.ReportingSupport;

namespace Security.Tests
{
	/// <summary>
	/// The console's own container. Only what lies outside the program answers by itself: message boxes
	/// (from a queue, OK when empty), the save-file dialog (a file in the test's folder) and the browser.
	/// </summary>
	public abstract class ConsoleTestBase : PartTestBase
	{
		/// <summary>
		/// Message box answers come from the queue. Each shown message is recorded.
		/// </summary>
		protected readonly Answers messageBox = new Answers();
		protected readonly List<string> openedUrls = new List<string>();
		protected string saveFileAnswer;

		protected ConsoleTestBase()
		{
			// The export file goes into the test's own temp folder.
			saveFileAnswer = System.IO.Path.Combine(temp, "export.csv");
			container = ZalroLia.ContainerRegistration.RegisterServices();
			// Registrations made through Update replace the console's own ones.
			// ContainerBuilder.Update is marked obsolete, hence the warning 618 suppression.
			var update = new ContainerBuilder();
			update.RegisterInstance(messageBox).As<IMessageBoxProvider>();
			// SaveFile keeps the test, not the path, so a test may change saveFileAnswer after
			// construction.
			update.RegisterInstance(new SaveFile(this)).As<ISaveFileDialogProvider>();
			update.RegisterInstance(new Urls(openedUrls)).As<IUrlOpener>();
#pragma warning disable 618
			update.Update(container);
#pragma warning restore 618
			// The report cache goes to the test's folder, away from a console running on this machine.
			((UserReportDataCache)container.Resolve<IUserReportDataCache>()).Filename = System.IO.Path.Combine(temp, "ReportCache.db");
		}

		public class Answers : IMessageBoxProvider
		{
			public Queue<DialogResult> Queue { get; } = new Queue<DialogResult>();
			public List<string> Messages { get; } = new List<string>();

			public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
			{
				Messages.Add(message);
				// Each call uses up one queued answer, or gives OK once the queue is empty.
				return Queue.Count > 0 ? Queue.Dequeue() : DialogResult.OK;
			}

			/// <summary>
			/// This goes through Show, so the message is recorded and an answer is taken from the
			/// queue.
			/// </summary>
			public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon) => Show(owner, message, null, MessageBoxButtons.OK, icon);
			/// <summary>
			/// Only the server list is recorded, joined by commas. No queued answer is used.
			/// </summary>
			public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers) => Messages.Add(string.Join(",", availableServers));
			/// <summary>
			/// The fixed text "Insufficient licence" is recorded, and the call consumes a queued
			/// answer like any other.
			/// </summary>
			public DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon) => Show(owner, "Insufficient licence", null, MessageBoxButtons.OK, icon);
		}

		private class SaveFile : ISaveFileDialogProvider
		{
			private readonly ConsoleTestBase test;
			public SaveFile(ConsoleTestBase test) => this.test = test;
			public string Show(string initialDirectory, string fileName, string defaultExt, string fileFilter, string title) => test.saveFileAnswer;
		}

		private class Urls : IUrlOpener
		{
			private readonly List<string> opened;
			public Urls(List<string> opened) => this.opened = opened;
			/// <summary>
			/// The URL is only recorded; nothing is opened.
			/// </summary>
			public void OpenUrl(string url) => opened.Add(url);
		}
	}
}
