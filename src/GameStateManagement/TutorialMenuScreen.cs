/*
 * Tutorial chooser menu laid out as a row of manually placed buttons. Picking one sends the
 * pressing player's controller index into a new tutorial gameplay screen through the loading
 * screen. The back button, B or Back replace this menu with the main menu. Input is handled here
 * rather than by the base menu: mouse hover moves the selection, left and right wrap around the
 * entry list, and confirming works from a gamepad or from a mouse click on the selected entry.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;

namespace GameStateManagement
{
    internal class TutorialMenuScreen : MenuScreen
    {
        private Texture2D background;
        private MenuEntry backMenuEntry = new MenuEntry("  Menu");
        private MenuEntry attackMenuEntry = new MenuEntry("Attacking");
        private MenuEntry reinforceMenuEntry = new MenuEntry("Reinforcing");
        private MenuEntry shipsMenuEntry = new MenuEntry("Ships");
        private MenuEntry upgradingMenuEntry = new MenuEntry("Upgrades");
        private MenuEntry relicPlanetsMenuEntry = new MenuEntry("Relics");

        /// <summary>
        /// The base screen loads first, and the button textures and background are then loaded from
        /// the same content manager.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            backMenuEntry.LoadButtonContents(content, "menu/menu_btn_UP", "menu/menu_btn_down");
            attackMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            reinforceMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            shipsMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            upgradingMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            relicPlanetsMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            background = content.Load<Texture2D>("menu/backgroundTutorialScreen");
        }

        /// <summary>
        /// Entries are added in the left-to-right order of their x positions (240, 430, 640, 850,
        /// 1030), which keeps left and right navigation in step with the layout. The y position
        /// alternates between 530 and 550, and the Upgrades entry keeps its default scale while the
        /// others are shrunk to 0.8.
        /// </summary>
        public TutorialMenuScreen()
            : base("", false)
        {

            attackMenuEntry.Position = new Vector2(240, 530);
            attackMenuEntry.ManualPosition = true;
            attackMenuEntry.Scale = 0.8f;

            shipsMenuEntry.Position = new Vector2(430, 550);
            shipsMenuEntry.ManualPosition = true;
            shipsMenuEntry.Scale = 0.8f;

            upgradingMenuEntry.Position = new Vector2(640, 530);
            upgradingMenuEntry.ManualPosition = true;

            relicPlanetsMenuEntry.Position = new Vector2(850, 550);
            relicPlanetsMenuEntry.ManualPosition = true;
            relicPlanetsMenuEntry.Scale = 0.8f;

            backMenuEntry.Position = new Vector2(1030, 530);
            backMenuEntry.ManualPosition = true;
            backMenuEntry.Scale = 0.8f;

            backMenuEntry.Selected += Exit;
            attackMenuEntry.Selected += Attacking;
            reinforceMenuEntry.Selected += Reinforcing;
            shipsMenuEntry.Selected += Ships;
            upgradingMenuEntry.Selected += PlanetUpgrades;
            relicPlanetsMenuEntry.Selected += RelicPlanets;

            MenuEntries.Add(attackMenuEntry);
            MenuEntries.Add(shipsMenuEntry);
            MenuEntries.Add(upgradingMenuEntry);
            MenuEntries.Add(relicPlanetsMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Each handler casts the sender to MenuEntry, so it only works when attached to a menu
        /// entry's Selected event. It passes that entry's PlayerIndex on to the new tutorial
        /// screen.
        /// </summary>
        public void Attacking(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, true, new TutorialGameplayScreenAttack {PlayerIndex = ((MenuEntry) sender).PlayerIndex });
        }

        public void Reinforcing(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, true, new TutorialGameplayScreenReinforce { PlayerIndex = ((MenuEntry)sender).PlayerIndex });
        }

        public void Ships(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, true, new TutorialGameplayScreenDegradation { PlayerIndex = ((MenuEntry)sender).PlayerIndex });
        }
        public void PlanetUpgrades(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, true, new TutorialGameplayScreenUpgrading { PlayerIndex = ((MenuEntry)sender).PlayerIndex });
        }

        public void RelicPlanets(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, true, new TutorialGameplayScreenRelicPlanets { PlayerIndex = ((MenuEntry)sender).PlayerIndex });
        }

        /// <summary>
        /// Routes the back button through OnCancel so it behaves the same as pressing B or Back.
        /// </summary>
        public void Exit(object sender, EventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// This menu is closed and a new main menu screen is added in its place.
        /// </summary>
        protected override void OnCancel()
        {
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen());
        }

        public override void HandleInput(InputState input)
        {
            // Every entry under the cursor is tested, so if several overlap, the last one in list
            // order becomes selected.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (isMenuCollision(i))
                    selectedEntry = i;
            }

            if (GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickLeft) ||
                GameInputManager.Instance.WasButtonPressed(Buttons.DPadLeft))
            {
                // Pressing left on the first entry wraps to the last: with five entries, index 0
                // becomes 4.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickRight) ||
                GameInputManager.Instance.WasButtonPressed(Buttons.DPadRight))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // The manager reports that some pad pressed A or Start. The loop then finds the first
            // connected controller whose own input state shows the new press and selects on its
            // behalf, so the chosen tutorial gets that controller's index. If no connected pad
            // matches, nothing is selected.
            if (GameInputManager.Instance.WasButtonPressed(Buttons.A) ||
                GameInputManager.Instance.WasButtonPressed(Buttons.Start))
            {
                foreach (PlayerIndex index in (PlayerIndex[])Enum.GetValues(typeof(PlayerIndex)))
                {
                    if (GamePad.GetState(index).IsConnected)
                    {
                        if (inputs[(int)index].IsNewButtonPress(Buttons.A) ||
                            inputs[(int)index].IsNewButtonPress(Buttons.Start))
                        {
                            OnSelectEntry(selectedEntry, index);
                            break;
                        }
                    }
                }
            }
            else if (input.MenuSelectMouse)
            {
                // A mouse click only selects when the cursor is over the selected entry. A gamepad
                // confirm takes priority when both happen in the same frame.
                if (isMenuCollision(selectedEntry))
                    OnSelectEntry(selectedEntry);
            }
            else if (GameInputManager.Instance.WasButtonPressed(Buttons.B) ||
                     GameInputManager.Instance.WasButtonPressed(Buttons.Back))
            {
                OnCancel();
            }
        }

        /// <summary>
        /// The background is drawn in its own batch after base.Draw, placed at the top-left corner
        /// and tinted with titleColor.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            spriteBatch.Begin();

            spriteBatch.Draw(
                background,
                Vector2.Zero,
                titleColor);

            spriteBatch.End();
        }

    }
}
