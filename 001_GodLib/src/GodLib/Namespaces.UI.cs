// The GodLib.UI namespace that the skill card screens import (as the alias UI) but whose own content is not
// among the files: declared here so that those imports resolve.
namespace GodLib.UI { }
