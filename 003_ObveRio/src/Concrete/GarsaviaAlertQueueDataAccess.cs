using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models.GarsaviaApi;
using Newtonsoft.Json;

using ObveRio.Abstract;

namespace ObveRio.Concrete
{
	/// <summary>
	/// Keeps the alert queues in one JSON file in the product's data folder, so queued alerts
	/// survive a service restart.
	/// </summary>
	public class GarsaviaAlertQueueDataAccess : IGarsaviaAlertQueueDataAccess
	{
		/// <summary>
		/// A queue holding this many users takes no more; AlertQueueFull is raised instead.
		/// </summary>
		public const int MaxQueueItems = 10000;

		private readonly object syncObj = new object();
		private readonly string storageFile;

		public event EventHandler<AlertQueueFullEventArgs> AlertQueueFull;

		public GarsaviaAlertQueueDataAccess()
			: this(Path.Combine(LocalStorage.CommonDataFolder, "AlertQueue.json"))
		{
		}

		public GarsaviaAlertQueueDataAccess(string storageFile)
		{
			this.storageFile = storageFile;
		}

		public IReadOnlyList<AlertType> GetQueueTypes()
			=> Read(queues => queues.Where(q => q.Value.Any()).Select(q => q.Key).ToList());

		public void Upsert(AlertType queueType, AlertSubjectCompromisedUserData data)
			=> Change(queues =>
			{
				var queue = GetQueue(queues, queueType);
				queue.RemoveAll(x => x.Username == data.Username);
				queue.Add(data);
				return true;
			});

		public bool Add(AlertType queueType, AlertSubjectCompromisedUserData data)
		{
			var full = false;
			var added = Change(queues =>
			{
				var queue = GetQueue(queues, queueType);
				if (queue.Any(x => x.Username == data.Username))
					return false;
				if (queue.Count >= MaxQueueItems)
				{
					full = true;
					return false;
				}
				queue.Add(data);
				return true;
			});
			if (full)
				AlertQueueFull?.Invoke(this, new AlertQueueFullEventArgs());
			return added;
		}

		public AlertSubjectCompromisedUserData GetOneItem(AlertType queueType, string username)
			=> Read(queues => GetQueue(queues, queueType).FirstOrDefault(x => x.Username == username));

		public bool DeleteOneItem(AlertType queueType, string username)
			=> DeleteManyItems(queueType, new[] { username }) > 0;

		public int DeleteManyItems(AlertType queueType, IEnumerable<string> usernames)
		{
			var names = new HashSet<string>(usernames);
			var count = 0;
			Change(queues =>
			{
				count = GetQueue(queues, queueType).RemoveAll(x => names.Contains(x.Username));
				return count > 0;
			});
			return count;
		}

		public int CountQueueItems(AlertType queueType)
			=> Read(queues => GetQueue(queues, queueType).Count);

		public void EnumerateQueue(AlertType queueType, Func<AlertSubjectCompromisedUserData, bool> itemFound, CancellationToken cancelToken)
		{
			foreach (var item in Read(queues => GetQueue(queues, queueType).ToList()))
			{
				if (cancelToken.IsCancellationRequested || !itemFound(item))
					return;
			}
		}

		private static List<AlertSubjectCompromisedUserData> GetQueue(Dictionary<AlertType, List<AlertSubjectCompromisedUserData>> queues, AlertType queueType)
		{
			if (!queues.TryGetValue(queueType, out var queue))
				queues[queueType] = queue = new List<AlertSubjectCompromisedUserData>();
			return queue;
		}

		private T Read<T>(Func<Dictionary<AlertType, List<AlertSubjectCompromisedUserData>>, T> read)
		{
			lock (syncObj)
			{
				return read(Load());
			}
		}

		/// <summary>
		/// The file is written back only when the change reports that it changed something.
		/// </summary>
		private bool Change(Func<Dictionary<AlertType, List<AlertSubjectCompromisedUserData>>, bool> change)
		{
			lock (syncObj)
			{
				var queues = Load();
				if (!change(queues))
					return false;
				Directory.CreateDirectory(Path.GetDirectoryName(storageFile));
				File.WriteAllText(storageFile, JsonConvert.SerializeObject(queues, Formatting.Indented));
				return true;
			}
		}

		private Dictionary<AlertType, List<AlertSubjectCompromisedUserData>> Load()
			=> File.Exists(storageFile)
				? JsonConvert.DeserializeObject<Dictionary<AlertType, List<AlertSubjectCompromisedUserData>>>(File.ReadAllText(storageFile))
				: new Dictionary<AlertType, List<AlertSubjectCompromisedUserData>>();
	}
}
