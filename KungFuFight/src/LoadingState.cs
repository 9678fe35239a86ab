/*
 * Boot state that checks every update whether storage is resolved. Once it is, it reads save data,
 * refreshes the trial-dependent main menu UI, plays a gong and switches to MainMenu.
 */
using PixelEngine;

namespace KungFuFight
{
    public class LoadingState : PixGameState
    {
        public override void Start()
        {
            base.Start();
        }

        public override void Update(float msElapsed)
        {
            base.Update(msElapsed);

            if (PixGame.Instance.StorageIsResolved)
            {
                // Save data is read before the menu is refreshed and shown.
                KungFuGame.Instance.ReadSaveData();
                KungFuGame.Instance.MainMenu.UpdateTrialSensitiveUI();
                PixGame.Instance.PlaySound("Gong");
                PixGame.Instance.SetGameState("MainMenu");
            }
        }
    }
}
