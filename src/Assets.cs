/*
 * Holds the game's shared assets as static fields that the rest of the program reads directly,
 * such as Ball.Draw using tx_blank and LobbyScreen using font_Karate_36, button_A and
 * tx_checkmark. Loading happens in stages. Initialize runs first: it stores the ContentManager and
 * graphics objects, loads fonts, textures, sounds and controller glyphs, and fills the text
 * messages. LoadGamePlayAssets later loads the avatar animations and builds the four avatars and
 * their AvatarManager. The two video loaders read the ContentManager that Initialize stored, so
 * they depend on Initialize having run.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Avatar_Showdown
{
    /// <summary>
    /// Every field stays null until the loader that assigns it runs, and nothing here checks for
    /// that before a field is read.
    /// </summary>
    static class Assets
    {
        /// <summary>
        /// These strings are assigned only by loadMessages, which Initialize calls as its last
        /// step.
        /// </summary>
        static public String jonnyMessage, jeremyMessage, jesseMessage, tyMessage, calleVoMessage, creditsMessage;
        
        // Fonts --------------------------------------------
        static public SpriteFont
            font_Karate_36,
            font_Verdana,
            font_VerdanaS;

        // SOUNDS --------------------------------------------
        static public SoundEffect
            sfx_kirby,
            sfx_menu_accept,
            sfx_menu_move;

        /// <summary>
        /// Initialize loads the flash, hit, lightning and wind effects along with the menu sounds.
        /// </summary>
        static public SoundEffect
            sfx_flash, sfx_lightning, sfx_wind, sfx_hit;

        static public SoundEffectInstance
            sfxI_wind;

        // TEXTURES --------------------------------------------


        static public Texture2D
            tx_blank,
            tx_gradient,
            tx_parchment,
            tx_dojo,
            tx_vs,
            tx_speech,
            tx_spinner,
            tx_title,
            tx_flash,
            tx_flash_cross,
            tx_checkmark,
            tx_logo,
            tx_trailer_thumb;

        /// <summary>
        /// Controller glyph textures are loaded in Initialize, and RandomButtonTexture picks from
        /// the four face buttons among them.
        /// </summary>
        static public Texture2D 
            button_A,
            button_B,
            button_X,
            button_Y,
            button_LT,
            button_RT,
            button_LS, 
            button_RS;

        // AVATAR ANIMATION ------------------------------------

        static public CustomAvatarAnimation.CustomAvatarAnimationData
            av_punch,
            av_kick,
            av_faint,
            av_push,
            av_test;
        
        // AVATAR ----------------------------------------------

        static public Avatar 
            jonnyAv,
            jesseAv,
            jeremyAv,
            tyAv;
        
        // AVATAR MANAGER --------------------------------------
        static public AvatarManager MeetManager;

        // VIDEO ---------------------------
        static public Video
            video_unstoppable,
            video_showdown;

        // SOURCES ---------------------------

        // controls the UI and menus
        static public ScreenManager ScreenManager;

        /// <summary>
        /// Initialize assigns this device and the device manager below from its arguments.
        /// </summary>
        static public GraphicsDevice GraphicsDevice;
        static public GraphicsDeviceManager Graphics;


        // hidden from outside
        static ContentManager content;

        /// <summary>
        /// Must be called before anything reads a field here and before either video loader runs,
        /// because those loaders use the content manager stored on the next line.
        /// </summary>
        static public void Initialize(ContentManager content, GraphicsDevice graphicsDevice, GraphicsDeviceManager graphics)
        {
            // The parameter shadows the static field, so the class name is needed to assign the
            // field rather than the parameter.
            Assets.content = content;
            Assets.GraphicsDevice = graphicsDevice;
            Assets.Graphics = graphics;

            // FONTS   -------------------------------
            font_Karate_36 = content.Load<SpriteFont>("fonts/Karate");
            font_Verdana = content.Load<SpriteFont>("fonts/Verdana");
            // Each font is loaded by its asset path under the content root, and each path must
            // exist in the content project or the load throws.
            font_VerdanaS = content.Load<SpriteFont>("fonts/VerdanaSR");

            // TEXTURES -------------------------------------

            tx_blank = content.Load<Texture2D>("textures/blank");
            tx_gradient = content.Load<Texture2D>("textures/gradient");
            tx_speech = content.Load<Texture2D>("textures/speechBubble");
            tx_title = content.Load<Texture2D>("textures/title");
            tx_logo = content.Load<Texture2D>("textures/logo");
            tx_spinner = content.Load<Texture2D>("textures/spinner");
            tx_checkmark = content.Load<Texture2D>("textures/checkmark");
            tx_flash = content.Load<Texture2D>("textures/flash");
            tx_flash_cross = content.Load<Texture2D>("textures/flashcross");
            tx_trailer_thumb = content.Load<Texture2D>("textures/trailerpic");
            tx_parchment = content.Load<Texture2D>("textures/scroll");
            tx_dojo = content.Load<Texture2D>("textures/dojoBackground");
            tx_vs = content.Load<Texture2D>("textures/vs");

            // AUDIO ----------------------------------------

            sfx_kirby = content.Load<SoundEffect>("audio/faceoffFinali");
            sfx_menu_move = content.Load<SoundEffect>("audio/scratch");
            sfx_menu_accept = content.Load<SoundEffect>("audio/strike");
            sfx_flash = content.Load<SoundEffect>("audio/Whoosh0");
            sfx_hit = content.Load<SoundEffect>("audio/Jab");
            sfx_lightning = content.Load<SoundEffect>("audio/thunder1");
            sfx_wind = content.Load<SoundEffect>("audio/wind");

            // CONTROLLER GLYPHS ----------------------------

            button_A = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerButtonA");
            button_B = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerButtonB");
            button_X = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerButtonX");
            button_Y = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerButtonY");
            button_LT = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerLeftTrigger");
            button_RT = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerRightTrigger");
            button_LS = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerLeftThumbstick");
            button_RS = content.Load<Texture2D>("textures/buttonGlyphs/xboxControllerRightThumbstick");

            // Text messages are filled last, after every content load above has succeeded.
            loadMessages();
        }

        /// <summary>
        /// Callers can check this flag to avoid rebuilding the avatars and manager a second time.
        /// </summary>
        static public bool HasLoadedGameplayAssets = false;
        /// <summary>
        /// Loads from the ContentManager passed in, not the stored one. The same manager is handed
        /// on to MeetManager.LoadContent.
        /// </summary>
        static public void LoadGamePlayAssets(ContentManager content)
        {
            // The flag is set before any load below runs, so it reads true even while the loads
            // are still in progress.
            HasLoadedGameplayAssets = true;

            // AVATAR BONES & ANIMATIONS ----------------

            av_punch = content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("avatarbones/Punch");
            av_kick = content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("avatarbones/Kick");
            av_faint = content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("avatarbones/Faint");
            av_push = content.Load<CustomAvatarAnimation.CustomAvatarAnimationData>("avatarbones/Push");
            // av_test is assigned the same object as av_push, not a separately loaded animation.
            av_test = av_push;

            // AVATARS ----------------------------------

            jonnyAv = new Avatar(Descriptions.getJonny());
            jesseAv = new Avatar(Descriptions.getJesse());
            jeremyAv = new Avatar(Descriptions.getJeremy());
            tyAv = new Avatar(Descriptions.getTy());
            
            // Set the positions of the avatars

            jonnyAv.Position = jeremyAv.Position = tyAv.Position = jesseAv.Position = new Vector3(Sts.ScreenBoundsSafe.Center.X + 130, 0, 0);

            // The manager loads its own content before any avatar is added. The avatars are then
            // added in a fixed order: jonnyAv, jeremyAv, tyAv, jesseAv.
            MeetManager = new AvatarManager();
            MeetManager.LoadContent(content);
            MeetManager.AddAvatar(jonnyAv);
            MeetManager.AddAvatar(jeremyAv);
            MeetManager.AddAvatar(tyAv);
            MeetManager.AddAvatar(jesseAv);
            
        }

        /// <summary>
        /// Fills the message strings from literals; "\n" inside them marks where each line of the
        /// drawn text breaks.
        /// </summary>
        static void loadMessages()
        {
            jonnyMessage = "Alex is our longhaired code monkey. He has lots of\nweird and wacky ideas, and is clinically diagnosed as\nhaving a \"morphanoid appearance.\" He's also the only\none who actually does any work.\n\nFavorite game of all time: Perfect Dark\n\nGamertag:\nPixel Alex";
            jeremyMessage = "Morgan is in charge of marketing and also does\ngraphics and stuff.  He enjoys acting a foul on the\ninternet. His life-long goal is to make a football\ngame that's better than Madden.\n\nFavorite game of all time: Ocarina of Time\n\nGamertag:\nQuiet Morgan";
            tyMessage = "Casey is the epitome of a perfectionist and easily the\nsmartest man in the world. For now, he helps out with\ndesign, business, and testing... and making sure we've\nheard every lame pun he thinks up.\n\nFavorite game of all time: Shenmue II\n\nGamertag:\nTenfold Casey";
            jesseMessage = "Riley represents our cultural diversity. He's also our\nofficial reference model for the spriting animations in\nUnstoppable.\n\nFavorite game of all time: Modern Warfare 2\n\nGamertag:\nZz Riley Zz";
            calleVoMessage = "We're CalleVo, and we're the next big thing to\nhappen to the gaming industry. Get ready for\ncontroversy, sex scandals, and awesome games.\n\nWe have many different games \"in the works,\"\nincluding first-person shooters, metroidvanias,\nhorror games, football games, and much more.\nIt would be wise of you to pay attention to us,\nso check yo' self:\n\njforcegames.example\nyoutube.com/jforcegames\ntwitter.com/jforcegames\nfacebook.com/jforcegames\n";
            creditsMessage = "Programming by Alex Parker\n\nMarketing & additional design by\nMorgan Parker and Casey Quinn\n\nOriginal CalleVo logo by Sam Fielding\n    samfielding.example\n\nSound Effect by Drew Lang of Backlot Crew\n    soundworks.example & backlotcrew.example\n\nDojo background by ModelMaker3D at TurboSquid";
            
        }
        
        /// <summary>
        /// Uses the content manager stored by Initialize, so it must be called after Initialize.
        /// </summary>
        static public void LoadUnstoppableVideo()
        {
            video_unstoppable = content.Load<Video>("unstoppable");
        }

        static public void LoadShowdownVideo()
        {
            // Uses the same stored content manager as the unstoppable video and has the same
            // ordering requirement.
            video_showdown = content.Load<Video>("aspromo");
        }

        static public void UnloadVideo()
        {
        }

        static public void UnloadGamePlayAssets()
        {
        }

        /// <summary>
        /// Returns one of the four face-button glyphs, so it gives a usable texture only after
        /// Initialize has loaded them.
        /// </summary>
        static public Texture2D RandomButtonTexture()
        {
            // Next(4) yields an index from 0 to 3, one per face button.
            int rand = Tools.Random.Next(4);
            if (rand == 0)
                return button_A;
            if (rand == 1)
                return button_B;
            if (rand == 2)
                return button_X;
            
            // Any index not matched above falls through to Y. For example, an index of 3 skips all
            // three checks and returns button_Y.
            return button_Y;
        }
    }
}
