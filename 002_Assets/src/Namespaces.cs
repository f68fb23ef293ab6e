// Namespaces that the game's files import but whose own content is not among the files: declared here
// so that those imports resolve. A type that comes back into one of them goes into its namespace block.
namespace Custom { }
namespace GameDBData { }
namespace UI { }
