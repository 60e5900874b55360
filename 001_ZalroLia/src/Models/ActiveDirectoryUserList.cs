/*
 * Holds two lists of directory user records with a completeness flag and last update time; the
 * parameterless constructor is the one Json.NET uses when deserializing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models
{
    public class ActiveDirectoryUserList
    {
        public List<ActiveDirectoryUser> Items { get; set; } = new List<ActiveDirectoryUser>();
        public List<ActiveDirectoryUser> AllDomainUserItems { get; set; } = new List<ActiveDirectoryUser>();

        [JsonConstructor]
        public ActiveDirectoryUserList()
        {
        }

        /// <summary>
        /// Both lists start empty from their initializers, so a null argument leaves that list
        /// empty rather than null, and a non-null sequence has its elements added to it.
        /// </summary>
        public ActiveDirectoryUserList(bool isComplete, DateTime lastUpdate, IEnumerable<ActiveDirectoryUser> items,
            IEnumerable<ActiveDirectoryUser> allUserItems)
            : this()
        {
            IsComplete = isComplete;
            LastUpdate = lastUpdate;

            if (items != null)
            {
                Items.AddRange(items);
            }

            if (allUserItems != null)
            {
                AllDomainUserItems.AddRange(allUserItems);
            }
        }

        public DateTime LastUpdate { get; set; }
        public bool IsComplete { get; set; }
    }
}
