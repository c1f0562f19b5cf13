// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
namespace M3DToolBox.Impl.DIALux;

/// <summary>The rotation range of one joint axis.</summary>
public class AxisData
{
    public bool IsRotatable { get; set; }
    public double Min { get; set; }
    public double Max { get; set; }
    public double Step { get; set; }
    public double Default { get; set; }
}
