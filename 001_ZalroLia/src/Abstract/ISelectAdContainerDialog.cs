/*
 * Abstracts a disposable dialog for choosing a container. It has a settable Title, and the chosen
 * path is read from SelectedContainerPath after ShowDialog.
 */
using System;
using System.Windows.Forms;
using GarsaviaStubs.ObjectPicker;

namespace ZalroLia.Abstract
{
    public interface ISelectAdContainerDialog : IDisposable
    {
        string SelectedContainerPath { get; }
        string Title { get; set; }

        DialogResult ShowDialog();
    }
    
}
