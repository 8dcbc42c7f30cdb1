// Stand-in for outside namespaces that the game's files only import (no type of theirs is used): empty
// declarations so the `using` lines resolve. Fungus, A* Pathfinding, MoreMountains (Tools, Feedbacks),
// GameDataEditor, B83 GIF, BodyPartsColor, MFramework, Pritatia, DarkTest, Master Audio (DarkTonic),
// SimpleJSON, and LuaInterface (NLua's old name; the game uses NLua itself).
namespace Fungus { }
namespace Pathfinding { }
namespace MoreMountains.Tools { }
namespace MoreMountains.Feedbacks { }
namespace GameDataEditor { }
namespace B83.Image.GIF { }
namespace BodyPartsColor { }
namespace BodyPartsColor.UI { }
namespace BodyPartsColor.Data { }
namespace MFramework { }
namespace Pritatia { }
namespace DarkTest.Factories { }
namespace DarkTonic.MasterAudio { }
namespace SimpleJSON { }
namespace LuaInterface { }
