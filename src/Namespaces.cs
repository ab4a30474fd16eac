/*
 * Namespaces the scripts name in a using directive but take no type from.
 */
namespace MetaCore.Net { }
namespace LobbyProto { }
