/*
 * Runs one online two-player reaction duel, from loading both players' avatars to handing the
 * finished match to a victory screen. Each gamer's tag holds a host or client data object.
 * WriteGamer fills the local one and writes it every frame, and ReadGamer reads the remote one in
 * the same field order. The host alone changes the shared scores, fouls and flash time. Update
 * drives a phase machine through enterPhase, from Initialize to Setup, then Wait, then Flash or
 * Foul, then Outcome, and back to Setup until checkVictory ends the match. Draw stacks the dojo,
 * overlays, score and foul markers, avatars, response-time HUD, VS wipe, faces and transition fade
 * in that order.
 */
#region Using Statements
using System;
using System.Linq;

using Avatar_Showdown;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion
namespace Avatar_Showdown
{
    class OnlineMatchScreen : OnlineGameScreen
    {
        #region Fields
        /// <summary>
        /// Latest host and client data, cached by both ReadGamer and WriteGamer; the Initialize
        /// phase does not advance until both are set.
        /// </summary>
        NetDataHost netHost;
        NetDataClient netClient;
        /// <summary>
        /// firstReadComplete turns true after the first packet from either side is read.
        /// hasWrittenDescription makes only the first written packet carry the avatar description.
        /// </summary>
        bool firstReadComplete, allPlayersLoaded, hasWrittenDescription;
        /// <summary>
        /// Set by checkOutcome when either side responds and drawn as a full-screen white frame;
        /// foul and entering Outcome clear it.
        /// </summary>
        bool showWhite;
        /// <summary>
        /// Timers in seconds, accumulated from ElapsedGameTime. timeRound is reset on entering
        /// Wait, so it measures time since the round began waiting.
        /// </summary>
        double timeSetup, timeRound, timeFoul, timeOutcome;
        AvatarManager avatarManager;
        Avatar avatarHost, avatarClient, avatarHostFace, avatarClientFace;
        MatchPhase phase;

        /// <summary>
        /// Fractions of Sts.DblVSTime at which the VS wipe starts sliding in, is fully in, starts
        /// leaving and is gone. With a DblVSTime of 2, it slides in over 0.2 to 0.8 seconds, holds
        /// until 1.6 and slides out by 1.8.
        /// </summary>
        float vsStart = 0.1f, vsStop = 0.4f, vsLeave = 0.8f, vsEnd = 0.9f;
        /// <summary>
        /// Chosen once in LoadContent from the current level.
        /// </summary>
        Texture2D tx_flash;
        /// <summary>
        /// Created in LoadContent, played while the VS wipe shows, stopped on Foul and Outcome, and
        /// disposed in UnloadContent.
        /// </summary>
        SoundEffectInstance sound;
        #endregion

        #region Initialization
        /// <summary>
        /// Sets up the screen before content loads: short transitions, no dojo from the screen
        /// manager (Draw paints its own), a GamerLeft subscription and the starting Initialize
        /// phase.
        /// </summary>
        public OnlineMatchScreen(NetworkSession networkSession) : base(networkSession)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);

            // The shared wind instance is stopped, disposed and nulled, so later code that checks
            // it for null sees it is gone.
            if (Assets.sfxI_wind != null)
            {
                Assets.sfxI_wind.Stop();
                Assets.sfxI_wind.Dispose(); Assets.sfxI_wind = null;
            }

            Assets.ScreenManager.DrawDojo = false;

            firstReadComplete = false;
            allPlayersLoaded = false;

            // Removed again in UnloadContent, so a closed screen no longer reacts to departures.
            networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(quitGame);

            avatarManager = new AvatarManager();

            phase = MatchPhase.Initialize;
        }

        /// <summary>
        /// Gameplay assets are loaded only when the shared flag says they are missing. Avatar
        /// content loads before any avatar is built in DrawGamer.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            if (!Assets.HasLoadedGameplayAssets) Assets.LoadGamePlayAssets(content);
            avatarManager.LoadContent(content);

            // At or past the last level the cross flash texture is used; otherwise the normal
            // flash texture is used.
            tx_flash = Sts.CurrentLevel >= Sts.LastLevel ? Assets.tx_flash_cross : Assets.tx_flash;
            sound = Assets.sfx_kirby.CreateInstance();
        }

        /// <summary>
        /// Releases avatar content and the sound instance and detaches the GamerLeft handler before
        /// the base class unloads.
        /// </summary>
        public override void UnloadContent()
        {
            avatarManager.UnloadContent();
            sound.Dispose();
            networkSession.GamerLeft -= quitGame;
            base.UnloadContent();
        }
        #endregion

        #region GamerEvents
        /// <summary>
        /// Used both as the GamerLeft handler and directly from Update and victory with null
        /// arguments. The phase is set to Exit first so the marker drawing and the VS wipe stop,
        /// then the session ends and the game returns to the main menu with a disconnect message.
        /// </summary>
        void quitGame(object sender, GamerLeftEventArgs e)
        {
            enterPhase(MatchPhase.Exit);

            NetworkSessionComponent.EndSessionImmediately(ScreenManager);
            MessageBoxScreen mbs = new MessageBoxScreen("you have been disconnected", false);
            Functions.GoToMainMenu(mbs);
        }

        /// <summary>
        /// Gives each gamer a host or client data object by role, only when none exists, so the
        /// same object keeps its state across every packet.
        /// </summary>
        protected override void TagGamer(NetworkGamer gamer)
        {
            if (gamer.Tag == null)
            {
                if (gamer.IsHost) gamer.Tag = new NetDataHost();
                else gamer.Tag = new NetDataClient();
            }
        }

        /// <summary>
        /// Input reaches the data objects only in Wait and Flash. A press during Wait counts as a
        /// foul in checkOutcome, and a press during Flash counts as a response.
        /// </summary>
        protected override void HandleGamerInput(LocalNetworkGamer gamer, InputState input)
        {
            if (phase == MatchPhase.Wait || phase == MatchPhase.Flash)
            {
                if (gamer.IsHost)
                {
                    NetDataHost netHost = gamer.Tag as NetDataHost;

                    if (netHost != null)
                        netHost.HandleInput(input);
                }
                else
                {
                    NetDataClient netClient = gamer.Tag as NetDataClient;

                    if (netClient != null)
                        netClient.HandleInput(input);
                }
            }
        }

        /// <summary>
        /// Must read fields in exactly the order WriteGamer writes them, or every later value is
        /// misread. The host packet carries the whole shared match state, while a client packet
        /// carries only its initialization, description, player index and response.
        /// </summary>
        protected override void ReadGamer(NetworkGamer sender)
        {
            if (sender.IsHost)
            {
                NetDataHost netHost = sender.Tag as NetDataHost;

                if (netHost != null)
                {
                    netHost.IsInitialized = packetReader.ReadBoolean();

                    // The description is read only while the tag has none, so the first packet
                    // read from a gamer is taken to be the one that carries it, matching the
                    // writer's send-once rule.
                    if (netHost.AvatarDescription == null)
                        netHost.AvatarDescription = packetReader.ReadBytes(1021);

                    netHost.PlayerIndex = packetReader.ReadInt32();

                    netHost.ScoreHost = packetReader.ReadInt32();
                    netHost.ScoreClient = packetReader.ReadInt32();
                    netHost.FoulsHost = packetReader.ReadInt32();
                    netHost.FoulsClient = packetReader.ReadInt32();

                    netHost.TimeDecided = packetReader.ReadBoolean();
                    netHost.GoodHostTime = packetReader.ReadBoolean();
                    netHost.GoodClientTime = packetReader.ReadBoolean();
                    netHost.FlashTime = packetReader.ReadDouble();

                    netHost.HasResponded = packetReader.ReadBoolean();
                    netHost.ResponseTime = packetReader.ReadDouble();
                    netHost.BestTime = packetReader.ReadDouble();

                    // Caches the received object so Update, Draw and checkOutcome can use the
                    // remote side's latest values.
                    this.netHost = netHost;

                    firstReadComplete = true;
                }
            }
            else
            {
                NetDataClient netClient = sender.Tag as NetDataClient;

                if (netClient != null)
                {
                    netClient.IsInitialized = packetReader.ReadBoolean();

                    if (netClient.AvatarDescription == null)
                        netClient.AvatarDescription = packetReader.ReadBytes(1021);

                    netClient.PlayerIndex = packetReader.ReadInt32();

                    netClient.HasResponded = packetReader.ReadBoolean();
                    netClient.ResponseTime = packetReader.ReadDouble();

                    this.netClient = netClient;

                    firstReadComplete = true;
                }
            }
        }

        /// <summary>
        /// Branches on whether this machine hosts the session, not on the gamer, so the host always
        /// sends host data and the client always sends client data.
        /// </summary>
        protected override void WriteGamer(LocalNetworkGamer gamer, GameTime gameTime)
        {
            if (networkSession.IsHost)
            {
                NetDataHost netHost = gamer.Tag as NetDataHost;

                if (netHost != null)
                {
                    // The flag passed to Update is (Outcome and timeOutcome over 3) or Foul,
                    // because && binds tighter than ||. For example, Foul passes true at any time,
                    // and Outcome passes true only after 3 seconds.
                    netHost.Update(gameTime, phase, phase == MatchPhase.Outcome && timeOutcome > 3 || phase == MatchPhase.Foul);

                    // Initializes the data lazily from the signed-in gamer on the first write and
                    // records its controller index as an int.
                    if (!netHost.IsInitialized)
                    {
                        netHost.Initialize(gamer.SignedInGamer);
                        netHost.PlayerIndex = (int)(gamer.SignedInGamer.PlayerIndex);
                    }

                    // Field order here is the wire format that ReadGamer mirrors: initialized
                    // flag, optional description, index, scores, fouls, flash timing and response.
                    packetWriter.Write(netHost.IsInitialized);

                    // We only need to send our avatar description once.
                    if (!hasWrittenDescription)
                    {
                        packetWriter.Write(netHost.AvatarDescription);
                        hasWrittenDescription = true;
                    }

                    packetWriter.Write(netHost.PlayerIndex);

                    packetWriter.Write(netHost.ScoreHost);
                    packetWriter.Write(netHost.ScoreClient);
                    packetWriter.Write(netHost.FoulsHost);
                    packetWriter.Write(netHost.FoulsClient);

                    packetWriter.Write(netHost.TimeDecided);
                    packetWriter.Write(netHost.GoodHostTime);
                    packetWriter.Write(netHost.GoodClientTime);
                    packetWriter.Write(netHost.FlashTime);

                    packetWriter.Write(netHost.HasResponded);
                    packetWriter.Write(netHost.ResponseTime);
                    packetWriter.Write(netHost.BestTime);

                    this.netHost = netHost;
                }
            }
            else
            {
                NetDataClient netClient = gamer.Tag as NetDataClient;

                if (netClient != null)
                {
                    // Same flag as on the host side, so both peers update their data under
                    // identical phase conditions.
                    netClient.Update(gameTime, phase, phase == MatchPhase.Outcome && timeOutcome > 3 || phase == MatchPhase.Foul);

                    if (!netClient.IsInitialized)
                    {
                        netClient.Initialize(gamer.SignedInGamer);
                        netClient.PlayerIndex = (int)(gamer.SignedInGamer.PlayerIndex);
                    }

                    packetWriter.Write(netClient.IsInitialized);

                    // We only need to send our avatar description once.
                    if (!hasWrittenDescription)
                    {
                        packetWriter.Write(netClient.AvatarDescription);
                        hasWrittenDescription = true;
                    }

                    packetWriter.Write(netClient.PlayerIndex);

                    packetWriter.Write(netClient.HasResponded);
                    packetWriter.Write(netClient.ResponseTime);

                    this.netClient = netClient;
                }
            }
        }

        /// <summary>
        /// Once any packet has arrived, builds each side's avatars the first time that gamer is
        /// drawn. Each side gets a body, which stands at one fifth of the safe width in from its
        /// edge, and a face, which the VS screen uses.
        /// </summary>
        protected override void DrawGamer(NetworkGamer gamer)
        {
            if (firstReadComplete == true)
            {
                if (gamer.IsHost && avatarHost == null)
                {
                    NetDataHost netHost = gamer.Tag as NetDataHost;

                    // Both avatars come from the received description, so the avatars can't be
                    // built before ReadGamer has stored it.
                    avatarHost = new Avatar(netHost.AvatarDescription);
                    avatarHostFace = new Avatar(netHost.AvatarDescription);
                    avatarHost.Position = new Vector3(Sts.ScreenBoundsSafe.Left + (Sts.ScreenBoundsSafe.Width / 5f) * 1, 0, 0);
                    avatarHost.Velocity = new Vector3(0f, 0f, 0f);
                    avatarHost.Rotation = new Vector3(0f, MathHelper.PiOver2, 0f);
                    avatarHost.SetExpression(ExpressionType.Angry);

                    // Body and face are added in that order for each side, so bodies and faces
                    // alternate in the manager.
                    avatarManager.AddAvatar(avatarHost);
                    avatarManager.AddAvatar(avatarHostFace);

                    avatarHost.PlayAnimation(getAnimation(Action.Ready));
                    avatarHostFace.PlayAnimation(AnimationType.Idle4);
                }
                else if (gamer.IsHost == false && avatarClient == null)
                {
                    NetDataClient netClient = gamer.Tag as NetDataClient;

                    avatarClient = new Avatar(netClient.AvatarDescription);
                    avatarClientFace = new Avatar(netClient.AvatarDescription);
                    avatarClient.Position = new Vector3(Sts.ScreenBoundsSafe.Right - (Sts.ScreenBoundsSafe.Width / 5f) * 1, 0, 0); ;
                    avatarClient.Velocity = new Vector3(0f, 0f, 0f);
                    avatarClient.Rotation = new Vector3(0f, MathHelper.PiOver2, 0f);
                    avatarClient.SetExpression(ExpressionType.Angry);

                    avatarManager.AddAvatar(avatarClient);
                    avatarManager.AddAvatar(avatarClientFace);

                    avatarClient.PlayAnimation(getAnimation(Action.Ready));
                    avatarClientFace.PlayAnimation(AnimationType.Idle4);
                }
            }
        }
        #endregion

        #region GameLogic
        /// <summary>
        /// Runs the phase machine each frame after the base update. Avatar animation updates at the
        /// end in every phase.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (phase == MatchPhase.None)
            {
                bool allinit = false;

                // allinit ends true only if at least one gamer is tagged and every tagged gamer
                // reports initialized; untagged gamers are skipped. With one ready and one unready
                // gamer, the loop breaks with false.
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    NetData netData = gamer.Tag as NetData;

                    if (netData != null)
                    {
                        if (netData.IsInitialized == true)
                            allinit = true;
                        else
                        {
                            allinit = false;
                            break;
                        }
                    }
                }

                if (firstReadComplete == true)
                {
                    if (allinit == true)
                        enterPhase(MatchPhase.Initialize);
                }
            }
            else
            {
                // Leaves the match when the phase is Exit or the session is gone or ended, unless
                // Sts.justQuitMatch is set, in which case normal timing continues.
                if (!Sts.justQuitMatch &&
                    (phase == MatchPhase.Exit ||
                    networkSession == null ||
                    networkSession.IsDisposed ||
                    networkSession.SessionState == NetworkSessionState.Ended))
                {
                    Sts.justQuitMatch = false;
                    quitGame(null, null);
                }
                else
                {
                    // Runs in every phase here but is zeroed on entering Wait, so the flash check
                    // compares time since Wait began.
                    timeRound += gameTime.ElapsedGameTime.TotalSeconds;

                    if (phase == MatchPhase.Initialize)
                    {
                        // Setup positions and animates all four avatars, so it must not be entered
                        // until both data objects and all avatars exist.
                        if (netHost != null && netClient != null &&
                            avatarHost != null && avatarHostFace != null &&
                            avatarClient != null && avatarClientFace != null)
                        {
                            enterPhase(MatchPhase.Setup);
                        }
                    }
                    else if (phase == MatchPhase.Setup)
                    {
                        timeSetup += gameTime.ElapsedGameTime.TotalSeconds;

                        // The Setup phase, with its VS wipe, lasts Sts.DblVSTime seconds before
                        // the round starts waiting.
                        if (timeSetup >= Sts.DblVSTime)
                            enterPhase(MatchPhase.Wait);
                    }
                    else if (phase == MatchPhase.Wait)
                    {
                        // Each peer compares its own timer with the flash time the host chose and
                        // sent, so both flash once their local timer passes it.
                        if (netHost != null)
                            if (netHost.TimeDecided == true && timeRound >= netHost.FlashTime)
                                enterPhase(MatchPhase.Flash);

                        // During Wait this catches early presses, which become fouls.
                        checkOutcome();
                    }
                    else if (phase == MatchPhase.Flash)
                    {
                        checkOutcome();
                    }
                    else if (phase == MatchPhase.Foul)
                    {
                        // The foul message shows for 1.5 seconds, then the host's foul counts
                        // decide what follows. With a FoulsToLose of 2, a host's second foul gives
                        // the round to the client and clears the host's count; below the limit, a
                        // new round starts.
                        if (timeFoul < 1.5f)
                            timeFoul += gameTime.ElapsedGameTime.TotalSeconds;
                        else
                        {
                            if (netHost != null)
                            {
                                if (netHost.FoulsHost >= Sts.FoulsToLose)
                                {
                                    winner(1);
                                    loser(0);
                                    netHost.FoulsHost = 0;

                                    if (networkSession.IsHost)
                                    {
                                        // Keeps the local tag pointing at the updated host data so
                                        // the next packet sends the cleared foul count.
                                        networkSession.LocalGamers[0].Tag = netHost;
                                    }
                                    enterPhase(MatchPhase.Outcome);
                                }
                                else if (netHost.FoulsClient >= Sts.FoulsToLose)
                                {
                                    winner(0);
                                    loser(1);
                                    netHost.FoulsClient = 0;

                                    if (networkSession.IsHost)
                                    {
                                        networkSession.LocalGamers[0].Tag = netHost;
                                    }
                                    enterPhase(MatchPhase.Outcome);
                                }
                                else
                                {
                                    enterPhase(MatchPhase.Setup);
                                }
                            }
                        }
                    }
                    else if (phase == MatchPhase.Outcome)
                    {
                        timeOutcome += gameTime.ElapsedGameTime.TotalSeconds;

                        // After the outcome has shown for 3 seconds, a new round starts only while
                        // the session still plays and nobody has reached the wins needed; otherwise
                        // checkVictory has already moved to the victory screen.
                        if (timeOutcome > 3 && networkSession.SessionState == NetworkSessionState.Playing && checkVictory() == false)
                            enterPhase(MatchPhase.Setup);
                    }
                }
            }
            // Avatar animations advance every frame, whatever the phase.
            avatarManager.Update(gameTime);
        }

        /// <summary>
        /// Stores the new phase first, then runs that phase's entry work. Initialize, Exit and None
        /// have no entry work beyond the phase change.
        /// </summary>
        void enterPhase(MatchPhase phase)
        {
            this.phase = phase;

            switch (phase)
            {
                case MatchPhase.Setup:
                    timeSetup = 0;

                    // The host marks both response times as good again, so the HUD can show them
                    // for the new round.
                    if (networkSession.IsHost)
                    {
                        netHost.GoodHostTime = netHost.GoodClientTime = true;
                        networkSession.LocalGamers[0].Tag = netHost;
                    }

                    avatarHost.PlayAnimation(getAnimation(Action.Ready));
                    avatarClient.PlayAnimation(getAnimation(Action.Ready));
                    avatarHost.SetExpression(ExpressionType.Angry);
                    avatarClient.SetExpression(ExpressionType.Angry);
                    // Puts the bodies back at their starting spots. The client is turned by
                    // -PiOver2, opposite the host, so the two face each other.
                    avatarHost.Position = new Vector3(Sts.ScreenBoundsSafe.Left + (Sts.ScreenBoundsSafe.Width / 5f) * 1, 0, 0);
                    avatarHost.Rotation = new Vector3(0f, MathHelper.PiOver2, 0f);
                    avatarClient.Position = new Vector3(Sts.ScreenBoundsSafe.Right - (Sts.ScreenBoundsSafe.Width / 5f) * 1, 0, 0); ;
                    avatarClient.Rotation = new Vector3(0f, -MathHelper.PiOver2, 0f);

                    break;
                case MatchPhase.Wait:
                    // Notifications are held back for 10 seconds while the round runs. The host
                    // picks a random flash time between Sts.FlashMin and Sts.FlashMax and flags it
                    // as decided; the client receives both with the next packet.
                    timeRound = 0;
                    Guide.DelayNotifications(TimeSpan.FromSeconds(10));

                    if (networkSession.IsHost)
                    {
                        netHost.FlashTime = Tools.GetRandomFloat(Sts.FlashMin, Sts.FlashMax);
                        netHost.TimeDecided = true;

                        networkSession.LocalGamers[0].Tag = netHost;
                    }
                    break;
                case MatchPhase.Flash:
                    // Plays at full volume and centre pan with a random pitch shift of up to 0.2
                    // either way, so repeated flashes sound slightly different.
                    Assets.sfx_flash.Play(1f, Tools.GetRandomFloat(-0.2f, 0.2f), 0f);
                    break;
                case MatchPhase.Foul:
                    timeFoul = 0;
                    break;
                case MatchPhase.Outcome:
                    // Restarts the outcome timer, hides the white frame and stops the VS sound.
                    timeOutcome = 0;
                    showWhite = false;
                    sound.Stop();
                    break;
            }
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Sets full vibration only while the flash is showing.
            if (phase == MatchPhase.Flash) Sts.VibrationLevel = 1f;
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Background, flash or foul overlay, then markers and scores in one batch; then avatars,
        /// HUD, white frame, VS wipe, faces and finally the fade overlay, each later layer drawn
        /// over the earlier ones.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Draw Background
            spriteBatch.Begin(); spriteBatch.Draw(Assets.tx_dojo, Sts.ScreenBounds, Color.White); switch (phase)
            {
                case MatchPhase.Flash:
                    // The flash texture's origin is its centre, so it sits centred on the safe
                    // area.
                    spriteBatch.Draw(
                        tx_flash,
                        new Vector2(Sts.ScreenBoundsSafe.Center.X, Sts.ScreenBoundsSafe.Center.Y),
                        null,
                        Color.White,
                        0f,
                        new Vector2(tx_flash.Width, tx_flash.Height) / 2,
                        1f,
                        SpriteEffects.None,
                        0f);
                    break;
                case MatchPhase.Foul:
                    // Alpha 100 of 255 darkens the scene without hiding it behind the foul
                    // message.
                    Color backColor = Color.Black;
                    backColor.A = 100;
                    spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, backColor);

                    string text = Resources.FoulMessage;
                    Vector2 messageSize = Assets.font_Karate_36.MeasureString(text);
                    Rectangle rectMessage = new Rectangle(0, 0, (int)messageSize.X, (int)messageSize.Y);
                    // Centres the message on the safe area. A 300 by 50 message with a centre at
                    // (640, 360) lands at (490, 335).
                    rectMessage.X = Sts.ScreenBoundsSafe.Center.X - rectMessage.Width / 2;
                    rectMessage.Y = Sts.ScreenBoundsSafe.Center.Y - rectMessage.Height / 2;

                    drawOutlineText(Assets.font_Karate_36, spriteBatch, text, new Vector2(rectMessage.X, rectMessage.Y), 3, 16, Color.White, Color.Black, 1f);
                    break;
            }

            // Each side shows up to two red foul markers, the second 50 pixels below the first,
            // plus its wins label and score. All of these are read from the host data, since only
            // the host keeps the counts.
            if (phase != MatchPhase.Exit && phase != MatchPhase.Initialize)
            {
                string foulMarker = Resources.FoulMarker;
                float foulMarkerScale = 1.7f;
                Vector2 vecFoulHost = new Vector2(Sts.ScreenBoundsSafe.Left + 265, Sts.ScreenBoundsSafe.Top - 37);
                Vector2 vecFoulClient = new Vector2(Sts.ScreenBoundsSafe.Right - 305, Sts.ScreenBoundsSafe.Top - 37);

                if (netHost.FoulsHost > 0)
                    Tools.drawOutlineText(spriteBatch, foulMarker, vecFoulHost,
                        5, 16, Color.Red, Color.Black, foulMarkerScale);
                if (netHost.FoulsClient > 0)
                    Tools.drawOutlineText(spriteBatch, foulMarker, vecFoulClient,
                        5, 16, Color.Red, Color.Black, foulMarkerScale);
                if (netHost.FoulsHost > 1)
                    Tools.drawOutlineText(spriteBatch, foulMarker, vecFoulHost + new Vector2(0, 50),
                        5, 16, Color.Red, Color.Black, foulMarkerScale);
                if (netHost.FoulsClient > 1)
                    Tools.drawOutlineText(spriteBatch, foulMarker, vecFoulClient + new Vector2(0, 50),
                        5, 16, Color.Red, Color.Black, foulMarkerScale);

                
                //draw wins text
                Tools.drawOutlineText(spriteBatch, Resources.WinsText, new Vector2(Sts.ScreenBoundsSafe.Left + 50, Sts.ScreenBoundsSafe.Top - 50), 4, 16, Color.White, Color.Black, 2);
                //draw wins host
                Tools.drawOutlineText(spriteBatch, "" + netHost.ScoreHost, new Vector2(Sts.ScreenBoundsSafe.Left + 85, Sts.ScreenBoundsSafe.Top + 50), 4, 16, Color.White, Color.Black, 2.5f);
                //draw wins text
                Tools.drawOutlineText(spriteBatch, Resources.WinsText, new Vector2(Sts.ScreenBoundsSafe.Right - 250, Sts.ScreenBoundsSafe.Top - 50), 4, 16, Color.White, Color.Black, 2);
                //draw wins client
                Tools.drawOutlineText(spriteBatch, "" + netHost.ScoreClient, new Vector2(Sts.ScreenBoundsSafe.Right - 215, Sts.ScreenBoundsSafe.Top + 50), 4, 16, Color.White, Color.Black, 2.5f);
            }
            spriteBatch.End();

            // Draw Avatars
            if (phase != MatchPhase.None && phase != MatchPhase.Initialize)
                avatarManager.Draw(gameTime, 0, 2);

            drawHud();

            spriteBatch.Begin();

            // Flash White
            if (showWhite == true)
                spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, Color.White);

            if (phase == MatchPhase.Setup && networkSession.SessionState == NetworkSessionState.Playing)
            {
                // Builds the wipe amount in pieces: 0 before vsStart, rising to 1 by vsStop,
                // holding until vsLeave, falling after it and 0 from DblVSTime on. With a
                // DblVSTime of 2 and a timeSetup of 0.5, the amount is (0.5 - 0.2) / 0.6 = 0.5; at
                // 1.7 it is 1 - 0.1 / 0.2 = 0.5.
                double amount = timeSetup / Sts.DblVSTime; amount = 0;

                if (timeSetup > Sts.DblVSTime * vsStart)
                {
                    amount = (timeSetup - Sts.DblVSTime * vsStart) / (Sts.DblVSTime * (vsStop) - Sts.DblVSTime * vsStart);

                    if (timeSetup > Sts.DblVSTime * vsStop)
                    {
                        amount = 1;

                        if (timeSetup > Sts.DblVSTime * vsLeave)
                        {
                            amount = 1 - (timeSetup - Sts.DblVSTime * vsLeave) / (Sts.DblVSTime * vsEnd - Sts.DblVSTime * vsLeave);

                            if (timeSetup >= Sts.DblVSTime)
                                amount = 0;
                        }
                    }
                }

                // Starts the sound as the wipe begins and starts it again if it is not playing
                // while Setup goes on.
                if (timeSetup > Sts.DblVSTime * vsStart && sound.State != SoundState.Playing)
                    sound.Play();

                if (phase != MatchPhase.Exit)
                    drawVSScreen((float)amount);
            }
            spriteBatch.End();

            // Draw Faces
            if (phase == MatchPhase.Setup)
                avatarManager.Draw(gameTime, 1, 3);

            // Draw Transition Screen
            Color bgColor = Color.Black;
            // The overlay is opaque when TransitionAlpha is 0 and transparent when it reaches 255,
            // so it fades the screen in and out with the transition.
            bgColor.A = (byte)(255 - TransitionAlpha);
            spriteBatch.Begin();
            spriteBatch.Draw(Assets.tx_blank, Sts.ScreenBounds, bgColor);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Shows the host's and the client's response times in two parchment panels either side of
        /// the centre, but only while at least one of the round's times still counts as good. The
        /// client panel falls back to the host's time if no client data exists yet.
        /// </summary>
        void drawHud()
        {
            if (phase != MatchPhase.Initialize)
            {
                spriteBatch.Begin();

                bool possiblePoint = netHost.GoodClientTime || netHost.GoodHostTime;

                if (phase != MatchPhase.Initialize && phase != MatchPhase.None)
                {
                    if (possiblePoint == true)
                    {
                        // Draw host response time
                        Rectangle panel = new Rectangle(0, 0, 160, 70);
                        // Rounds to two places and pads to four characters, so 0.3 shows as
                        // "0.30". The text's right edge sits 30 pixels left of the centre.
                        string responseTime = "" + Math.Round(netHost.ResponseTime, 2);
                        for (; responseTime.Length < 4; responseTime += "0") ;
                        Vector2 textSize = Assets.font_Karate_36.MeasureString(responseTime);
                        Vector2 textPos = new Vector2(Sts.ScreenBoundsSafe.Center.X - textSize.X - 30, Sts.ScreenBoundsSafe.Top + 20);

                        panel.X = Sts.ScreenBoundsSafe.Center.X - 10 - panel.Width;
                        panel.Y = Sts.ScreenBoundsSafe.Top + 10;

                        spriteBatch.Draw(Assets.tx_parchment, panel, Sts.ColorParchment);
                        Tools.drawOutlineText(spriteBatch, responseTime,
                            textPos, 3, 16, Color.White, Color.Black, 1);

                        // Draw client response time
                        panel = new Rectangle(0, 0, 160, 70);
                        responseTime = "" + Math.Round(netClient != null ? netClient.ResponseTime : netHost.ResponseTime, 2);
                        for (; responseTime.Length < 4; responseTime += "0") ;
                        textSize = Assets.font_Karate_36.MeasureString(responseTime);
                        textPos = new Vector2(Sts.ScreenBoundsSafe.Center.X + 30, Sts.ScreenBoundsSafe.Top + 20);

                        panel.X = Sts.ScreenBoundsSafe.Center.X + 10;
                        panel.Y = Sts.ScreenBoundsSafe.Top + 10;

                        spriteBatch.Draw(Assets.tx_parchment, panel, Sts.ColorParchment);
                        Tools.drawOutlineText(spriteBatch, responseTime,
                            textPos, 3, 16, Color.White, Color.Black, 1);
                    }
                }

                spriteBatch.End();
            }
        }

        /// <summary>
        /// Draws the text count times in the back colour at points around a circle of radius
        /// offset, then draws it once in the front colour on top. With a count of 16, the copies
        /// are spaced 2π/16 radians apart, starting at one step and ending at a full turn.
        /// </summary>
        public static void drawOutlineText(SpriteFont font, SpriteBatch spriteBatch, string text, Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            for (int i = 0; i < count; i++)
            {
                Vector2 placementPos = position + Tools.RadiansToVector((float)(Math.PI * 2 / count) * (i + 1)) * offset;
                spriteBatch.DrawString(font, text, placementPos, backColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
            spriteBatch.DrawString(font, text, position, foreColor, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Two black rectangles, as wide as the screen and twice as tall, are turned 45 degrees
        /// about their centres at the top-left and bottom-right corners. xpos pushes them outward:
        /// with a width of 1280, an amount of 1 gives a shift of 0 (closed) and 0.5 gives 640.
        /// </summary>
        void drawVSScreen(float amount)
        {
            Rectangle backRect = new Rectangle(0, 0, Sts.ScreenBounds.Width, Sts.ScreenBounds.Width * 2);
            float xpos = Sts.ScreenBounds.Width * (1f - amount);
            spriteBatch.Draw(Assets.tx_blank,
                new Vector2(-xpos, 0),
                backRect,
                Color.Black,
                MathHelper.PiOver4,
                new Vector2(backRect.Center.X, backRect.Center.Y),
                1f,
                SpriteEffects.None,
                0f);
            spriteBatch.Draw(Assets.tx_blank,
                new Vector2(Sts.ScreenBounds.Right + xpos, Sts.ScreenBounds.Bottom),
                backRect,
                Color.Black,
                MathHelper.PiOver4,
                new Vector2(backRect.Center.X, backRect.Center.Y),
                1f,
                SpriteEffects.None,
                0f);



            // Face positions are recomputed on every call, sliding in with half of xpos and
            // sitting one sixteenth of the safe width from the centre at depth 650. Each is turned
            // π/3 toward the middle.
            float faceDivisor = 16f;
            if (avatarHostFace != null) if (avatarHostFace.avatarDescription != null)
            {
                // Height is a linear function of the avatar's body height, and the host face is
                // lowered a further 30 units.
                float hostHeight = 1f * avatarHostFace.avatarDescription.Height * 240.4444f + (-431.7899f);
                avatarHostFace.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X - xpos * 0.5f - Sts.ScreenBoundsSafe.Width / faceDivisor, hostHeight - 30, 650);
                avatarHostFace.Rotation = new Vector3(0, (float)(Math.PI / 3f), 0);
                // The host face uses a custom expression with every feature set to angry, while
                // the client face uses the shared angry expression type.
                AvatarExpression ex = new AvatarExpression() { LeftEye = AvatarEye.Angry, RightEye = AvatarEye.Angry, LeftEyebrow = AvatarEyebrow.Angry, RightEyebrow = AvatarEyebrow.Angry, Mouth = AvatarMouth.Angry };
                avatarHostFace.customExpression = ex;
            }
            if (avatarClientFace != null) if (avatarClientFace.avatarDescription != null)
            {
                float clientHeight = 1f * avatarClientFace.avatarDescription.Height * 240.4444f + (-431.7899f);
                avatarClientFace.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X + xpos * 0.5f + Sts.ScreenBoundsSafe.Width / faceDivisor, clientHeight, 650);
                avatarClientFace.Rotation = new Vector3(0, (float)(-Math.PI / 3f), 0);
                avatarClientFace.SetExpression(ExpressionType.Angry);
            }
        }

        /// <summary>
        /// Maps a round result to an animation. A win becomes a kick only when a time still counts
        /// as good and the best time is under 0.2 seconds; otherwise it is a punch. Any unlisted
        /// action falls back to Idle4.
        /// </summary>
        AnimationType getAnimation(Action action)
        {
            switch (action)
            {
                case Action.Win:
                    if ((netHost.GoodHostTime || netHost.GoodClientTime) && netHost.BestTime < 0.2)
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
            }
            return AnimationType.Idle4;
        }
        #endregion

        #region Outcomes
        /// <summary>
        /// Called in Wait and Flash. Any response shows the white frame, which foul clears again
        /// whenever it charges a foul.
        /// </summary>
        void checkOutcome()
        {
            if (netHost.HasResponded == true || netClient.HasResponded == true)
                showWhite = true;

            if (phase == MatchPhase.Wait)
            {
                // In Wait, any response is early. If only one side responded, that side fouls; if
                // both did, the earlier one fouls; if their times are equal, no foul is counted
                // but the Foul phase still begins.
                if ((netHost.HasResponded || netClient.HasResponded) == true)
                {
                    if (netHost.HasResponded != netClient.HasResponded)
                    {
                        if (netHost.HasResponded)
                            foul(0);
                        else
                            foul(1);
                    }
                    else if (netHost.ResponseTime < netClient.ResponseTime)
                        foul(0);
                    else if (netClient.ResponseTime < netHost.ResponseTime)
                        foul(1);
                    
                    //foul and quit the current round;
                    sound.Stop();
                    enterPhase(MatchPhase.Foul);
                    return;
                }
            }
            // Outside Outcome, the round resolves when both have responded, or one has responded
            // and the other's time has passed 1.5 seconds.
            if (phase != MatchPhase.Outcome)
            {
                if ((netHost.HasResponded && netClient.HasResponded) ||
                    (netHost.HasResponded && netClient.ResponseTime > 1.5) ||
                    (netClient.HasResponded && netHost.ResponseTime > 1.5))
                {
                    if (networkSession.IsHost)
                    {
                        // The host marks a time as not good when it trails the other by more than
                        // 0.5 seconds. For host 0.25 and client 0.9, GoodClientTime becomes false
                        // and BestTime becomes 0.25.
                        if (netHost.HasResponded && netClient.ResponseTime > netHost.ResponseTime + 0.5)
                            netHost.GoodClientTime = false;
                        else if (netClient.HasResponded && netHost.ResponseTime > netClient.ResponseTime + 0.5)
                            netHost.GoodHostTime = false;

                        netHost.BestTime = Math.Min(netHost.ResponseTime, netClient.ResponseTime);

                        networkSession.LocalGamers[0].Tag = netHost;
                    }

                    // The host decides at once and marks its own response so the client sees it.
                    // The client resolves only after the host data reports WinnerDecided. The
                    // lower response time wins, and equal times tie.
                    if (networkSession.IsHost || netHost.WinnerDecided == true)
                    {
                        if (networkSession.IsHost)
                        {
                            netHost.HasResponded = true;
                            networkSession.LocalGamers[0].Tag = netHost;
                        }
                        //Enter outcome and decide who won the round.
                        if (netHost.ResponseTime < netClient.ResponseTime)
                        {
                            winner(0);
                            loser(1);
                        }
                        else if (netClient.ResponseTime < netHost.ResponseTime)
                        {
                            winner(1);
                            loser(0);
                        }
                        else
                        {
                            tie();
                        }
                        enterPhase(MatchPhase.Outcome);
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 is the host and 1 is the client. Only the host increments scores, and the client
        /// receives them in the next packet. Lightning plays when the client's time is still good,
        /// or when the host's is and the best time is under 0.01 seconds.
        /// </summary>
        void winner(int index)
        {
            if (networkSession.IsHost)
            {
                if (index == 0)
                    netHost.ScoreHost++;
                else if (index == 1)
                    netHost.ScoreClient++;
                networkSession.LocalGamers[0].Tag = netHost;
            }

            if (index == 0)
            {
                avatarHost.SetExpression(ExpressionType.Angry);
                avatarHost.PlayAnimation(getAnimation(Action.Win));
            }
            else if (index == 1)
            {
                avatarClient.SetExpression(ExpressionType.Angry);
                avatarClient.PlayAnimation(getAnimation(Action.Win));
            }

            if (netHost.GoodClientTime == true || (netHost.GoodHostTime == true && netHost.BestTime < 0.01))
                Assets.sfx_lightning.Play();
        }

        /// <summary>
        /// Shows the losing side with a dead expression and the faint animation; scores are left
        /// alone.
        /// </summary>
        void loser(int index)
        {
            if (index == 0)
            {
                avatarHost.SetExpression(ExpressionType.Dead);
                avatarHost.PlayAnimation(getAnimation(Action.Lose));
            }
            else if (index == 1)
            {
                avatarClient.SetExpression(ExpressionType.Dead);
                avatarClient.PlayAnimation(getAnimation(Action.Lose));
            }
        }

        /// <summary>
        /// Only the host counts the foul and clears both good-time flags, which hides the HUD
        /// times. Both peers show the fouling side's confused, sad reaction.
        /// </summary>
        void foul(int index)
        {
            showWhite = false;

            if (networkSession.IsHost)
            {
                if (index == 0)
                    netHost.FoulsHost++;
                else if (index == 1)
                    netHost.FoulsClient++;

                netHost.GoodHostTime = false;
                netHost.GoodClientTime = false;

                networkSession.LocalGamers[0].Tag = netHost;
            }

            if (index == 0)
            {
                avatarHost.SetExpression(ExpressionType.Sad);
                avatarHost.PlayAnimation(getAnimation(Action.Foul));
            }
            else if (index == 1)
            {
                avatarClient.SetExpression(ExpressionType.Sad);
                avatarClient.PlayAnimation(getAnimation(Action.Foul));
            }
        }

        /// <summary>
        /// Both sides look sad and punch; no score changes on a tie.
        /// </summary>
        void tie()
        {
            avatarHost.SetExpression(ExpressionType.Sad);
            avatarClient.SetExpression(ExpressionType.Sad);
            avatarHost.PlayAnimation(getAnimation(Action.Tie));
            avatarClient.PlayAnimation(getAnimation(Action.Tie));
        }
        #endregion

        #region Winners
        /// <summary>
        /// Check to see who won the match if someone won the match.  If it returns false 
        /// the match continues as normal, otherwise it forces the game to end.
        /// </summary>
        /// <returns>Whether or not the match should end.</returns>
        bool checkVictory()
        {
            // The host score is checked first, so if both reach Sts.WinsToWin together, the host
            // is declared the winner.
            if (netHost != null)
            {
                if (netHost.ScoreHost >= Sts.WinsToWin && networkSession.AllGamers[0] != null)
                {
                    victory(0);
                    return true;
                }
                else if (netHost.ScoreClient >= Sts.WinsToWin && networkSession.AllGamers.Count > 1)
                {
                    victory(1);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends the game from the host unless already exiting. With two or more gamers, it opens
        /// the victory screen with the winner's avatar first, the loser's second and the winner's
        /// gamertag taken from the AllGamers entry at the winner's index; otherwise it leaves the
        /// match.
        /// </summary>
        void victory(int index)
        {
            if (phase != MatchPhase.Exit && networkSession.IsHost)
            {
                // EndGame moves the session out of the Playing state, which stops the Outcome
                // branch of Update from calling checkVictory again.
                networkSession.EndGame();
            }
            if (networkSession.AllGamers.Count > 1)
            {
                if (index == 0)
                {
                    LoadingScreen.Load(ScreenManager, false, null, new VictoryScreen(networkSession, avatarHost, avatarClient, networkSession.AllGamers[0].Gamertag));
                }
                else if (index == 1)
                {
                    LoadingScreen.Load(ScreenManager, false, null, new VictoryScreen(networkSession, avatarClient, avatarHost, networkSession.AllGamers[1].Gamertag));
                }
            }
            else
            {
                quitGame(null, null);
            }
        }
        #endregion
    }
}
