// Stand-in for the OpenMcdf 2 name that src/ uses; OpenMcdf 2 is not served, OpenMcdf 3.3.0 does the work.
using System;

namespace OpenMcdf;

/// <summary>
/// Options of a compound file. OpenMcdf 3 always reuses free sectors, and ShrinkCompoundFile drops
/// the free ones, so both flags are accepted as they are.
/// </summary>
[Flags]
public enum CFSConfiguration
{
    SectorRecycle = 1,
    EraseFreeSectors = 2,
}
