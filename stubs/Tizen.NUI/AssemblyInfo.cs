// Stands in for the TV platform: the UI toolkit's internals that the TV toolkit (079) and its widget set (080) use.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tizen.TV.NUI")]
[assembly: InternalsVisibleTo("Tizen.TV.NUI.Component")]
