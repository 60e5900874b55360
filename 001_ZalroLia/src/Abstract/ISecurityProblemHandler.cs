/*
 * Runs actions or functions through Execute, with or without a return value. It can be switched
 * with Enabled and is linked to the main window by MainFormView.
 */
using System;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Abstract
{
	public interface ISecurityProblemHandler : IDisposable
	{
        bool Enabled { get; set; }
        IMainFormView MainFormView { get; set; }

        T Execute<T>(Func<T> func);
        void Execute(Action action);
    }
}
