// The GodLib.Scene namespace that TestF12 and CompleteSceneMessage import but whose own content is not among
// the files: declared here so that those imports resolve.
namespace GodLib.Scene { }
