// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
using M3DToolBox.Abstract.MathTypes;

namespace M3DToolBox.Impl.MathTypes;

public class Vector3D : IVector3D
{
    public Vector3D(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}
