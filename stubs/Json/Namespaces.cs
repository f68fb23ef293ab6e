// Stand-in of the JSON libraries LitJson, MiniJSON and Boomlagoon.JSON: the game's files only import
// these namespaces (`using LitJson;`, `using MiniJSON;`, `using Boomlagoon.JSON;`) and call none of their
// types, so each namespace holds one internal marker that makes it exist.
namespace LitJson
{
	internal static class NamespaceMarker { }
}

namespace MiniJSON
{
	internal static class NamespaceMarker { }
}

namespace Boomlagoon.JSON
{
	internal static class NamespaceMarker { }
}
