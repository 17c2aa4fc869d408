// The using lines of the document name these namespaces, and nothing in them is used here.
// They are declared empty so that those lines resolve (an empty namespace resolves a using only
// inside its own assembly); the docking library that owns the last three is not served here.
namespace ReflectionStudio.Core.Controllers { }
namespace ReflectionStudio.Core.GlobalData { }
namespace ReflectionStudio.Core.Security { }
namespace ReflectionStudio.Core.UserGroup { }
namespace ReflectionStudio.Core.Helpers { }
namespace ReflectionStudio.Components.Inputs { }
namespace ReflectionStudio.Components.Outputs { }
namespace ReflectionStudio.Components.QueryResults { }
namespace ReflectionStudio.Components.Layouts { }
namespace ReflectionStudio.Components.Shell.Properties { }
namespace ReflectionStudio.Controls.Frameworks { }
namespace ReflectionStudio.Bootstrap { }
namespace AvalonDock { }
namespace Xceed.Wpf.AvalonDock { }
namespace Xceed.Wpf.AvalonDock.Layout { }
