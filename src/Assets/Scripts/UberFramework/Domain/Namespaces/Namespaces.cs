namespace PriveLio.Extension { }
namespace PriveLio.GameStructure { }
namespace PriveLio.Geometry { }
namespace PriveLio.UI { }
