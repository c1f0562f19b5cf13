// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using M3DToolBox.Impl.DIALux;

namespace M3DToolBox.Abstract.DIALux;

/// <summary>The rotate parameters of a data item, one entry per axis.</summary>
public interface IUldDataItemRotateParams
{
    AxisData[] AxisParams { get; }
}
