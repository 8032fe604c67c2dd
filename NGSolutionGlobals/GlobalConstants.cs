/*
 * Holds the search bar's default text as a compile-time constant.
 */
namespace NGSolutionGlobals
{
    public static class GlobalConstants
    {
        public const string SEARCH_BAR_DEFAULT_STRING = "Search parameters";
    }
}
