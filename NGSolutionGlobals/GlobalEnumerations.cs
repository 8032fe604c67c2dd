namespace NGSolutionGlobals
{
    public static class GlobalEnumerations
    {
    }
}
