using System;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;

namespace PixelEngine
{
    /// <summary>
    /// Central engine object: owns the loaded assets, the object list, collision groups, the game
    /// state stack and the camera, and forwards drawing, audio and storage to the XNA host.
    /// </summary>
    public class PixGame
    {
        // Singleton instance of the game.  There can only be one.
        private static PixGame instance;
        public static PixGame Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Shared across the engine and reached through the class rather than the instance; Random
        /// is created in the constructor and InputManager in Initialize, so InputManager is null
        /// until Initialize runs.
        /// </summary>
        public static PixRandom Random;
        public static PixInputManager InputManager;
        private int screenWidth;                // Width of the screen
        private int screenHeight;               // Height of the screen
        private XNAGame gameHost;
        private float cameraX;                  // X-coordinate of the upper left corner of the display
        private float cameraDX;                 // Change in the X-coordinate of the upper left corner of the display
        private float cameraY;                  // Y-coordinate of the upper left corner of the display
        private float cameraDY;                 // Change in the Y-coordinate of the upper left corner of the display
        private PixFont defaultFont;

        private Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        private Dictionary<string, PixSound> sounds = new Dictionary<string, PixSound>();
        private Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
        private Dictionary<string, ThreadSafeList<PixCollidableObject>> collisionGroups =
            new Dictionary<string, ThreadSafeList<PixCollidableObject>>();
        private ThreadSafeList<PixObject> objects = new ThreadSafeList<PixObject>();
        private float msElapsed;
        private bool paused = false;
        private Color backgroundColor = Color.Black;
        private PixImage singleWhitePixelImage;
        private PixUI userInterface;

        private Dictionary<string, PixGameState> gameStates = new Dictionary<string, PixGameState>();
        private Stack<string> gameStateStack = new Stack<string>();
        private PixGameState currentGameState;
        private PixGameState transitionGameState;
        private string currentGameStateName;

        private StorageManager storageManager;

        public XNAGame GameHost
        {
            get { return gameHost; }
        }

        public bool IsTrialMode
        {
            get { return gameHost.IsTrialMode; }
        }

        public float CameraX
        {
            get { return cameraX; }
            set { cameraX = value; }
        }
        public float CameraDX
        {
            get { return cameraDX; }
            set { cameraDX = value; }
        }
        public float CameraY
        {
            get { return cameraY; }
            set { cameraY = value; }
        }
        public float CameraDY
        {
            get { return cameraDY; }
            set { cameraDY = value; }
        }

        public int ScreenWidth
        {
            get { return screenWidth; }
        }

        public int ScreenHeight
        {
            get { return screenHeight; }
        }

        public PixUI UserInterface
        {
            get { return userInterface; }
        }

        public PixFont DefaultFont
        {
            get { return defaultFont; }
            set { defaultFont = value; }
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public PixImage SingleWhitePixelImage
        {
            get { return singleWhitePixelImage; }
        }

        public float MsElapsed
        {
            get { return msElapsed; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public bool RumbleEnabled
        {
            get { return InputManager.RumbleEnabled; }
            set { InputManager.RumbleEnabled = value; }
        }

        public float MasterVolume
        {
            get { return gameHost.MasterVolume; }
            set { gameHost.MasterVolume = value; }
        }

        public string CurrentGameState
        {
            get { return currentGameStateName; }
        }

        private float msPerFrame;

        /// <summary>
        /// Constructing a PixGame replaces the singleton, so only the most recently constructed
        /// instance is reachable through Instance.
        /// </summary>
        public PixGame(int screenWidth, int screenHeight)
        {
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            instance = this;
            Random = new PixRandom();
            // Fixed timestep of one sixtieth of a second (1000 / 60 = 16.67 ms); Update uses this
            // in place of the elapsed time it is passed.
            msPerFrame = 16.666666f;
        }

        public void SetGameHost(XNAGame gameHost)
        {
            this.gameHost = gameHost;
        }

        /// <summary>
        /// Must run before the first Update, which uses storageManager, InputManager and
        /// userInterface without null checks.
        /// </summary>
        public virtual void Initialize()
        {
            storageManager = new StorageManager();
            InputManager = new PixInputManager();
            // The UI area leaves a 5% margin on each side: for an 800-pixel-wide screen it starts
            // at x = 40 and is 720 wide.
            userInterface = new PixUI(screenWidth * 0.05f, 0, screenWidth * 0.9f, screenHeight);
            MasterVolume = 0.7f;
        }

        public virtual void LoadContent()
        {
            singleWhitePixelImage = PixImageGen.CreateSinglePixelImage(Color.White);
        }

        public virtual void Run()
        {
            gameHost.Run();
        }

        public void PauseGame()
        {
            paused = true;
        }

        public void ResumeGame()
        {
            paused = false;

            // Hack: In practice, PauseGame and ResumeGame were often called for button presses,
            // which wreaked havoc with the input manager.  Clearing the input state here 
            // was a unified way to avoid this problem.
            InputManager.ClearPressed();
        }

        /// <summary>
        /// Adding a state under an existing name replaces the earlier one; the state's Name is
        /// overwritten to match the key.
        /// </summary>
        public void AddGameState(string name, PixGameState gameState)
        {
            gameState.Name = name;
            gameStates[name] = gameState;
        }

        public PixGameState GetGameState(string name)
        {
            return gameStates[name];
        }

        public void SetGameState(string name)
        {
            SetGameState(name, true, true);
        }

        public void SetGameState(string name, bool stopPrevious, bool startNew)
        {
            SetGameState(gameStates[name], stopPrevious, startNew);
        }

        /// <summary>
        /// With stopPrevious the outgoing state keeps running its transition until Update sees it
        /// finish, and only one can be in transition at a time: an older transition is stopped at
        /// once. Without stopPrevious the outgoing state is only marked Suspended.
        /// </summary>
        public void SetGameState(PixGameState state, bool stopPrevious, bool startNew)
        {
            // The name is taken from the state itself, so it matches the key only if the state was
            // added with AddGameState.
            currentGameStateName = state.Name;

            if (currentGameState != null)
            {
                if (stopPrevious)
                {
                    currentGameState.BeginTransition();
                    if (transitionGameState != null)
                        transitionGameState.Stop();
                    transitionGameState = currentGameState;
                }
                else
                {
                    currentGameState.Suspended = true;
                }
            }

            currentGameState = state;
            // Cleared here so a state resumed by PopGameState is no longer reported as suspended.
            currentGameState.Suspended = false;
            if (startNew)
                currentGameState.Start();
        }

        public void PushGameState(string name)
        {
            PushGameState(name, true, null);
        }

        public void PushGameState(string name, bool stopPrevious)
        {
            PushGameState(name, stopPrevious, null);
        }

        /// <summary>
        /// The resume action is stored on the outgoing state and run by PopGameState just before
        /// that state becomes current again. Nothing is pushed when there is no current state, so
        /// the first state cannot be popped back to.
        /// </summary>
        public void PushGameState(string name, bool stopPrevious, Action resumeAction)
        {
            if (currentGameState != null)
            {
                currentGameState.ResumeAction = resumeAction;
                gameStateStack.Push(currentGameStateName);
            }
            SetGameState(name, stopPrevious, true);
        }

        /// <summary>
        /// Popping an empty stack does nothing. A state that was suspended, rather than stopped,
        /// when pushed over is not restarted, so it carries on from where it was.
        /// </summary>
        public void PopGameState()
        {
            if (gameStateStack.Count > 0)
            {
                PixGameState state = gameStates[gameStateStack.Pop()];
                if (state.ResumeAction != null)
                    state.ResumeAction();
                // !state.Suspended is read before SetGameState clears the flag.
                SetGameState(state, true, !state.Suspended);
            }
        }

        /// <summary>
        /// Adding an image under an existing name replaces the stored one; GetImage throws
        /// KeyNotFoundException for a name never added.
        /// </summary>
        public PixImage AddImage(string imageName, string imagePath)
        {
            PixImage image = gameHost.LoadImage(imageName, imagePath);
            images[imageName] = image;
            return image;
        }

        public PixImage GetImage(string imageName)
        {
            return images[imageName];
        }

        public PixSound AddSound(string soundName, string soundPath)
        {
            PixSound sound = gameHost.LoadSound(soundName, soundPath);
            sounds[soundName] = sound;
            return sound;
        }

        /* 
         * One-shot playback.  If you plan to play the same sound with the same properties
         * multiple times in a short period, this may result in the same sound overlapping it
         * self repeatedly, which is often a problem for sound effects.
         */
        public void PlaySound(string soundName)
        {
            sounds[soundName].Play();
        }

        /*
         * Starts an instance of a sound, which can then modified at run time in various
         * ways. In particular, you may wish to loop the sound, control the volume,
         * change the pitch, vary the left-right speaker balance, and stop the sound.
         */
        public PixSoundInstance StartSound(string soundName, bool loop)
        {
            PixSoundInstance soundInstance = sounds[soundName].CreateInstance();
            soundInstance.Play(loop);
            return soundInstance;
        }

        public PixFont AddFont(string fontName, string fontPath)
        {
            PixFont font = gameHost.LoadFont(fontName, fontPath);
            fonts[fontName] = font;
            return font;
        }

        public PixFont GetFont(string fontName)
        {
            return fonts[fontName];
        }

        /// <summary>
        /// Objects are kept in insertion order, which is the order they are updated and drawn each
        /// frame.
        /// </summary>
        public void AddObject(PixObject obj)
        {
            objects.AddLast(obj);
            obj.AddedToGame();
        }

        public void RemoveObject(PixObject obj)
        {
            objects.Remove(obj);
            obj.RemovedFromGame();
        }

        /// <summary>
        /// Each object is told it was removed before the list is cleared, so collidable objects can
        /// unregister from their groups.
        /// </summary>
        public void RemoveAllObjects()
        {
            foreach (PixObject obj in objects)
                obj.RemovedFromGame();
            objects.Clear();
        }

        /// <summary>
        /// Groups are created on first registration, keyed by the entity's current CollisionGroup,
        /// which must not be null because it is used as a dictionary key.
        /// </summary>
        public void RegisterForCollisions(PixCollidableObject entity)
        {
            ThreadSafeList<PixCollidableObject> group = null;
            if (!collisionGroups.TryGetValue(entity.CollisionGroup, out group))
            {
                group = new ThreadSafeList<PixCollidableObject>();
                collisionGroups[entity.CollisionGroup] = group;
            }
            group.AddLast(entity);
        }

        /// <summary>
        /// Uses the entity's current group, so the group must not be changed between registering
        /// and unregistering, or the wrong list is searched or the key is missing.
        /// </summary>
        public void UnregisterForCollisions(PixCollidableObject entity)
        {
            collisionGroups[entity.CollisionGroup].Remove(entity);
        }

        public void Exit()
        {
            gameHost.Exit();
        }

        public virtual void Exiting()
        {
        }

        public virtual void UserSignedIn()
        {
        }

        public virtual void UserSignedOut()
        {
        }

        // LostControl, RegainedControl, PurchaseGame and GamePurchased are based on
        // IsTrialMode for the GameHost.
        // PurchaseGame is called by the UI when the game buy button gets pushed.
        public virtual void LostControl()
        {
            PauseGame();
        }
        public virtual void RegainedControl()
        {
            ResumeGame();
        }
        public virtual void GamePurchased()
        {
        }
        public void PurchaseGame()
        {
            gameHost.PurchaseGame();
        }

        /// <summary>
        /// Order matters: input and the UI still update while paused, and a running state
        /// transition keeps advancing, so menus and fades work during a pause; the camera, current
        /// state and objects stop.
        /// </summary>
        public virtual void Update(float msElapsed)
        {
            // The parameter is discarded; every frame advances by exactly msPerFrame whatever real
            // time passed.
            msElapsed = msPerFrame;

            storageManager.Update(msElapsed);

            InputManager.Update(msElapsed);

            userInterface.Update(msElapsed);

            // A transition runs until UpdateTransitionInternal returns false, then the outgoing
            // state is stopped and released.
            if (transitionGameState != null)
            {
                if (!transitionGameState.UpdateTransitionInternal(msElapsed))
                {
                    transitionGameState.Stop();
                    transitionGameState = null;
                }
            }

            if (paused)
                return;

            // MsElapsed keeps the value of the last unpaused frame while the game is paused.
            this.msElapsed = msElapsed;

            // Update the screen
            cameraX += cameraDX;
            cameraY += cameraDY;

            // Update the current state

            if (currentGameState != null)
            {
                currentGameState.Update(msElapsed);
            }

            // Update each of our game objects
            foreach (PixObject obj in objects)
            {
                obj.Update();
            }
        }

        // Return the closest object in the collisionGroup to the entity, but only if it is within
        // maxDistance of the entity.  Otherwise return null.
        public PixCollidableObject FindClosest(PixCollidableObject entity, string collisionGroup, float maxDistance)
        {
            if (!collisionGroups.ContainsKey(collisionGroup)) return null;
            PixCollidableObject closest = null;
            foreach (PixCollidableObject other in collisionGroups[collisionGroup])
            {
                float distance = entity.GetDistance(other);
                if (distance < maxDistance)
                {
                    maxDistance = distance;
                    closest = other;
                }
            }
            return closest;
        }

        /// <summary>
        /// Returns the first colliding member in registration order, not the closest. An unknown
        /// group gives null rather than an exception.
        /// </summary>
        public PixCollidableObject CheckCollision(PixCollidableObject entity, string collisionGroup)
        {
            if (!collisionGroups.ContainsKey(collisionGroup)) return null;
            foreach (PixCollidableObject other in collisionGroups[collisionGroup])
            {
                if (CheckCollision(entity, other))
                    return other;
            }
            return null;
        }

        /// <summary>
        /// Tests the entity with the mask passed in instead of its own, against each member's own
        /// mask, so both masks must be non-null.
        /// </summary>
        public PixCollidableObject CheckCollision(PixCollidableObject entity, PixMask mask, string collisionGroup)
        {
            if (!collisionGroups.ContainsKey(collisionGroup)) return null;
            foreach (PixCollidableObject other in collisionGroups[collisionGroup])
            {
                if (CheckCollision(entity, mask, other, other.Mask))
                    return other;
            }
            return null;
        }

        /// <summary>
        /// Tests the bounding boxes first. Pixel tests run only where a mask exists; an object
        /// without a mask counts as solid over its whole box. Two maskless objects collide whenever
        /// their boxes overlap.
        /// </summary>
        public bool CheckCollision(PixCollidableObject entity1, PixCollidableObject entity2)
        {
            if (!(entity1.CollisionEnabled && entity2.CollisionEnabled)) return false;
            if (entity1.BoundingBox.Intersects(entity2.BoundingBox))
            {
                if (entity1.Mask != null)
                {
                    if (entity2.Mask != null)
                    {
                        return IntersectPixels(entity1.BoundingBox, entity1.Mask, entity2.BoundingBox, entity2.Mask);
                    }
                    else
                    {
                        return IntersectPixels(entity1.BoundingBox, entity1.Mask, entity2.BoundingBox);
                    }
                }
                else
                {
                    if (entity2.Mask != null)
                    {
                        return IntersectPixels(entity2.BoundingBox, entity2.Mask, entity1.BoundingBox);
                    }
                    else
                        return true;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Same as the two-entity check, but uses the masks passed in in place of the entities'
        /// own; neither may be null.
        /// </summary>
        public bool CheckCollision(PixCollidableObject entity1, PixMask mask1, PixCollidableObject entity2, PixMask mask2)
        {
            if (!(entity1.CollisionEnabled && entity2.CollisionEnabled)) return false;
            if (entity1.BoundingBox.Intersects(entity2.BoundingBox))
            {
                return IntersectPixels(entity1.BoundingBox, mask1, entity2.BoundingBox, mask2);
            }
            else
                return false;
        }

        // Determines if there is overlap of the solid mask pixels between two
        // sprites.
        public bool IntersectPixels(Rectangle rectangleA, PixMask maskA,
                                    Rectangle rectangleB, PixMask maskB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of both pixels at this point
                    Color colorA = maskA.MaskData[x - rectangleA.Left + maskA.MaskOffsetX + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];
                    Color colorB = maskB.MaskData[x - rectangleB.Left + maskB.MaskOffsetX + (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan];

                    // If both pixels are fully opaque,
                    // then an intersection has been found
                    if (colorA.A == 255 && colorB.A == 255)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks one masked rectangle against a solid rectangle: any opaque mask pixel inside the
        /// overlap is a hit.
        /// </summary>
        public bool IntersectPixels(Rectangle rectangleA, PixMask maskA,
                            Rectangle rectangleB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of the mask pixel at this point
                    Color colorA = maskA.MaskData[x - rectangleA.Left + maskA.MaskOffsetX + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];

                    // If the pixel is fully opaque,
                    // then an intersection has been found
                    if (colorA.A == 255)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Determines if there is overlap of the solid mask pixels with a circle.
        public bool CircleIntersectsPixels(float circleX, float circleY, float radius,
                                           Rectangle rectangle, PixMask mask)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max((int)(circleY - radius), rectangle.Top);
            int bottom = Math.Min((int)(circleY + radius), rectangle.Bottom);
            int left = Math.Max((int)(circleX - radius), rectangle.Left);
            int right = Math.Min((int)(circleX + radius), rectangle.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of the mask pixel at this point
                    Color color = mask.MaskData[x - rectangle.Left + mask.MaskOffsetX + (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan];

                    // If the pixel is fully opaque and inside the circle,
                    // then an intersection has been found
                    if (color.A == 255 && (float)Math.Sqrt((x + 0.5f - circleX) * (x + 0.5f - circleX) + (y + 0.5f - circleY) * (y + 0.5f - circleY)) < radius)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Averages the centres of the pixels where both masks are opaque; both entities must have
        /// masks.
        /// </summary>
        public void GetIntersectionCenter(
            PixEntity entity1, PixEntity entity2, out float centerX, out float centerY)
        {
            GetIntersectionCenter(entity1.BoundingBox, entity1.Mask,
                                  entity2.BoundingBox, entity2.Mask, out centerX, out centerY);
        }

        /// <summary>
        /// If no pixels overlap, numPixels stays 0 and both outputs become 0 / 0, which is NaN for
        /// floats; this method does not throw.
        /// </summary>
        public void GetIntersectionCenter(
            Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, PixMask maskB, out float centerX, out float centerY)
        {
            centerX = 0;
            centerY = 0;
            int numPixels = 0;
            AccumulateIntersectionCenter(rectangleA, maskA, rectangleB, maskB, ref centerX, ref centerY, ref numPixels);
            centerX /= numPixels;
            centerY /= numPixels;
        }

        /// <summary>
        /// Adds to the running totals instead of resetting them, so several mask pairs can be
        /// combined before one division by numPixels.
        /// </summary>
        public void AccumulateIntersectionCenter(
            Rectangle rectangleA, PixMask maskA,
            Rectangle rectangleB, PixMask maskB, ref float centerX, ref float centerY, ref int numPixels)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of both pixels at this point
                    Color colorA = maskA.MaskData[x - rectangleA.Left + maskA.MaskOffsetX + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan];
                    Color colorB = maskB.MaskData[x - rectangleB.Left + maskB.MaskOffsetX + (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan];

                    // If both pixels are fully opaque,
                    // then an intersection has been found
                    if (colorA.A == 255 && colorB.A == 255)
                    {
                        centerX += x + 0.5f;
                        centerY += y + 0.5f;
                        numPixels++;
                    }
                }
            }
        }

        /// <summary>
        /// Same pixel selection as CircleIntersectsPixels, but averages every matching pixel
        /// centre. Throws when no opaque pixel lies inside the circle, so call it only after
        /// CircleIntersectsPixels returned true.
        /// </summary>
        public void GetCircleIntersectionCenter(float circleX, float circleY, float radius,
                                           Rectangle rectangle, PixMask mask, out float centerX, out float centerY)
        {
            centerX = 0;
            centerY = 0;
            int numPixels = 0;
            // Find the bounds of the rectangle intersection
            int top = Math.Max((int)(circleY - radius), rectangle.Top);
            int bottom = Math.Min((int)(circleY + radius), rectangle.Bottom);
            int left = Math.Max((int)(circleX - radius), rectangle.Left);
            int right = Math.Min((int)(circleX + radius), rectangle.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of the mask pixel at this point
                    Color color = mask.MaskData[x - rectangle.Left + mask.MaskOffsetX + (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan];

                    // If the pixel is fully opaque and inside the circle,
                    // then an intersection has been found
                    if (color.A == 255 && (float)Math.Sqrt((x + 0.5f - circleX) * (x + 0.5f - circleX) + (y + 0.5f - circleY) * (y + 0.5f - circleY)) < radius)
                    {
                        centerX += x + 0.5f;
                        centerY += y + 0.5f;
                        numPixels++;
                    }
                }
            }
            if (numPixels == 0) throw new Exception();
            centerX /= numPixels;
            centerY /= numPixels;
        }

        /* Hardware clear the back buffer to the specified color */
        public void ClearScreen(Color color)
        {
            gameHost.ClearScreen(color);
        }

        /* Hardware clear the depth buffer, so the next thing drawn will always be on top regardless
         * of the depth value, which is normally a good idea after drawing the game and before drawing
         * the UI.
         */
        public void ClearDepth()
        {
            gameHost.ClearDepth();
        }

        // Main draw function for the game.  Once we have drawn the images, switch to the
        // closest to camera depth buffer for the UI.
        public virtual void Draw()
        {
            gameHost.ClearScreen(backgroundColor);
            gameHost.BeginDrawImages(true);
            DrawImages();
            gameHost.EndDrawImages();
            ClearDepth();
            gameHost.BeginDrawImages(false);
            userInterface.Draw();
            gameHost.EndDrawImages();
        }

        public virtual void DrawImages()
        {
            foreach (PixObject obj in objects)
            {
                obj.Draw();
            }
        }

        /// <summary>
        /// These overloads move world coordinates into screen space by subtracting the camera
        /// position. The Absolute versions draw at screen coordinates and ignore the camera.
        /// </summary>
        internal void DrawImage(PixImage image, float x, float y, float depth)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, Color.White);
        }

        internal void DrawImage(PixImage image, float x, float y, float depth, Color color)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, color);
        }

        internal void DrawImage(PixImage image, float x, float y, float depth, Color color, float scale)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, color, scale);
        }

        /// <summary>
        /// This overload passes destRect through without the camera offset, unlike the other
        /// non-Absolute overloads.
        /// </summary>
        internal void DrawImage(PixImage image, float depth, ref Rectangle destRect, Color color)
        {
            gameHost.DrawImage(image, depth, ref destRect, color);
        }

        internal void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, ref srcRect, Color.White);
        }

        internal void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, ref srcRect, color);
        }

        internal void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color, float scale)
        {
            gameHost.DrawImage(image, x - CameraX, y - CameraY, depth, ref srcRect, color, scale);
        }

        /// <summary>
        /// Works on a copy, so the caller's destRect is not moved by the camera. The camera offset
        /// is truncated to whole pixels here.
        /// </summary>
        internal void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect)
        {
            Rectangle localDestRect = destRect;
            localDestRect.X -= (int)CameraX;
            localDestRect.Y -= (int)CameraY;
            gameHost.DrawImage(image, depth, ref srcRect, ref localDestRect, Color.White);
        }


        internal void DrawImageAbsolute(PixImage image, float x, float y, float depth, Color color)
        {
            gameHost.DrawImage(image, x, y, depth, color);
        }

        internal void DrawImageAbsolute(PixImage image, float x, float y, float depth, Color color, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, color, scale);
        }

        internal void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color)
        {
            gameHost.DrawImage(image, x, y, depth, ref srcRect, color);
        }

        internal void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color, float scale)
        {
            gameHost.DrawImage(image, x, y, depth, ref srcRect, color, scale);
        }

        internal void DrawImageAbsolute(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, Color color)
        {
            gameHost.DrawImage(image, depth, ref srcRect, ref destRect, color);
        }

        internal void DrawText(StringBuilder text, PixFont font, float x, float y, float depth, Color color, float scale)
        {
            // Like in old arcade games, so that text is not blurry, force the x,y position to the nearest integer.
            font.DrawString(text, (int)(x - CameraX), (int)(y - CameraY), depth, color, scale);
        }

        internal void DrawTextAbsolute(StringBuilder text, PixFont font, float x, float y, float depth, Color color, float scale)
        {
            // Like in old arcade games, so that text is not blurry, force the x,y position to the nearest integer.
            font.DrawString(text, (int)x, (int)y, depth, color, scale);
        }

        internal void DrawText(String text, PixFont font, float x, float y, float depth, Color color, float scale)
        {
            // Like in old arcade games, so that text is not blurry, force the x,y position to the nearest integer.
            font.DrawString(text, (int)(x - CameraX), (int)(y - CameraY), depth, color, scale);
        }

        internal void DrawTextAbsolute(String text, PixFont font, float x, float y, float depth, Color color, float scale)
        {
            // Like in old arcade games, so that text is not blurry, force the x,y position to the nearest integer.
            font.DrawString(text, (int)x, (int)y, depth, color, scale);
        }

        // Open a file on the save storage device.
        public Stream OpenSaveFile(string filename, bool readOnly, bool truncate)
        {
            return storageManager.OpenSaveFile(filename, readOnly, truncate);
        }

        public void CloseSaveFile(Stream stream)
        {
            storageManager.CloseSaveFile(stream);
        }

        public bool SaveFileExists(string filename)
        {
            return storageManager.FileExists(filename);
        }

        public void DeleteSaveFile(string filename)
        {
            storageManager.DeleteFile(filename);
        }

        public bool StorageIsAvailable
        {
            get { return storageManager.IsAvailable; }
        }

        public bool StorageIsResolved
        {
            get { return storageManager.IsResolved; }
        }

        /// <summary>
        /// Any failure, such as a missing file, unavailable storage or malformed XML, returns null
        /// instead of throwing. If Deserialize throws, the opened stream is still closed.
        /// </summary>
        public object ReadSaveData(string filename, Type objectType)
        {
            XmlSerializer xmlser = new XmlSerializer(objectType);
            Stream stream = null;
            object obj;
            const bool ReadOnly = true;
            const bool NoTruncate = false;

            try
            {
                stream = OpenSaveFile(filename, ReadOnly, NoTruncate);
                obj = xmlser.Deserialize(stream);
                CloseSaveFile(stream);
            }
            catch
            {
                if (stream != null)
                    CloseSaveFile(stream);
                return null;
            }
            return obj;
        }
        /// <summary>
        /// Errors are swallowed, so a failed save is silent to the caller. The file is truncated
        /// before writing, so if serialization fails partway the old data is already lost.
        /// </summary>
        public void WriteSaveData(string filename, object obj)
        {
            XmlSerializer xmlser = new XmlSerializer(obj.GetType());
            const bool WriteAccess = false;
            const bool Truncate = true;
            Stream stream = null;

            try
            {
                stream = OpenSaveFile(filename, WriteAccess, Truncate);
                xmlser.Serialize(stream, obj);
                CloseSaveFile(stream);
            }
            catch
            {
                if (stream != null)
                    CloseSaveFile(stream);
            }
        }
    }
}
