// Stand-in for the OpenMcdf 2 name that src/ uses; OpenMcdf 2 is not served, OpenMcdf 3.3.0 does the work.
namespace OpenMcdf;

/// <summary>Major version of a new compound file: 3 has 512-byte sectors.</summary>
public enum CFSVersion
{
    Ver_3 = 3,
}
