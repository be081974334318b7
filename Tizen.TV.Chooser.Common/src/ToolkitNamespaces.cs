// The TV toolkit's (079/080) older namespaces that the chooser's files name in their usings; their types are all in
// Tizen.TV.NUI now, so the namespaces hold nothing.
namespace Tizen.TV.NUI.GraphicsView.Renderer { }
namespace Tizen.TV.NUI.Components { }
namespace Tizen.TV.NUI.Component { }
namespace Tizen.TV.NUI.MVP { }
