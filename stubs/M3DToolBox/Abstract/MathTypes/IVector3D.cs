// Stand-in for the maker's 3D toolbox (M3DToolBox), written from the calls in src/; not the real library.
namespace M3DToolBox.Abstract.MathTypes;

public interface IVector3D
{
    double X { get; set; }
    double Y { get; set; }
    double Z { get; set; }
}
