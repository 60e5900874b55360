/*
 * Declares a contract for a dockable reporting page that loads its reports for a chosen data type.
 */
namespace ZalroLia.Abstract.UIViews
{
    public interface IReportingPageView : IBaseDockablePageContent
    {
        int DataTypeToDisplay { get; }
        void LoadReport();
        void LoadCompromisedUsersReport();
    }
}
