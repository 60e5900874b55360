/*
 * Abstracts the setup wizard form as a disposable dialog shown modally over an owner window.
 */
using System;
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface IFormSetupWizard : IDisposable
    {
        DialogResult ShowDialog(IWin32Window owner);
    }
}
