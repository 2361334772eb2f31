// Stand-in for third-party namespaces that src imports but takes nothing from: FullInspector (the Full
// Inspector editor plugin), Stuff and Base.Enums (helper libraries of the original project).
namespace FullInspector { }
namespace Stuff { }
namespace Base.Enums { }
