// Stand-in for the Mono.Android namespaces the program names in its usings but takes nothing from. A namespace
// with no type is only known to the compilation that declares it, so this file is compiled into the program.
namespace Android.Content.Res { }
namespace Android.Graphics { }
namespace Android.Preferences { }
namespace Android.Provider { }
namespace Android.Views { }
namespace Android.Widget { }
