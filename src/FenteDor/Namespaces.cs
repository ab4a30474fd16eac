/*
 * Namespaces that game files import but whose types they do not use yet.
 */
namespace FenteDor.Unit.Weapon { }
namespace FenteDor.Unit.Skill { }
namespace FenteDor.Unit.Player { }
namespace FenteDor.Buff { }
namespace FenteDor.ELOSystem { }
namespace FenteDor.ConfigTable { }
namespace FenteDor.Command { }
namespace FenteDor.ResInfo { }
namespace FenteDor.Audio { }
