using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// Waits of the console's form tests: on a condition while messages are pumped, and on a modal
	/// window, which is acted on from its own message loop.
	/// </summary>
	internal static class ConsoleForms
	{
		/// <summary>
		/// Pumps messages until the condition holds; fails after the deadline.
		/// </summary>
		public static void WaitFor(Func<bool> condition, int seconds = 30)
		{
			var until = DateTime.UtcNow.AddSeconds(seconds);
			while (!condition())
			{
				Assert.True(DateTime.UtcNow < until, "Timed out waiting for the console.");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Changes the shared settings as the console's own settings provider stores them.
		/// </summary>
		public static void ChangeSettings(this IContainer container, Action<GarsaviaForAdSharedSettingsV5> change)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			change((GarsaviaForAdSharedSettingsV5)settings.SharedSettings);
			provider.Save(settings);
		}

		public static GarsaviaForAdSharedSettingsV5 StoredSettings(this IContainer container)
			=> (GarsaviaForAdSharedSettingsV5)container.Resolve<ICompositeSettingsProvider>().Load(true).SharedSettings;

		public static IEnumerable<Control> Descendants(this Control control)
			=> control.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

		public static Button Button(this Control control, string text) => control.Descendants().OfType<Button>().Single(x => x.Text == text);

		/// <summary>
		/// Reads a private field, or with a value sets it: for the steps behind the licence check, which
		/// the refused key never lets the program reach.
		/// </summary>
		public static object Field(this object target, string name, object value = null)
		{
			var field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
			if (value != null)
			{
				field.SetValue(target, value);
			}
			return field.GetValue(target);
		}

		/// <summary>
		/// Calls a private step of the object (see Field).
		/// </summary>
		public static object Call(this object target, string name, params object[] args)
			=> target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

		/// <summary>
		/// Acts on the first visible form of the type (and title, if given) once a message loop shows
		/// it. Dispose fails the test if the action threw or the form's loop still ran after the deadline
		/// (the form is then disposed, which ends its loop).
		/// </summary>
		internal sealed class WhenShown<T> : IDisposable where T : Form
		{
			private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			private readonly DateTime until = DateTime.UtcNow.AddSeconds(60);
			private Exception error;

			public WhenShown(Action<T> act, string title = null)
			{
				timer.Tick += (s, e) =>
				{
					if (Form == null)
					{
						Form = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (title == null || x.Text == title));
						if (Form == null)
						{
							return;
						}
						try
						{
							act(Form);
						}
						catch (Exception ex)
						{
							error = ex;
						}
					}
					if ((error != null || DateTime.UtcNow > until) && !Form.IsDisposed)
					{
						error = error ?? new TimeoutException(typeof(T).Name + " stayed open.");
						Form.Dispose();
					}
				};
				timer.Start();
			}

			public T Form { get; private set; }

			public void Dispose()
			{
				timer.Dispose();
				if (error != null)
				{
					ExceptionDispatchInfo.Capture(error).Throw();
				}
			}
		}
	}
}
