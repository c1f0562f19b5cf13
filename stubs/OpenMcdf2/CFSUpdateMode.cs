// Stand-in for the OpenMcdf 2 name that src/ uses; OpenMcdf 2 is not served, OpenMcdf 3.3.0 does the work.
namespace OpenMcdf;

/// <summary>How a compound file opened on a stream is used.</summary>
public enum CFSUpdateMode
{
    Update,
}
