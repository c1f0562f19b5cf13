// Stand-in for the OpenMcdf 2 name that src/ uses; OpenMcdf 2 is not served, OpenMcdf 3.3.0 does the work.
using System;

namespace OpenMcdf;

/// <summary>
/// Options of a compound file. They are accepted as they are: ShrinkCompoundFile writes the file
/// anew without free sectors.
/// </summary>
[Flags]
public enum CFSConfiguration
{
    SectorRecycle = 1,
    EraseFreeSectors = 2,
}
