// The GodLib.CommonData namespace that LocalizeTest imports but whose own content is not among the files:
// declared here so that the import resolves.
namespace GodLib.CommonData { }
