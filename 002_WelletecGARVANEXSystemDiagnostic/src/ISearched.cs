/*
 * Declares the search contract that views implement to find and show matches.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public interface ISearched
    {
        SearchResultContainer GetSearchResultData(string text);
        void Reflect(SearchResultRow row, string text);
    }
}
