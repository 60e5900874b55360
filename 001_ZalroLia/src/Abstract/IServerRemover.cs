/*
 * Removes a server by machine id, using the given window as parent for message boxes.
 */
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
	public interface IServerRemover
	{
        void RemoveServer(IWin32Window messageBoxParent, string machineId);    
    }
}
