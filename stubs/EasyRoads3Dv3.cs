// Stand-in for the EasyRoads3D road tool: the scripts only name its namespace.
namespace EasyRoads3Dv3 { }
