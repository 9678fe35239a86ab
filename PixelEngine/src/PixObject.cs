/*
 * Base for the objects PixGame tracks, with empty virtual hooks for setup, per-frame update,
 * drawing, and being added to or removed from the game.
 */
namespace PixelEngine
{
    public class PixObject : IInitializable, IDrawable, IUpdateable
    {
        public virtual void Initialize()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Draw()
        {
        }

        public virtual void AddedToGame()
        {
        }

        public virtual void RemovedFromGame()
        {
        }
    }
}
