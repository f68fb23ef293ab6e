// Namespaces that the ingame_main pieces import but whose own content is not among the files: declared here so
// that those imports resolve. URLDefines: main/ingame_main.Lifecycle.cs; DataStructs, SocketLib:
// Assets/Scripts/GameEntry/CommonObject/IngameObject/ingame_main.TollsAndEmoticons.cs; Join: Assets/Scripts/ingame_main.GamePacketLoop.cs.
namespace URLDefines { }
namespace DataStructs { }
namespace SocketLib { }
namespace Join { }
