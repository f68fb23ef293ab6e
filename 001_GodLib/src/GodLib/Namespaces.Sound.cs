// The GodLib.Sound namespace that ingame_test imports but whose own content is not among the files: declared
// here so that the import resolves.
namespace GodLib.Sound { }
