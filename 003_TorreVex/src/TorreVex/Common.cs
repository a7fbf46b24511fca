/*
 * Holds one ProReportMsg instance that the whole program shares through a static field.
 */
namespace TorreVex
{
    /// <summary>
    /// Created once, before the class is first used; the field is public and not readonly, so any
    /// code can replace or change the shared object.
    /// </summary>
    public static class Common { public static ProReportMsg CopyMsg = new ProReportMsg(); }

}
