namespace ZalroLia.Abstract
{
    public interface ISaveablePage : IContentPage
    {
        /// <summary>
        /// Tells the host whether leaving the page would lose edits.
        /// </summary>
        bool HasUnsavedChanges { get; }

        /// <summary>
        /// If necessary, notifies the content of this page to save any changes so that those changes can be
        /// persisted to the underlying settings object.
        /// </summary>
        bool SaveChanges(bool wait = false);

        /// <summary>
        /// If necessary, notifies the content of this page to revert changes that might have been applied
        /// locally.
        /// </summary>
        void RevertChanges();
    }
}
