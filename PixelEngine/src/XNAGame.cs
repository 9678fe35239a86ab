using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class XNAGame : Microsoft.Xna.Framework.Game
    {
        bool fullscreen = false;

        // Whether the user would like to use an online gamer account
        // or not. Defaults to true (yes).
        bool useGamerServices = true;

        PixGame pixGame;
        GraphicsDeviceManager graphics;
        GraphicsDevice graphicsDevice;
        Matrix cameraTransform = Matrix.Identity;
        Matrix spriteTransform;

        float spriteScale;

        int screenHeight;
        int screenWidth;

        SpriteBatch spriteBatch;
        SamplerState samplerState = SamplerState.PointWrap;
        RasterizerState scissorState;

        SignedInGamer gamer;

        public bool UseGamerServices
        {
            get { return useGamerServices; }
            set { useGamerServices = value; }
        }

        public SpriteBatch SpriteBatch { get { return spriteBatch; } }

        public Matrix CameraTransform
        {
            get { return cameraTransform; }
            set { cameraTransform = value; }
        }

        public SamplerState SamplerState
        {
            get { return samplerState; }
            set { samplerState = value; }
        }

        public float MasterVolume
        {
            get { return SoundEffect.MasterVolume; }
            set { SoundEffect.MasterVolume = value; }
        }

        public Gamer Gamer
        {
            get { return gamer; }
        }

        public bool IsTrialMode
        {
            get
            {
                // Without gamer services the game always reports trial mode.
                if (!useGamerServices)
                    return true;

                return Guide.IsTrialMode;
            }
        }

        bool pausedByGuide = false;

        bool wasTrialMode = false;

        public XNAGame()
        {
        }

        public XNAGame(PixGame pixGame, int screenWidth, int screenHeight, bool fullscreen)
        {
            this.pixGame = pixGame;
            this.fullscreen = fullscreen;
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;

            graphics = new GraphicsDeviceManager(this);

            graphics.IsFullScreen = fullscreen;
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;

            // The scale fits the game's logical width to the real back buffer width; a 320 wide
            // game on a 1280 wide screen gives 4.
            spriteScale = (float)screenWidth / pixGame.ScreenWidth;

            // The translation runs after the scale, so the vertical offset is in screen pixels and
            // keeps the scaled game centred. With a 720 high screen, a 480 high game and a scale
            // of 1, the offset is (720 - 480) / 2 = 120 pixels.
            spriteTransform = Matrix.CreateScale(spriteScale, spriteScale, 1)
                * Matrix.CreateTranslation(0, (screenHeight - pixGame.ScreenHeight * spriteScale) / 2, 0);

            graphics.SynchronizeWithVerticalRetrace = true;
            Content.RootDirectory = "Content";

            // A variable time step means Update gets the real elapsed milliseconds, which are
            // passed on to the game.
            IsFixedTimeStep = false;

            // Tell our game object that we're ready to start interacting with XNA
            pixGame.SetGameHost(this);

            // This must run before any trial check so the reported trial state comes from the real
            // license.
            if (useGamerServices)
                Guide.SimulateTrialMode = false;
            pixGame.Initialize();

            if (useGamerServices)
            {
                // The GamerServicesComponent has to be registered before the Guide or the sign-in
                // events can work.
                Components.Add(new GamerServicesComponent(this));

                SignedInGamer.SignedIn += SignedInGamer_SignedIn;
                SignedInGamer.SignedOut += SignedInGamer_SignedOut;
            }

            scissorState = new RasterizerState();
            scissorState.ScissorTestEnable = true;
            scissorState.CullMode = CullMode.None;
        }

        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer == null)
                return;

            // only grab the signed in gamer if the input manager
            // is waiting for a player login.
            if (!PixGame.InputManager.HaveControllingPlayer)
                return;

            if (e.Gamer.PlayerIndex != PixGame.InputManager.ControllingPlayer)
                return;

            gamer = e.Gamer;
            pixGame.UserSignedIn();
        }

        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // The gamer field is cleared only when that same player signs out, but the game is
            // told of every sign-out.
            if (e.Gamer == gamer)
                gamer = null;

            pixGame.UserSignedOut();
        }

        internal void UpdateSignedInGamer(PlayerIndex playerIndex)
        {
            gamer = Gamer.SignedInGamers[playerIndex];
            pixGame.UserSignedIn();
        }

        /// <summary>
        /// Guide calls can throw, for example while the Guide is already showing, so any failure
        /// here is swallowed and the request does nothing.
        /// </summary>
        public void PurchaseGame()
        {
            try
            {
                if (gamer != null && gamer.Privileges.AllowPurchaseContent)
                {
                    Guide.ShowMarketplace(gamer.PlayerIndex);
                }
                else
                {
                    Guide.ShowSignIn(1, false);
                }
            }
            catch
            {

            }
        }

        protected override void OnExiting(object sender, EventArgs args)
        {
            base.OnExiting(sender, args);

            pixGame.Exiting();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            // If the Guide is already open when content loads, the game starts paused, and Update
            // resumes it once the Guide closes.
            if (useGamerServices && Guide.IsVisible)
            {
                pausedByGuide = true;
                pixGame.PauseGame();
            }

            graphicsDevice = graphics.GraphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
            pixGame.LoadContent();
        }

        public void AddComponent(GameComponent component)
        {
            Components.Add(component);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The trial state is saved when the Guide opens, so when it closes a change from trial
            // to full can be reported as a purchase.
            if (useGamerServices && !pausedByGuide && Guide.IsVisible)
            {
                pausedByGuide = true;
                wasTrialMode = IsTrialMode;
                pixGame.LostControl();
            }
            else if (useGamerServices && pausedByGuide && !Guide.IsVisible)
            {
                pausedByGuide = false;
                pixGame.RegainedControl();

                if (useGamerServices && wasTrialMode && !Guide.IsTrialMode)
                {
                    pixGame.GamePurchased();
                }
                // Saves the current trial state so a purchase is reported only once.
                wasTrialMode = IsTrialMode;
            }

            float msElapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            pixGame.Update(msElapsed);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            pixGame.Draw();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Loads the specific image at the path specified.
        /// </summary>
        public PixImage LoadImage(string name, string imagePath)
        {
            return new PixImage(Content.Load<Texture2D>(imagePath));
        }

        /// <summary>
        /// Loads the specific sound at the path specified.
        /// </summary>
        public PixSound LoadSound(string name, string soundPath)
        {
            SoundEffect effect = Content.Load<SoundEffect>(soundPath);
            return new PixSound(name, effect);
        }

        /// <summary>
        /// Loads the specified font image at the path specified.
        /// </summary>
        public PixFont LoadFont(string name, string fontPath)
        {
            PixImage fontImage = LoadImage(name, fontPath);
            return new PixFont(fontImage);
        }

        public void ClearScreen(Color color)
        {
            graphicsDevice.Clear(color);
        }

        public void ClearDepth()
        {
            graphicsDevice.Clear(ClearOptions.DepthBuffer, Color.White, 1, 0);
        }

        public void BeginDrawImages(bool depthEnabled)
        {
            // The scissor keeps drawing inside the scaled game height at the same vertical offset
            // used by the sprite transform, so nothing is drawn in the letterbox bands.
            graphicsDevice.ScissorRectangle = new Rectangle(
                0, (int)((screenHeight - pixGame.ScreenHeight * spriteScale) / 2),
                graphicsDevice.PresentationParameters.BackBufferWidth,
                (int)(pixGame.ScreenHeight * spriteScale));

            // With depth enabled, sprites are sorted back to front by depth; otherwise each one is
            // drawn straight away in call order.
            if (depthEnabled)
            {
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, samplerState, DepthStencilState.Default,
                    scissorState, null, cameraTransform * spriteTransform);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, samplerState, DepthStencilState.Default,
                    scissorState, null, cameraTransform * spriteTransform);
            }
        }

        public void DrawImage(PixImage image, float x, float y, float depth, Color color)
        {
            // Positions are cut to whole pixels so point sampling does not give blurry or uneven
            // pixels.
            spriteBatch.Draw(image.Texture, new Vector2((int)x, (int)y), null, color, 0, Vector2.Zero, 1, SpriteEffects.None, depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, Color color, float scale)
        {
            spriteBatch.Draw(image.Texture, new Vector2((int)x, (int)y), null, color, 0, Vector2.Zero, scale, SpriteEffects.None, depth);
        }

        public void DrawImage(PixImage image, float depth, ref Rectangle destRect, Color color)
        {
            spriteBatch.Draw(image.Texture, destRect, null, color, 0, Vector2.Zero, SpriteEffects.None, depth);
        }

        public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, Color color)
        {
            spriteBatch.Draw(image.Texture, destRect, srcRect, color, 0, Vector2.Zero, SpriteEffects.None, depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color)
        {
            spriteBatch.Draw(image.Texture, new Vector2((int)x, (int)y), srcRect, color, 0, Vector2.Zero, 1, SpriteEffects.None, depth);
        }

        public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, Color color, float scale)
        {
            spriteBatch.Draw(image.Texture, new Vector2((int)x, (int)y), srcRect, color, 0, Vector2.Zero, scale, SpriteEffects.None, depth);
        }

        public void EndDrawImages()
        {
            spriteBatch.End();
        }
    }
}
