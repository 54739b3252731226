/*
 * Plain data holder with four settable string properties and no logic, defaults or validation.
 */
namespace GalsaVan.Protos
{
    public class OneAssembly
    {
        public string FullFileName { get; set; }
        public string IdBreadcrumbsNames { get; set; }
        public string ParentIdBreadcrumbsNames { get; set; }
        public string Name { get; set; }
    }
}
