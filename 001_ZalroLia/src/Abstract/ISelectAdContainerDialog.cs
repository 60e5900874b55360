using System;
using System.Windows.Forms;
using GarsaviaSelectAdContainerDialog;

namespace ZalroLia.Abstract
{
    public interface ISelectAdContainerDialog : IDisposable
    {
        /// <summary>
        /// Read this only after the dialog has returned its result.
        /// </summary>
        string SelectedContainerPath { get; }
        string Title { get; set; }

        DialogResult ShowDialog();
    }
    
}
