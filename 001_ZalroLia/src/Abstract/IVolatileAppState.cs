/*
 * Exposes the API key status as read-only application state.
 */
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Abstract
{
	public interface IVolatileAppState
	{
        ApiKeyStatus KeyStatus { get; }
    }
}
