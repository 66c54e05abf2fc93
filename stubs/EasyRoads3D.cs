// Stand-in for the road builder plug-in (EasyRoads3D): the game only imports its namespace and uses
// nothing from it. A namespace must hold a type to exist, so this placeholder is that type; it does
// nothing.
namespace EasyRoads3D
{
    public class EasyRoads3DPlaceholder
    {
    }
}
