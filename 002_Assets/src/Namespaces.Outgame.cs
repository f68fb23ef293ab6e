// Namespaces that the outgame screens import (the ranking popups, the winning streaks popups, the skill card
// screens) but whose own content is not among the files: declared here so that those imports resolve.
namespace DataTable { }
namespace Defines { }
namespace ResultEvent { }
namespace Shared { }
namespace Soap { }
