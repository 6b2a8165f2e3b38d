/*
 * Runs one online reaction duel over an XNA NetworkSession, either between two networked gamers
 * or, when the session holds fewer than two gamers, against a local computer opponent kept in
 * CPAvy. Each gamer's state lives in an Avy tag. WriteGamer and ReadGamer exchange these tags in a
 * fixed packet layout, and the host's packet carries the randomly chosen flash time to the other
 * side. Update runs a phase machine: DoNothing, then Setup, then Wait, then Flash or Foul, then
 * Wait2, then back to Setup or to Victory. CheckOutcome turns responses into fouls, wins and ties.
 * The 3D avatars are created lazily in DrawAvy once a gamer's avatar description is known, and the
 * phase logic and avatar drawing wait about one second after that.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
#endregion

namespace Avatar_Showdown
{
    /// <summary>
    /// Overrides the per-gamer hooks of OnlineGameScreen (tagging, input, packet write and read,
    /// drawing) and adds its own round timing, scoring and layered drawing on top of them.
    /// </summary>
    class OnlineShowdownScreen : OnlineGameScreen
    {
        #region Initialization

        private System.Diagnostics.Stopwatch stopWatch;
        
        /// <summary>
        /// Per-player flag (index 0 and 1) that controls whether that player's reaction time is
        /// drawn in Wait2 and whether a Kick or the lightning sound is possible; Setup resets both
        /// to true, and a foul clears both.
        /// </summary>
        private bool goodTime1;
        private bool goodTime2;

        /// <summary>
        /// True when any local gamer hosts the session; the host picks the flash time, ends the
        /// game in Victory, and a non-host checks for victory while the session is not Playing.
        /// </summary>
        private bool isHost;

        /// <summary>
        /// Becomes true once a flash time is known, either chosen locally by the host on entering
        /// Wait or taken from the host's packet in ReadGamer; Wait cannot advance to Flash before
        /// it is set.
        /// </summary>
        private bool timeDecided;

        /// <summary>
        /// While true, a full-screen white overlay is drawn; Update counts timeWhite down and
        /// clears the flag when it reaches zero.
        /// </summary>
        private bool showWhite;
        private bool hasShownWhite;
        /// <summary>
        /// Set only when the right-hand avatar is created; from then on timeSinceAvatarsFound
        /// accumulates and gates both the phase logic and avatar drawing.
        /// </summary>
        private bool avatarsFound;

        /// <summary>
        /// Latches once Victory has run, so Victory cannot run twice, and hides the scores, foul
        /// marks, VS panels and avatars.
        /// </summary>
        private bool victoryDecided;
        public AvatarManager AvatarManager;
        
        /// <summary>
        /// Set once this screen has torn down the session itself, so the disconnect check in Update
        /// does not call quitGame a second time.
        /// </summary>
        private bool endedSession;

        /// <summary>
        /// Seconds since both avatars exist; phases only advance and avatars are only drawn once
        /// this exceeds 1.
        /// </summary>
        private double timeSinceAvatarsFound;
        /// <summary>
        /// Seconds since the current Wait phase began; compared with timeFlash to decide when the
        /// flash appears.
        /// </summary>
        private double timeRound;
        /// <summary>
        /// Delay in seconds from the start of Wait to the flash, drawn between Sts.FlashMin and
        /// Sts.FlashMax by the host and copied into every Avy once it is above 0.01.
        /// </summary>
        private double timeFlash;
        /// <summary>
        /// Seconds spent in Setup; drives the VS panel animation and ends Setup at Sts.DblVSTime.
        /// </summary>
        private double timeSetup;
        /// <summary>
        /// Seconds the foul message has been shown; the Foul phase resolves after 1.5 seconds.
        /// </summary>
        private double timeFoul;
        /// <summary>
        /// Response time of the last round's winner; under 0.2 it selects the Kick animation, and
        /// under 0.01 it plays the lightning sound.
        /// </summary>
        private double bestTime;
        /// <summary>
        /// Remaining seconds of the white overlay, set to 0.2 on entering Wait2.
        /// </summary>
        private double timeWhite;

        private bool allplayersJoined;

        /// <summary>
        /// Live sessions start false and wait for the first packet; other modes start true. Leaving
        /// DoNothing and creating avatars both wait for it.
        /// </summary>
        private bool hasDoneFirstRead;

        /// <summary>
        /// Read from session property slot 0; the same slot is compared with 0 in Update and
        /// HandleInput.
        /// </summary>
        private PlayMode playMode;

        /// <summary>
        /// Sound played during the Setup VS animation, stopped when a round resolves or fouls, and
        /// disposed in UnloadContent.
        /// </summary>
        private SoundEffectInstance sound;

        Texture2D tx_sunset;
        Texture2D tx_flash;

        /// <summary>
        /// Remaining seconds of Wait2, starting at 3; it also feeds the Avy.Update flag when it
        /// drops below 0.01.
        /// </summary>
        private double timeWait;

        ShowdownPhase showdownPhase;

        /// <summary>
        /// avatar1 is the left fighter (GamerIndex 0) and avatar2 the right (GamerIndex 1); secAv1
        /// and secAv2 are second copies posed on the VS panels. The AvatarManager index sets {0,2}
        /// and {1,3} used in Draw match the add order avatar1, secAv1, avatar2, secAv2.
        /// </summary>
        Avatar avatar1, avatar2;
        Avatar secAv1, secAv2;

        /// <summary>
        /// Rounds won per side; checkVictory compares them with Sts.WinsToWin.
        /// </summary>
        int wins1, wins2;

        /// <summary>
        /// Fouls per side; reaching Sts.FoulsToLose hands the round to the other side and resets
        /// that count, and Victory clears both.
        /// </summary>
        int fouls1, fouls2;

        /// <summary>
        /// Computer opponent, created only when the session has fewer than two gamers; it is
        /// updated, drawn and fed input by this screen rather than through network packets.
        /// </summary>
        Avy CPAvy;

        /// <summary>
        /// Ensures the avatar description goes out only in the first packet this screen writes.
        /// </summary>
        bool hasWrittenDescription;

        /// <summary>
        /// Counts Update frames in Flash where exactly one side has responded; in Live mode, more
        /// than 60 * 7 (420) such frames quits the match. It resets when a round resolves or fouls.
        /// </summary>
        int iLoopCount;

        /// <summary>
        /// Uses the current level as the computer opponent's level.
        /// </summary>
        public OnlineShowdownScreen(NetworkSession ns) : this(ns, Sts.CurrentLevel) { }

        /// <summary>
        /// Sets up level bounds, host detection and play mode, then decides between a computer
        /// opponent and a human match.
        /// </summary>
        public OnlineShowdownScreen(NetworkSession ns, int CpLevel)
            : base(ns)
        {
            // Stop wind sound
            if (Assets.sfxI_wind != null) { Assets.sfxI_wind.Stop(false); Assets.sfxI_wind.Dispose(); Assets.sfxI_wind = null; }

            // Random facts
            Functions.random = Tools.Random.Next(Functions.facts.Length);
            Functions.random2 = Tools.Random.Next(2);
            Functions.random3 = Tools.Random.Next(2);
            Functions.random4 = Tools.Random.Next(2);

            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);
            // This screen draws its own dojo background, so the screen manager's shared one is
            // turned off.
            Assets.ScreenManager.DrawDojo = false;

            // Easy mode pins the lowest level to the opponent's level. Otherwise the lowest level
            // is raised so it trails the current level by at most MaxLowestLevels; for example,
            // CurrentLevel 10 with MaxLowestLevels 3 and LowestLevel 5 gives 10 - 3 = 7 > 5, so
            // LowestLevel becomes 7.
            if (Sts.easyMode)
            {
                Sts.LowestLevel = CpLevel;
            }
            else if (Sts.CurrentLevel - Sts.MaxLowestLevels > Sts.LowestLevel)
            {
                Sts.LowestLevel = Sts.CurrentLevel - Sts.MaxLowestLevels;
            }

            // Good time intialized to true
            goodTime1 = goodTime2 = true;

            // Find out if current player is host
            isHost = false;
            // Any one local hosting gamer makes this machine the host.
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                if (gamer.IsHost)
                {
                    isHost = true;
                    break;
                }
            }

            AvatarManager = new AvatarManager();
            avatar2 = secAv1 = avatar1 = secAv2 = null;
            // Slot 0 holds the play mode; only Live mode waits for a first packet before building
            // avatars.
            playMode = (PlayMode)networkSession.SessionProperties[0].Value;
            if (playMode == PlayMode.Live)
            {
                hasDoneFirstRead = false;
            }
            else
            {
                hasDoneFirstRead = true;
            }
            allplayersJoined = false;
            
            showdownPhase = ShowdownPhase.DoNothing;

            victoryDecided = false;

            CPAvy = null;

            // event for gamer left
            networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(quitGame);

            // A lone gamer fights the computer and needs 1 win. Two gamers need 2 wins, so the
            // match ends at 2-0 or 2-1.
            if (ns.AllGamers.Count < 2)
            {
                CPAvy = new Avy();
                CPAvy.Initialize(null, CpLevel);
                Sts.WinsToWin = 1;
            }
            else
            {
                Sts.WinsToWin = 2;
            }

            sound = Assets.sfx_kirby.CreateInstance();

        }

        /// <summary>
        /// Handles GamerLeft and is also called directly with null arguments from Update and
        /// Victory. It ends the session, resets both level counters to 1, and returns to the main
        /// menu with a disconnect message.
        /// </summary>
        void quitGame(object sender, GamerLeftEventArgs e)
        {
            // Set before ending the session so Update's disconnect check does not fire again for
            // this screen.
            endedSession = true;
            NetworkSessionComponent.EndSessionImmediately(ScreenManager);
            Sts.CurrentLevel = 1;
            Sts.LowestLevel = 1;
            MessageBoxScreen messageBox = new MessageBoxScreen("you have been disconnected", false);
            Functions.GoToMainMenu(messageBox);
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            if (!Assets.HasLoadedGameplayAssets)
            {
                // Gameplay assets are shared and loaded only once, on first need.
                Assets.LoadGamePlayAssets(content);
            }
            AvatarManager.LoadContent(content);
            tx_sunset = Assets.tx_dojo;
            // The last level uses the cross flash texture instead of the normal one.
            tx_flash = (Sts.CurrentLevel >= Sts.LastLevel) ? Assets.tx_flash_cross : Assets.tx_flash;
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Disposes the sound instance and detaches the GamerLeft handler before the base
            // unloads.
            AvatarManager.UnloadContent();
            sound.Dispose();
            networkSession.GamerLeft -= quitGame;
            base.UnloadContent();
        }


        #endregion

        #region Updating

        /// <summary>
        /// Any tag that is missing or is not an Avy is replaced with a fresh Avy, so later code can
        /// rely on "as Avy" for tagged gamers.
        /// </summary>
        protected override void TagGamer(NetworkGamer gamer)
        {
            // If this gamer doesn't have a Player instance yet, add it.
            if ((gamer.Tag == null) || !(gamer.Tag is Avy))
            {
                gamer.Tag = null;
                gamer.Tag = new Avy();
            }
        }

        /// <summary>
        /// Lets a connected gamer handle any user inputs on the machine where they
        /// are signed in.
        /// </summary>
        protected override void HandleGamerInput(LocalNetworkGamer gamer,
                                                           InputState input)
        {
            // Get our Player instance
            Avy avy = gamer.Tag as Avy;

            // Input only counts during Wait and Flash; a press during Wait becomes a foul in
            // CheckOutcome.
            if (showdownPhase == ShowdownPhase.Wait || showdownPhase == ShowdownPhase.Flash)
            {
                if (avy != null)
                    avy.HandleInput(input);
            }
        }

        /// <summary>
        /// Called when it's time to send a gamer's network packet data.
        /// Subclasses should use PacketWriter.Write to send information
        /// as required by their game.
        /// </summary>
        protected override void WriteGamer(LocalNetworkGamer gamer,
                                                     GameTime gameTime)
        {
            // Get our Player instance
            Avy avy = gamer.Tag as Avy;

            if (avy != null)
            {

                // Once the flash time is known, it is stored in the local Avy so it goes out in
                // this packet and so the Wait check sees a nonzero timeFlash.
                if (this.showdownPhase == ShowdownPhase.Wait && this.timeFlash > .01)
                {
                    avy.timeFlash = this.timeFlash;
                }

                // The third argument is true only at the very end of Wait2 or during Foul.
                avy.Update(gameTime, this.showdownPhase, (showdownPhase == ShowdownPhase.Wait2 && timeWait < .01) || showdownPhase == ShowdownPhase.Foul);

                // On the first write, the Avy is initialised from the signed-in gamer and given
                // its position in AllGamers as GamerIndex, which decides left or right side.
                if (!avy.hasInitialized)
                {
                    avy.Initialize(gamer.SignedInGamer);
                    avy.GamerIndex = (short)networkSession.AllGamers.IndexOf(gamer);
                    avy.hasLoaded = true;
                }

                // Always send all of our Player data.
                packetWriter.Write(avy.hasInitialized);
                // The description is sent only once; the reader reads it only while its copy is
                // still null, so both sides rely on the first packet being the one that carries
                // it.
                if (!hasWrittenDescription)
                {
                    packetWriter.Write(avy.AvatarDescription);
                    hasWrittenDescription = true;
                }
                packetWriter.Write(avy.GamerIndex);
                packetWriter.Write(avy.timeFlash);
                packetWriter.Write(avy.timeResponse);
                packetWriter.Write(avy.hasResponded);
                packetWriter.Write(avy.hasLoaded);
            }
        }

        /// <summary>
        /// Remote and local gamers are drawn through the same DrawAvy path as the computer
        /// opponent.
        /// </summary>
        protected override void DrawGamer(NetworkGamer gamer)
        {
            // Look up the Player instance belonging to this gamer.
            Avy avy = gamer.Tag as Avy;

            DrawAvy(avy);

        }


        /// <summary>
        /// Called after ReadGamerPacket, to give subclasses a chance
        /// to do post-deserialization processing of gamer data.
        /// </summary>
        protected override void ReadGamer(NetworkGamer sender)
        {
            // Fills the sender's Avy from the packet in the same field order that WriteGamer uses.
            Avy avy = sender.Tag as Avy;

            if (avy != null)
            {
                try
                {
                    // with info from sender
                    avy.hasInitialized = packetReader.ReadBoolean();
                    if (avy.AvatarDescription == null)
                    {
                        // Reads a fixed count of bytes for the description, and only until one has
                        // been stored.
                        avy.AvatarDescription = packetReader.ReadBytes(1021);
                    }
                    avy.GamerIndex = packetReader.ReadInt16();
                    avy.timeFlash = packetReader.ReadDouble();
                    avy.timeResponse = packetReader.ReadDouble();
                    avy.hasResponded = packetReader.ReadBoolean();
                    avy.hasLoaded = packetReader.ReadBoolean();
                    // Only the host's packet sets this screen's flash time, which is how a client
                    // learns when the flash will happen.
                    if (sender.IsHost)
                    {
                        this.timeFlash = avy.timeFlash;
                        this.timeDecided = true;
                    }
                    // Any successfully read packet unblocks avatar creation and leaving DoNothing
                    // in Live mode.
                    this.hasDoneFirstRead = true;
                }
                catch (Exception e) { }
            }

        }

        /// <summary>
        /// Gives the computer opponent the same per-frame update that WriteGamer gives a local
        /// gamer, including the flash time once decided; it is called every Update frame outside
        /// DoNothing.
        /// </summary>
        private void ReadCPAvy(GameTime gameTime)
        {
            if (CPAvy != null)
            {
                if (this.showdownPhase == ShowdownPhase.Wait && this.timeFlash > .01)
                {
                    CPAvy.timeFlash = this.timeFlash;
                }

                CPAvy.Update(gameTime, this.showdownPhase, (showdownPhase == ShowdownPhase.Wait2 && timeWait < .01) || showdownPhase == ShowdownPhase.Foul);
            }
        }

        /// <summary>
        /// Draws the per-player overlays (computer taunt and reaction time) and, once the first
        /// read has happened, creates each side's pair of avatars the first time that side is seen.
        /// </summary>
        private void DrawAvy(Avy avy)
        {
            if (avy != null)
            {
                if (avy.AvatarDescription != null)
                {


                    // During Wait, the computer's level message is right-aligned at the top right
                    // of the safe area, with x = Right minus the text width.
                    if (showdownPhase == ShowdownPhase.Wait && avy.isCP)
                    {
                        string description = "\"" + Descriptions.GetMessage(CPAvy.CPlevel) + "\"";
                        Vector2 discriptPos = new Vector2(Sts.ScreenBoundsSafe.Right, Sts.ScreenBoundsSafe.Top);
                        discriptPos.X -= Assets.font_Verdana.MeasureString(description).X * 1f;
                        drawOutlineText(Assets.font_Verdana, spriteBatch, description, discriptPos, 3f, 16, Color.White, Color.Black, 1f);
                    }

                    // GamerIndex 0 uses goodTime1; every other index uses goodTime2.
                    bool goodTime = (avy.GamerIndex == 0) ? goodTime1 : goodTime2;

                    // The reaction time is shown throughout Flash, and in Wait2 only before
                    // victory and only if that player's time was not invalidated.
                    if (showdownPhase == ShowdownPhase.Flash || (showdownPhase == ShowdownPhase.Wait2 && !victoryDecided && goodTime == true))
                    {

                        Rectangle parchbackground = new Rectangle(0, 0, 160, 70);

                        // Rounds to two decimals and pads with zeros to at least four characters;
                        // for example, 0.3 becomes "0.3" and then "0.30", while 0.25 stays "0.25".
                        double fakeRoundedTime = Math.Round(avy.timeResponse, 2);
                        string reactionTimeString = fakeRoundedTime.ToString();
                        while (reactionTimeString.Length < 4) reactionTimeString += '0';
                        Vector2 measurement = Assets.font_Karate_36.MeasureString(reactionTimeString);
                        // The left player's text ends 30 pixels left of centre; the right player's
                        // text starts 30 pixels right of centre.
                        Vector2 textStart = new Vector2(Sts.ScreenBoundsSafe.Center.X - measurement.X - 30f, Sts.ScreenBoundsSafe.Top + 20f);
                        if (avy.GamerIndex == 1)
                        {
                            textStart.X = Sts.ScreenBoundsSafe.Center.X + 30;
                        }


                        // The 160x70 parchment sits 10 pixels to the right of centre, or for index
                        // 0, 10 pixels to the left of centre with its right edge there.
                        parchbackground.X = Sts.ScreenBoundsSafe.Center.X + 10;
                        if (avy.GamerIndex == 0)
                        {
                            parchbackground.X = Sts.ScreenBoundsSafe.Center.X - 10 - parchbackground.Width;
                        }
                        parchbackground.Y = Sts.ScreenBoundsSafe.Top + 10;

                        spriteBatch.Draw(Assets.tx_parchment, parchbackground, Sts.ColorParchment);
                        Tools.drawOutlineText(spriteBatch, reactionTimeString, textStart, 3f, 16, Color.White, Color.Black, 1f);

                    }

                    if (hasDoneFirstRead)
                    {
                        // The left avatar stands a fifth of the safe width in from the left edge,
                        // turned a quarter turn to face right, with an angry face; its VS copy
                        // idles.
                        if (avatar1 == null && avy.GamerIndex == 0)
                        {
                            avatar1 = new Avatar(avy.AvatarDescription);
                            secAv1 = new Avatar(avy.AvatarDescription);
                            avatar1.Position = new Vector3(Sts.ScreenBoundsSafe.Left + Sts.ScreenBoundsSafe.Width / 5f, 0, 0);
                            avatar1.Velocity = new Vector3(0, 0, 0);
                            avatar1.Rotation = new Vector3(0, MathHelper.PiOver2, 0);
                            avatar1.SetExpression(ExpressionType.Angry);
                            AvatarManager.AddAvatar(avatar1);
                            AvatarManager.AddAvatar(secAv1);
                            avatar1.PlayAnimation(getAnimation(Action.Ready));
                            secAv1.PlayAnimation(AnimationType.Idle4);
                        }
                        else if (avatar2 == null && avy.GamerIndex == 1)
                        {
                            // The right avatar mirrors the left one, a fifth in from the right
                            // edge and turned the other way.
                            avatar2 = new Avatar(avy.AvatarDescription);
                            secAv2 = new Avatar(avy.AvatarDescription);
                            avatar2.Position = new Vector3(Sts.ScreenBoundsSafe.Right - Sts.ScreenBoundsSafe.Width / 5f, 0, 0);
                            avatar2.Velocity = new Vector3(0, 0, 0);
                            avatar2.Rotation = new Vector3(0, -MathHelper.PiOver2, 0);
                            // Computer opponents on the NotAngryLevels list keep a normal face on
                            // both copies.
                            if (CPAvy != null && Descriptions.NotAngryLevels.Contains(CPAvy.CPlevel))
                            {
                                avatar2.SetExpression(ExpressionType.Normal);
                                secAv2.SetExpression(ExpressionType.Normal);
                            }
                            else
                            {
                                avatar2.SetExpression(ExpressionType.Angry);
                                secAv2.SetExpression(ExpressionType.Angry);
                            }
                            AvatarManager.AddAvatar(avatar2);
                            AvatarManager.AddAvatar(secAv2);
                            // On the last level, the right avatar gets no stance animation.
                            if (Sts.CurrentLevel < Sts.LastLevel)
                            {
                                avatar2.PlayAnimation(getAnimation(Action.Ready));
                            }
                            secAv2.PlayAnimation(AnimationType.Idle4);
                            // Only the right avatar's creation starts the one-second avatar delay.
                            avatarsFound = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs the white-flash timer, waits in DoNothing until everyone has loaded, then handles
        /// disconnects, timeouts and the phase machine, and finally updates the avatars.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            // The white overlay turns off on the frame after timeWhite reaches zero or below.
            if (showWhite)
            {
                if (timeWhite <= 0)
                {
                    showWhite = false;
                }
                else
                {
                    timeWhite -= gameTime.ElapsedGameTime.TotalSeconds;
                }
            }


            if (showdownPhase == ShowdownPhase.DoNothing)
            {
                // everyoneLoaded ends true only if at least one gamer has an Avy tag and every
                // tagged gamer has loaded; untagged gamers are skipped, and the first unloaded one
                // stops the scan.
                bool everyoneLoaded = false;
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    Avy avatarTag = gamer.Tag as Avy;
                    if (avatarTag != null)
                    {
                        if (avatarTag.hasLoaded == true)
                        {
                            everyoneLoaded = true;
                        }
                        else
                        {
                            everyoneLoaded = false;
                            break;
                        }
                    }
                }
                if (hasDoneFirstRead)
                {
                    if (everyoneLoaded)
                    {

                        EnterPhase(ShowdownPhase.Setup);
                    }
                }

            }
            else
            {
                // While the match has not already been quit or ended here, an ended or disposed
                // session is treated as a disconnect.
                bool quitting = false;
                if (Sts.justQuitMatch == false && endedSession == false)
                {
                    if ((this.isHost == false && networkSession == null || networkSession.IsDisposed || networkSession.SessionState == NetworkSessionState.Ended))
                    {
                        Sts.justQuitMatch = false;
                        quitGame(null, null);
                        quitting = true;
                    }
                }

                // In Live mode, a Flash where one side stays unanswered for more than 420 counted
                // frames ends the match.
                if (!quitting && playMode == PlayMode.Live && showdownPhase == ShowdownPhase.Flash)
                {
                    if (iLoopCount > 60 * 7)
                    {
                        quitGame(null, null);
                    }
                }

                // When the screen is not active and session property 0 is 0, the round clock and
                // phase logic stop for this frame.
                if (!IsActive && networkSession.SessionProperties[0] == 0)
                {
                    return;
                }

                // Round time keeps running in every phase but is reset on entering Wait, so only
                // Wait uses it.
                timeRound += gameTime.ElapsedGameTime.TotalSeconds;
                ReadCPAvy(gameTime);

                if (avatarsFound)
                {
                    timeSinceAvatarsFound += gameTime.ElapsedGameTime.TotalSeconds;
                }


                // Phases advance only while the session is Playing and at least one second after
                // both avatars appeared.
                if (networkSession.SessionState == NetworkSessionState.Playing && timeSinceAvatarsFound > 1)
                {
                    switch (showdownPhase)
                    {
                        case ShowdownPhase.Setup:
                            timeSetup += gameTime.ElapsedGameTime.TotalSeconds;

                            // Setup ends after Sts.DblVSTime seconds, the same length the VS
                            // animation in Draw is scaled to.
                            if (timeSetup >= Sts.DblVSTime)
                            {
                                EnterPhase(ShowdownPhase.Wait);
                            }
                            break;

                        case ShowdownPhase.Wait:

                            // The flash waits until every tagged Avy carries a nonzero flash time,
                            // the flash time is decided, and the round clock has reached it.
                            bool someoneNotReady = false;
                            foreach (NetworkGamer gamer in networkSession.AllGamers)
                            {
                                Avy avatarTag = gamer.Tag as Avy;
                                if (avatarTag != null)
                                {
                                    if (avatarTag.timeFlash == 0)
                                        someoneNotReady = true;
                                }
                            }

                            if (timeDecided && timeRound >= timeFlash && !someoneNotReady)
                                EnterPhase(ShowdownPhase.Flash);

                            // Runs after the flash check so an early press during Wait is caught
                            // as a foul.
                            CheckOutcome();
                            break;

                        case ShowdownPhase.Flash:

                            CheckOutcome();
                            break;

                        case ShowdownPhase.Foul:
                            // The foul message stays for 1.5 seconds. Then a side at the foul
                            // limit loses the round and its foul count resets; otherwise a fresh
                            // Setup starts.
                            if (timeFoul < 1.5)
                            {
                                timeFoul += gameTime.ElapsedGameTime.TotalSeconds;
                            }
                            else
                            {
                                if (fouls1 >= Sts.FoulsToLose)
                                {
                                    Winner(avatar2);
                                    Loser(avatar1);
                                    fouls1 = 0;
                                    EnterPhase(ShowdownPhase.Wait2);
                                }
                                else if (fouls2 >= Sts.FoulsToLose)
                                {
                                    Winner(avatar1);
                                    Loser(avatar2);
                                    fouls2 = 0;
                                    EnterPhase(ShowdownPhase.Wait2);
                                }
                                else
                                    EnterPhase(ShowdownPhase.Setup);
                            }

                            break;

                        case ShowdownPhase.Wait2:

                            // Wait2 lasts 3 seconds, and the white overlay is forced off once
                            // fewer than 0.8 seconds remain.
                            if (timeWait > 0)
                            {
                                timeWait -= gameTime.ElapsedGameTime.TotalSeconds;
                                if (timeWait < 0.8)
                                {
                                    showWhite = false;
                                }
                            }
                            else
                            {
                                if (networkSession.SessionState == NetworkSessionState.Playing)
                                {
                                    // After the pause, a match that has not been won goes into
                                    // another Setup.
                                    if (!checkVictory())
                                    {
                                        EnterPhase(ShowdownPhase.Setup);
                                    }
                                } 
                                
                            }


                            break;

                        case ShowdownPhase.DoNothing:
                            break;
                    }
                }
                else
                {
                    // While the session is not Playing or avatars are still settling, a client
                    // checks for victory on its own, so it can follow the host once the host has
                    // ended the game.
                    if (!isHost)
                    {
                        checkVictory();
                    }
                }
                AvatarManager.Update(gameTime);
            }
        }


        /// <summary>
        /// Returns true when it has called Victory. Index 0 means the left side won; index 1 means
        /// the right side won against a human (more than one gamer); index 2 means the computer
        /// won.
        /// </summary>
        bool checkVictory()
        {
            if (avatar1 != null && avatar2 != null)
            {
                if (wins1 >= Sts.WinsToWin && networkSession.AllGamers[0] != null)
                {
                    // these someimes retrn null, so i check for it
                    // not sure why but it happens every once in a while
                    Victory(0);
                    return true;
                }
                else if (wins2 >= Sts.WinsToWin && networkSession.AllGamers.Count > 1)
                {
                    Victory(1);
                    return true;
                }
                else if (wins2 >= Sts.WinsToWin && CPAvy != null)
                {
                    Victory(2);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Input

        /// <summary>
        /// Allows pausing at any time except during the Flash, where the reaction is being timed;
        /// during the Flash, it sets vibration and feeds input to the computer opponent.
        /// </summary>
        public override void HandleInput(InputState input)
        {

            base.HandleInput(input);

            if (showdownPhase != ShowdownPhase.Flash)
            {
                // Pause the game if the select BUTTON is hit OR the game pad has been disconnected
                // OR the screen is not active (happens after ESC QUIT)
                if (networkSession != null && networkSession.SessionState == NetworkSessionState.Playing)
                {
                    // Pausing applies only when session property 0 is 0.
                    if (networkSession.SessionProperties[0] == 0)
                    {
                        foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                        {

                            GamePadState gamePadState =
                                input.CurrentGamePadStates[(int)gamer.SignedInGamer.PlayerIndex];

                            // A pad counts as disconnected when it is off now but was connected
                            // before.
                            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                                       input.GamePadWasConnected[(int)gamer.SignedInGamer.PlayerIndex];

                            if (input.IsPauseGame(gamer.SignedInGamer.PlayerIndex) || gamePadDisconnected)
                            {
                                ScreenManager.AddScreen(new PauseMenuScreen(networkSession), gamer.SignedInGamer.PlayerIndex);
                                break;
                            }
                        }
                    }
                }
            }

            if (showdownPhase == ShowdownPhase.Flash)
            {
                Sts.VibrationLevel = 1f;
            }

            if (showdownPhase == ShowdownPhase.Flash)
            {
                if (CPAvy != null)
                {
                    // The computer opponent receives input only during Flash, unlike local gamers,
                    // who also receive it during Wait.
                    CPAvy.HandleInput(input);
                }
            }

        }

        #endregion


        #region Drawing

        
        /// <summary>
        /// Layers the frame: background and 2D overlays, then the main avatars, then the white
        /// flash and VS panels, then the VS avatars, then the transition fade.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Clear the backbuffer.
            ScreenManager.GraphicsDevice.Clear(Color.CornflowerBlue);

            // Draw the content.
            spriteBatch.Begin();
            spriteBatch.Draw(tx_sunset, Sts.ScreenBounds, Color.White);
            if (CPAvy != null)
            {
                DrawAvy(CPAvy);
            }

            if (showdownPhase == ShowdownPhase.Flash)
            {
                // The flash texture is centred on the safe area by using half its size as the
                // origin.
                spriteBatch.Draw(tx_flash, new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y), null, Color.White, 0, new Vector2(tx_flash.Width, tx_flash.Height) / 2, 1, SpriteEffects.None, 0);
            }

            if (showdownPhase == ShowdownPhase.Foul)
            {
                // A black overlay with alpha 100 dims the scene behind the centred "PATIENCE!"
                // text.
                Color shade = Color.Black;
                shade.A = 100;
                spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, shade);

                string foulStr = "PATIENCE!";
                Vector2 measure = Assets.font_Karate_36.MeasureString(foulStr);

                Rectangle foulRect = new Rectangle(0, 0, (int)measure.X, (int)measure.Y);

                foulRect.X = Sts.ScreenBoundsSafe.Center.X - foulRect.Width / 2;
                foulRect.Y = Sts.ScreenBoundsSafe.Center.Y - foulRect.Height / 2;

                drawOutlineText(Assets.font_Karate_36, spriteBatch, foulStr, new Vector2(foulRect.X, foulRect.Y), 3f, 16, Color.White, Color.Black, 1f);
            }

            // Each side shows one red x for its first foul and a second, 50 pixels lower, from its
            // second foul on.
            if (!victoryDecided)
            {
                string x = "x";
                float xScale = 1.7f;

                Vector2 m = new Vector2(Sts.ScreenBoundsSafe.Left + 265f, Sts.ScreenBoundsSafe.Top - 37f);
                Vector2 m2 = new Vector2(Sts.ScreenBoundsSafe.Right - 305f, Sts.ScreenBoundsSafe.Top - 37f);
                if (fouls1 > 0) Tools.drawOutlineText(spriteBatch, x, m, 5f, 16, Color.Red, Color.Black, xScale);
                if (fouls2 > 0) Tools.drawOutlineText(spriteBatch, x, m2, 5f, 16, Color.Red, Color.Black, xScale);
                if (fouls1 > 1) Tools.drawOutlineText(spriteBatch, x, m + new Vector2(0, 50), 5f, 16, Color.Red, Color.Black, xScale);
                if (fouls2 > 1) Tools.drawOutlineText(spriteBatch, x, m2 + new Vector2(0, 50), 5f, 16, Color.Red, Color.Black, xScale);
            }

            // Win counts appear only in human matches, since a computer match needs just one win.
            if (CPAvy == null && !victoryDecided)
            {

                Tools.drawOutlineText(spriteBatch, "wins", new Vector2(Sts.ScreenBoundsSafe.Left + 50f, Sts.ScreenBoundsSafe.Top - 50f), 4f, 16, Color.White, Color.Black, 2f);
                Tools.drawOutlineText(spriteBatch, wins1.ToString(), new Vector2(Sts.ScreenBoundsSafe.Left + 85f, Sts.ScreenBoundsSafe.Top + 50f), 4f, 16, Color.White, Color.Black, 2.5f);

                Tools.drawOutlineText(spriteBatch, "wins", new Vector2(Sts.ScreenBoundsSafe.Right - 250f, Sts.ScreenBoundsSafe.Top - 50f), 4f, 16, Color.White, Color.Black, 2f);
                Tools.drawOutlineText(spriteBatch, wins2.ToString(), new Vector2(Sts.ScreenBoundsSafe.Right - 215f, Sts.ScreenBoundsSafe.Top + 50f), 4f, 16, Color.White, Color.Black, 2.5f);
            }
            spriteBatch.End();

            // Draws only the main fighters (indexes 0 and 2) after the one-second delay.
            if (avatarsFound && timeSinceAvatarsFound > 1 && !victoryDecided)
            {
                AvatarManager.Draw(gameTime, new int[] { 0, 2 });
            }

            spriteBatch.Begin();
            if (showWhite)
            {
                spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, Color.White);
            }

            // The VS panels run only in Setup while the session is Playing.
            if (showdownPhase == ShowdownPhase.Setup && networkSession.SessionState == NetworkSessionState.Playing)
            {
                double amount = timeSetup / Sts.DblVSTime;


                float time1 = 0.1f;
                float time2 = 0.4f;
                float time3 = 0.8f;
                float time4 = 0.9f;

                // amount follows timeSetup as a fraction of DblVSTime. It stays 0 up to 10%, rises
                // to 1 by 40%, holds 1 until 80%, then falls, reaching 0 at 90%. With DblVSTime 2
                // this means 0 until 0.2 s, rising until 0.8 s, 1 until 1.6 s, then falling to 0
                // at 1.8 s.
                amount = 0;
                if (timeSetup > Sts.DblVSTime * time1)
                {
                    amount = (timeSetup - Sts.DblVSTime * time1) / (Sts.DblVSTime * time2 - Sts.DblVSTime * time1);

                    if (timeSetup > Sts.DblVSTime * time2)
                    {
                        amount = 1;

                        if (timeSetup > Sts.DblVSTime * time3)
                        {
                            amount = 1 - (timeSetup - Sts.DblVSTime * time3) / (Sts.DblVSTime * time4 - Sts.DblVSTime * time3);

                            if (timeSetup >= Sts.DblVSTime)
                            {
                                amount = 0;
                            }

                        }

                    }

                }


                // The VS sound starts once the panels begin to move and is restarted if it has
                // finished.
                if (timeSetup > Sts.DblVSTime * time1)
                {
                    if (sound.State != SoundState.Playing)
                    {
                        sound.Play();
                    }
                }

                if (!victoryDecided)
                {
                    drawVSScreen((float)amount);

                }

            }
            spriteBatch.End();

            // The VS copies (indexes 1 and 3) are drawn over the panels only during Setup.
            if (showdownPhase == ShowdownPhase.Setup && !victoryDecided)
            {
                AvatarManager.Draw(gameTime, new int[] { 1, 3 });
            }


            Color fadeColor = Color.Black;
            // TransitionAlpha 255 gives a fully clear overlay; lower values darken the screen
            // during transitions.
            fadeColor.A = (byte)(255 - TransitionAlpha);
            spriteBatch.Begin();
            spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, fadeColor);
            spriteBatch.End();

            base.Draw(gameTime);
        }


        /// <summary>
        /// Draws count copies of the text in the back colour around a circle of radius offset, then
        /// the text itself on top; with count 16, the copies are 22.5 degrees apart.
        /// </summary>
        public static void drawOutlineText(SpriteFont font, SpriteBatch spriteBatch, string text, Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            for (int i = 0; i < count; i++)
            {
                Vector2 pos = position + Tools.RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset;
                spriteBatch.DrawString(font, text, pos, backColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
            spriteBatch.DrawString(font, text, position, foreColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Slides two black panels in from opposite corners and places the VS copies of the avatars
        /// beside the centre; amount 1 means fully in, 0 means a full screen width away.
        /// </summary>
        private void drawVSScreen(float amount)
        {
            int width = Sts.ScreenBounds.Width;
            // The panel is screen-width wide and twice as tall, rotated 45 degrees around its own
            // centre.
            Rectangle bgRect = new Rectangle(0, 0, width, width * 2);

            // For example, amount 0.5 puts each panel half a screen width beyond its final spot.
            float distance = Sts.ScreenBounds.Width * (1 - amount);

            spriteBatch.Draw(Assets.tx_blank, new Vector2(0 - distance, 0), bgRect,
                Color.Black, MathHelper.PiOver4, new Vector2(bgRect.Center.X, bgRect.Center.Y), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(Assets.tx_blank, new Vector2(Sts.ScreenBounds.Right + distance, Sts.ScreenBounds.Bottom), bgRect,
                Color.Black, MathHelper.PiOver4, new Vector2(bgRect.Center.X, bgRect.Center.Y), 1, SpriteEffects.None, 0);
            float avatarXMod = 16f;

            if (secAv1 != null)
            {
                if (secAv1.avatarDescription != null)
                {

                    // The vertical placement is a linear function of the avatar's height.
                    float yPos = 240.4444f * secAv1.avatarDescription.Height + -431.7899f;

                    // The VS copy moves at half the panel's distance and stays a sixteenth of the
                    // safe width off centre, turned a third of a half turn toward the middle.
                    secAv1.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X - distance * .5f - Sts.ScreenBoundsSafe.Width / avatarXMod, yPos - 30f, 650);
                    secAv1.Rotation = new Vector3(0, MathHelper.Pi / 3f, 0);
                    AvatarExpression av = new AvatarExpression();
                    av.LeftEye = AvatarEye.Angry;
                    av.RightEye = AvatarEye.Angry;
                    av.LeftEyebrow = AvatarEyebrow.Angry;
                    av.RightEyebrow = AvatarEyebrow.Angry;
                    av.Mouth = AvatarMouth.Angry;
                    secAv1.customExpression = av;
                }

            }
            if (secAv2 != null)
            {

                if (secAv2.avatarDescription != null)
                {
                    float yPos = 240.4444f * secAv2.avatarDescription.Height + -431.7899f;

                    secAv2.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X + distance * .5f + Sts.ScreenBoundsSafe.Width / avatarXMod, yPos, 650);
                    secAv2.Rotation = new Vector3(0, -MathHelper.Pi / 3f, 0);
                    AvatarExpression av = new AvatarExpression();
                    av.LeftEye = AvatarEye.Angry;
                    av.RightEye = AvatarEye.Angry;
                    av.LeftEyebrow = AvatarEyebrow.Angry;
                    av.RightEyebrow = AvatarEyebrow.Angry;
                    av.Mouth = AvatarMouth.Angry;
                    // Against a human, the right copy gets the fully angry custom face; against
                    // the computer, its expression follows the NotAngryLevels rule instead.
                    if (CPAvy == null)
                    {
                        secAv2.customExpression = av;
                    }
                    else
                    {
                        if (Descriptions.NotAngryLevels.Contains(CPAvy.CPlevel))
                        {
                            secAv2.SetExpression(ExpressionType.Normal);
                        }
                        else
                        {
                            secAv2.SetExpression(ExpressionType.Angry);
                        }
                    }
                }
            }
        }

        #endregion

        #region Enter Phases

        /// <summary>
        /// Runs the entry actions for a phase and sets showdownPhase only at the end, so each case
        /// still sees the previous phase.
        /// </summary>
        void EnterPhase(ShowdownPhase phase)
        {
            switch (phase)
            {
                case ShowdownPhase.Setup:
                    // A new round clears the setup clock, restores both good-time flags, and
                    // returns both fighters to their starting spots, poses and faces.
                    timeSetup = 0;
                    goodTime1 = goodTime2 = true;

                    if (avatar1 != null && avatar2 != null)
                    {
                        avatar1.PlayAnimation(getAnimation(Action.Ready));
                        if (Sts.CurrentLevel < Sts.LastLevel)
                        {
                            avatar2.PlayAnimation(getAnimation(Action.Ready));
                        }

                        avatar1.SetExpression(ExpressionType.Angry);
                        if (CPAvy != null && Descriptions.NotAngryLevels.Contains(CPAvy.CPlevel))
                        {
                            avatar2.SetExpression(ExpressionType.Normal);
                        }
                        else
                        {
                            avatar2.SetExpression(ExpressionType.Angry);
                        }

                        avatar1.Position = new Vector3(Sts.ScreenBoundsSafe.Left + Sts.ScreenBoundsSafe.Width / 5f, 0, 0);
                        avatar1.Rotation = new Vector3(0, MathHelper.PiOver2, 0);

                        avatar2.Position = new Vector3(Sts.ScreenBoundsSafe.Right - Sts.ScreenBoundsSafe.Width / 5f, 0, 0);
                        avatar2.Rotation = new Vector3(0, -MathHelper.PiOver2, 0);
                    }
                    break;

                case ShowdownPhase.Wait:

                    // Holds back system notifications for 10 seconds while the duel is being
                    // timed.
                    Guide.DelayNotifications(TimeSpan.FromSeconds(10));


                    // Only the host chooses the flash time; clients receive it from the host's
                    // packet.
                    foreach (NetworkGamer gamer in networkSession.LocalGamers)
                    {
                        if (gamer.IsHost)
                        {
                            timeFlash = Tools.GetRandomFloat(Sts.FlashMin, Sts.FlashMax);
                            timeDecided = true;
                            break;
                        }
                    }

                    // The flash time is measured from this moment.
                    timeRound = 0;
                    break;

                case ShowdownPhase.Flash:

                    Assets.sfx_flash.Play(1f, Tools.GetRandomFloat(-0.2f, 0.2f), 0);
                    break;

                case ShowdownPhase.Foul:
                    timeFoul = 0;

                    break;

                case ShowdownPhase.Wait2:

                    // Stops the VS sound and starts a 0.2-second white flash if one is not already
                    // running.
                    sound.Stop();

                    if (!showWhite)
                    {
                        showWhite = true;
                        timeWhite = 0.2;
                    }
                    hasShownWhite = false;

                    if (avatar1 != null && avatar2 != null)
                    {
                        // Before the last level, the hit sound plays and the fighters are moved
                        // 151 pixels either side of centre to meet.
                        if (Sts.CurrentLevel < Sts.LastLevel)
                        {
                            Assets.sfx_hit.Play(1f, Tools.GetRandomFloat(-0.2f, 0.2f), 0);
                            avatar1.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X - 151f, 0, 0);
                            avatar1.Rotation = new Vector3(0, MathHelper.PiOver2, 0);

                            avatar2.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X + 151f, 0, 0);
                            avatar2.Rotation = new Vector3(0, -MathHelper.PiOver2, 0);
                        }

                    }
                    timeWait = 3;
                    break;
            }
            showdownPhase = phase;


        }



        #endregion

        #region Check Outcome

        /// <summary>
        /// Pairs the first two tagged Avys found in AllGamers, filling the missing slot with CPAvy.
        /// It decides fouls during Wait and winners after the flash, and does nothing until both
        /// sides exist.
        /// </summary>
        void CheckOutcome()
        {
            Avy avy1, avy2;
            avy2 = null;
            avy1 = null;
            foreach (NetworkGamer gamer in networkSession.AllGamers)
            {
                // Look up the Player instance belonging to this gamer.
                Avy avy = gamer.Tag as Avy;
                if (avy != null)
                {
                    if (avy1 == null)
                    {
                        avy1 = avy;
                    }
                    else if (avy2 == null)
                    {
                        avy2 = avy;
                    }
                }
            }
            if (avy1 == null)
            {
                avy1 = CPAvy;
            }
            else if (avy2 == null)
            {
                avy2 = CPAvy;
            }
            if (avy1 != null && avy2 != null)
            {
                if (showdownPhase == ShowdownPhase.Wait)
                {
                    // Any response during Wait is early. If only one side responded, that side
                    // fouls. If both did, the one with the smaller response time fouls, and equal
                    // times count no foul but still enter Foul.
                    if (avy1.hasResponded || avy2.hasResponded)
                    {
                        if (avy1.hasResponded != avy2.hasResponded)
                        {
                            if (avy1.hasResponded)
                            {
                                fouls1++;
                                Foul(this.avatar1);
                            }
                            else
                            {
                                fouls2++;
                                Foul(this.avatar2);
                            }
                        }
                        else if (avy1.timeResponse < avy2.timeResponse)
                        {
                            fouls1++;
                            Foul(this.avatar1);
                        }
                        else if (avy2.timeResponse < avy1.timeResponse)
                        {
                            fouls2++;
                            Foul(this.avatar2);
                        }

                        sound.Stop();
                        iLoopCount = 0;
                        EnterPhase(ShowdownPhase.Foul);
                    }
                }
                else if (showdownPhase != ShowdownPhase.Wait2)
                {
                    // After the flash, the round resolves when both have responded, or when one
                    // has responded and the other's time is more than 1 second larger. For
                    // example, 0.25 against 1.3 resolves, since 1.3 > 1.25.
                    if (avy1.hasResponded && avy2.hasResponded || (avy1.hasResponded && avy2.timeResponse > avy1.timeResponse + 1 || avy2.hasResponded && avy1.timeResponse > avy2.timeResponse + 1))
                    {
                        // A side trailing the responder by more than 0.5 seconds loses its
                        // good-time flag, so its time is not shown.
                        if (avy1.hasResponded && avy2.timeResponse > avy1.timeResponse + 0.5)
                        {
                            goodTime2 = false;
                        }
                        else if (avy2.hasResponded && avy1.timeResponse > avy2.timeResponse + 0.5)
                        {
                            goodTime1 = false;
                        }
                        // The smaller response time wins and becomes bestTime; equal times are a
                        // tie.
                        if (avy1.timeResponse < avy2.timeResponse)
                        {
                            bestTime = avy1.timeResponse;
                            Winner(this.avatar1);
                            Loser(this.avatar2);
                        }
                        else if (avy2.timeResponse < avy1.timeResponse)
                        {
                            bestTime = avy2.timeResponse;
                            Winner(this.avatar2);
                            Loser(this.avatar1);
                        }

                        else
                        {
                            Tie();
                        }
                        iLoopCount = 0;
                        EnterPhase(ShowdownPhase.Wait2);
                    }
                    else if (showdownPhase == ShowdownPhase.Flash)
                    {
                        // Counts frames where only one side has answered, for the Live timeout in
                        // Update.
                        if (avy1.hasResponded != avy2.hasResponded)
                        {
                            iLoopCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per screen while Playing. It clears fouls, lets the host end the game, then
        /// either loads the next computer level, shows the sell screen, completes the game, shows
        /// the VictoryScreen, or quits.
        /// </summary>
        void Victory(int index)
        {
            if (!victoryDecided && networkSession.SessionState == NetworkSessionState.Playing)
            {
                fouls1 = fouls2 = 0;

                // End the game so that another one can be started
                if (isHost)
                {
                    networkSession.EndGame();
                    // Pumps the session until the ended game leaves the Playing state, so the
                    // following StartGame or screen change sees the new state.
                    while (networkSession.SessionState == NetworkSessionState.Playing)
                    {
                        networkSession.Update();
                    }
                }

                int level = 0;
                Avatar winnerAvatar, loserAvatar;

                // Index 0 makes the left avatar the winner; any other index makes the right one
                // the winner.
                if (index == 0)
                {
                    winnerAvatar = this.avatar1;
                    loserAvatar = this.avatar2;
                }
                else
                {
                    winnerAvatar = this.avatar2;
                    loserAvatar = this.avatar1;
                }

                victoryDecided = true;
                string name = "NONAME";
                // Continues when the session is not Live, or is Live with at least two gamers;
                // otherwise the match is treated as a disconnect.
                if (playMode == PlayMode.Live && networkSession.AllGamers.Count > 1 || playMode != PlayMode.Live)
                {
                    // A computer win (index 2) keeps the name NONAME.
                    if (index == 0 || index == 1)
                    {

                        name = networkSession.AllGamers[index].Gamertag;
                    }
                    if (CPAvy != null)
                    {
                        level = CPAvy.CPlevel;
                    }

                    // A named winner with a computer level above zero means the player beat the
                    // computer, which advances the level. A human match (level 0) or a computer
                    // win goes to the VictoryScreen or, on the last level, completes the game.
                    if (level > 0 && name != "NONAME")
                    {
                        // Trial mode stops at Sts.TrialMaxLevel and sends the player to the sell
                        // screen instead of the next level.
                        if (Guide.IsTrialMode && level >= Sts.TrialMaxLevel)
                        {
                            Sts.CurrentLevel++;
                            this.endedSession = true;
                            NetworkSessionComponent.EndSessionImmediately(ScreenManager);
                            Functions.GoToMainMenu(new SellScreen(PlayMode.Solo));
                        }
                        else
                        {
                            // Restarts the game on the same session and loads a new showdown at
                            // the next level.
                            networkSession.StartGame();
                            Sts.CurrentLevel++;
                            LoadingScreen.Load(ScreenManager, false, null, new OnlineShowdownScreen(networkSession, Sts.CurrentLevel));
                        }
                    }
                    else
                    {
                        if (Sts.CurrentLevel >= Sts.LastLevel)
                        {
                            NetworkSessionComponent.EndSessionImmediately(ScreenManager);

                            endedSession = true;
                            Functions.CompleteGame();
                        }
                        else
                        {
                            LoadingScreen.Load(ScreenManager, false, null, new VictoryScreen(networkSession, winnerAvatar, loserAvatar, name, level));
                        }
                    }
                }
                else
                {
                    quitGame(null, null);
                }
            }

        }

        /// <summary>
        /// Maps a duel action to an avatar animation; Win picks Kick over Punch only for a fast
        /// time that was not invalidated.
        /// </summary>
        AnimationType getAnimation(Action action)
        {
            switch (action)
            {
                case Action.Win:
                    if ((goodTime1 || goodTime2) && bestTime < 0.2)
                        return AnimationType.Kick;
                    return AnimationType.Punch;

                case Action.Lose:
                    return AnimationType.Faint;

                case Action.Foul:
                    return AnimationType.Confused;

                case Action.NotFoul:
                    return AnimationType.Shocked;

                case Action.Tie:
                    return AnimationType.Punch;
                case Action.Ready:
                    return AnimationType.Stance;
                default:
                    return AnimationType.Idle4;
            }
        }

        /// <summary>
        /// Credits the win by comparing the avatar reference with avatar1 and avatar2, so it must
        /// receive one of those two objects.
        /// </summary>
        void Winner(Avatar avatar)
        {
            if (avatar == avatar1)
            {
                wins1++;
            }
            else if (avatar == avatar2)
            {
                wins2++;
            }
            avatar.SetExpression(ExpressionType.Angry);

            // A winning time under 0.01 seconds plays the lightning sound, unless both good-time
            // flags are cleared.
            if (goodTime1 == true || goodTime2 == true)
            {
                if (bestTime < 0.01)
                {
                    Assets.sfx_lightning.Play();
                }
            }
            // On the last level, the winner keeps its current animation.
            if (Sts.CurrentLevel < Sts.LastLevel)
            {
                avatar.PlayAnimation(getAnimation(Action.Win));
            }
        }

        void Loser(Avatar avatar)
        {
            avatar.SetExpression(ExpressionType.Dead);
            avatar.PlayAnimation(getAnimation(Action.Lose));
        }

        /// <summary>
        /// Clears the white flash and both good-time flags, so neither reaction time is shown for
        /// this round.
        /// </summary>
        void Foul(Avatar avatar)
        {
            showWhite = false;
            hasShownWhite = false;
            goodTime1 = goodTime2 = false;
            avatar.SetExpression(ExpressionType.Sad);
            avatar.PlayAnimation(getAnimation(Action.Foul));
        }

        /// <summary>
        /// Both fighters look sad and play the tie animation.
        /// </summary>
        void Tie()
        {
            avatar1.SetExpression(ExpressionType.Sad);
            avatar2.SetExpression(ExpressionType.Sad);
            avatar1.PlayAnimation(getAnimation(Action.Tie));
            avatar2.PlayAnimation(getAnimation(Action.Tie));
        }


        #endregion

    }
}
