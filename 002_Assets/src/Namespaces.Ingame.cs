// Namespaces that the ingame_main pieces import but whose own content is not among the files: declared here so
// that those imports resolve. URLDefines: main/ingame_main.cs; DataStructs, SocketLib:
// Assets/Scripts/GameEntry/CommonObject/IngameObject/ingame_main.cs; Join: Assets/Scripts/ingame_main.cs.
namespace URLDefines { }
namespace DataStructs { }
namespace SocketLib { }
namespace Join { }
