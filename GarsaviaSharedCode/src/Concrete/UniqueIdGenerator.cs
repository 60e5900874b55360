using System;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// New ids are GUIDs in their 32-digit form.
	/// </summary>
	public class UniqueIdGenerator : IUniqueIdGenerator
	{
		public string NewId() => Guid.NewGuid().ToString("N");
	}
}
