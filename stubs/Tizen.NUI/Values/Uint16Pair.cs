// Stands in for the TV platform: the UI toolkit's value type Uint16Pair, a plain value kept in memory.
using System;
using System.ComponentModel;

namespace Tizen.NUI
{
}
