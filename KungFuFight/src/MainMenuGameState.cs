/*
 * Main menu state that shows the gamer display and outline box after the shared menu setup.
 */
using PixelEngine;

namespace KungFuFight
{
    public class MainMenuGameState : MenuGameState
    {
        public MainMenuGameState(UIElement element) : base(element) { }

        public override void Start()
        {
            base.Start();
            KungFuGame game = KungFuGame.Instance;
            game.GamerDisplay.Visible = true;
            
            game.OutlineBox.Visible = true;
        }
    }
}
