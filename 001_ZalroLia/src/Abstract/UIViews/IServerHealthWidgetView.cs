/*
 * Declares what a server health widget offers its presenter: labels and an action button to fill
 * in, events for alert dismissal, the action button and refresh requests, and methods that load
 * health data, errors and a header color.
 */
using System;
using System.Collections.Generic;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace ZalroLia.Abstract.UIViews
{
	public interface IServerHealthWidgetView : IBaseWidgetView
	{
		event EventHandler<DismissHealthAlertEventArgs> DismissAlertClicked;
		event EventHandler ButtonWidgetActionClicked;

		event EventHandler RefreshNeeded;

		/// <summary>
		/// Links the widget back to the health page that hosts it.
		/// </summary>
		ISystemHealthPageView PageViewContext { get; set; }

		IControl LabelServerName { get; }
		IControl LabelServerStatus { get; }
		IControl LabelOsVersionValue { get; }
		IControl LabelGarsaviaVersionValue { get; }

		IControl ButtonWidgetAction { get; }

		int Width { get; set; }

		void Reload(GarsaviaAdServiceHealth serviceHealthData);
		void SetErrorMessages(IReadOnlyList<ErrorMessageData> errors);
		void SetHeaderColor(System.Drawing.Color color);
	}
}
