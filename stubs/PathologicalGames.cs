// Stand-in for the PathologicalGames pooling library (namespace PathologicalGames). The game
// imports the namespace but calls nothing in it, so it holds only the pool registry type.
namespace PathologicalGames
{
    public static class PoolManager { }
}
