// GodLib namespaces that the game's files import but whose own content is not among the files:
// declared here so that those imports resolve.
namespace GodLib.JsonUtil { }
