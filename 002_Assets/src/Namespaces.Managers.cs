// Namespaces that the game's files import but whose own content is not among the files: declared here so
// that those imports resolve. GameMessage / GameMessage.Private: TestF12, CompleteItemManager,
// CompleteSceneMessage. GameContentsDefine: Class_Change_Notification_Popup (ContentOpenEventManager, which
// it names from there, is in the global namespace as its other callers name it).
namespace GameMessage { }
namespace GameMessage.Private { }
namespace GameContentsDefine { }
