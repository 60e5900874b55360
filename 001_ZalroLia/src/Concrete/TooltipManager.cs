using System.Collections.Generic;
using System.Windows.Forms;
using ZalroLia.Abstract;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// One balloon tooltip for a set of controls. Controls registered with automatic handling show
	/// their tip on mouse hover and hide it when the mouse leaves; the others are shown by the caller.
	/// </summary>
	public class TooltipManager : ITooltipManager
	{
		private readonly ToolTip toolTip = new ToolTip { IsBalloon = true };
		private readonly Dictionary<Control, Entry> entries = new Dictionary<Control, Entry>();
		private Control owner;

		private class Entry
		{
			public string Title;
			public ToolTipIcon Icon;
			public string Text;
			public bool Automatic;
		}

		public void Initialize(Control owner)
		{
			this.owner = owner;
		}

		public void DeInitialize()
		{
			HideTooltip();
			foreach (var control in new List<Control>(entries.Keys))
			{
				DeRegisterTooltip(control);
			}
			owner = null;
		}

		public void RegisterTooltip(Control control, string title, ToolTipIcon icon, string text, bool automaticHandling)
		{
			DeRegisterTooltip(control);
			entries[control] = new Entry { Title = title, Icon = icon, Text = text, Automatic = automaticHandling };
			if (automaticHandling)
			{
				control.MouseHover += Control_MouseHover;
				control.MouseLeave += Control_MouseLeave;
			}
		}

		public void DeRegisterTooltip(Control control)
		{
			Entry entry;
			if (entries.TryGetValue(control, out entry))
			{
				if (entry.Automatic)
				{
					control.MouseHover -= Control_MouseHover;
					control.MouseLeave -= Control_MouseLeave;
				}
				entries.Remove(control);
			}
		}

		public void ShowTooltip(Control control)
		{
			Entry entry;
			if (entries.TryGetValue(control, out entry))
			{
				toolTip.ToolTipTitle = entry.Title;
				toolTip.ToolTipIcon = entry.Icon;
				toolTip.Show(entry.Text, control, control.Width / 2, control.Height / 2);
			}
		}

		public void HideTooltip()
		{
			foreach (var control in entries.Keys)
			{
				toolTip.Hide(control);
			}
			if (owner != null)
			{
				toolTip.Hide(owner);
			}
		}

		public void Dispose()
		{
			DeInitialize();
			toolTip.Dispose();
		}

		private void Control_MouseHover(object sender, System.EventArgs e)
		{
			ShowTooltip((Control)sender);
		}

		private void Control_MouseLeave(object sender, System.EventArgs e)
		{
			toolTip.Hide((Control)sender);
		}
	}
}
