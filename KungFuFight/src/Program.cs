/*
 * Builds the game, hosts it at 1280 by 720 with the virtual pad, then runs it.
 */
using PixelEngine;

namespace KungFuFight
{
    static class Program
    {
        static void Main()
        {
            KungFuGame game = new KungFuGame();
            XNAGame host = new XNAGame(game, 1280, 720, false);
            host.AddComponent(new Stubs.VirtualGamePad(host));
            game.Run();
        }
    }
}
