/*
 * Internal enumeration with two values, 0 and 1, naming two formats.
 */
namespace GalsaVan.Calbeto;

internal enum AssemblyNameFormat
{
    ASSEMBLYNAME_FORMAT_1 = 0,
    ASSEMBLYNAME_FORMAT_2 = 1,
}
