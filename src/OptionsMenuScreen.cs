#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Avatar_Showdown
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry volumeMenuEntry;

        #endregion
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            // Create our menu entries.
            volumeMenuEntry = new MenuEntry(string.Empty);

            // The label is filled in at construction so it shows the current MasterVolume the
            // first time it is drawn.
            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("back");

            // Hook up menu event handlers.
            volumeMenuEntry.Selected += VolumeMenuEntrySelected;
            // Choosing back goes through the same cancel path as the cancel button.
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(volumeMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            // Allow for the player to adjust the master volume accross all sounds.
            volumeMenuEntry.Text = "Volume: " + SoundEffect.MasterVolume;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Volume menu entry is selected.
        /// </summary>
        void VolumeMenuEntrySelected(object sender, EventArgs e)
        {
            // Each selection raises the master volume for all sound effects by 0.1, up to full
            // volume, and from full volume goes back to silent; then the label is refreshed to
            // match.
            SoundEffect.MasterVolume = (SoundEffect.MasterVolume >= 1f) ? 0f : Math.Min(1f, SoundEffect.MasterVolume + 0.1f);
            SetMenuEntryText();
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        #endregion
    }
}
