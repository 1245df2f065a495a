/*
 * Builds and drives the theme panel, which holds dot buttons, crystal buttons, a dark theme
 * checkbox and a 5 by 5 preview grid of cells. Clicking a dot or crystal writes the choice to
 * SettingsManager, moves the matching selection marker onto that button and redraws the grid.
 * Toggling dark theme goes to the listener first and then redraws the dot buttons and grid from
 * LateSettingsManager. Each preview cell places itself from its row and column and picks a crystal
 * palette by position, so the grid shows the chosen crystal in several palettes.
 */
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using System;
using UnityEngine;
namespace GameLogic
{
    public class ThemePanelGui : WindowPanelGui
    {
        /// <summary>
        /// Rows and columns of the preview grid; CellConner must hold a child named
        /// Cell_{row}_{column} for every cell.
        /// </summary>
        private const int CellRow = 5;
        IListener Listener;
        readonly ResourceReferenceManager ResourceReferenceManager;
        readonly SettingsManager SettingsManager;
        readonly LateSettingsManager LateSettingsManager;
        readonly TooltipAnimButtonGui OkButton;
        readonly CheckboxGui DarkThemeCheckbox;
        readonly ILocalizer Localizer;

        readonly Array1<DotSet, DotButtonGui> DotButton;
        readonly Array1<CrystalSet, AnimButtonGui> CrystalButton;
        readonly GameObjectGui SelectionCrystal;
        readonly GameObjectGui SelectionDot;
        readonly GameObjectGui CellConner;

        /// <summary>
        /// Copies of the current choices, assigned on click and on refresh.
        /// </summary>
        Index1<CrystalSet> SelectedCrystalIndex;
        Index1<DotSet> SelectedDotIndex;
        Array2<LevelGrid, ThemeCellGui> CellGrid;
        public ThemePanelGui(ResourceReferenceManager resourceReferenceManager, IStateMachineShowTooltipPanel stateMachine, SettingsManager settingsManager,
            LateSettingsManager lateSettingsManager, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            SettingsManager = settingsManager;
            LateSettingsManager = lateSettingsManager;
            ResourceReferenceManager = resourceReferenceManager;
            SelectionCrystal = new GameObjectGui(GetChild("SelectionCrystal"));
            SelectionDot = new GameObjectGui(GetChild("SelectionDot"));

            CellConner = new GameObjectGui(GetChild("CellConner"));

            {
                // One button for each entry of SetInfoHelper.DotSet, each found by a child name
                // built from its index.
                DotButton = new Array1<DotSet, DotButtonGui>(SetInfoHelper.DotSet);
                foreach (var index in DotButton.TraverseIndex())
                {
                    DotButton[index] = new DotButtonGui(ResourceReferenceManager, index, GetChild(string.Format("DotButton{0}", index)));
                }
            }

            {
                CrystalButton = new Array1<CrystalSet, AnimButtonGui>(SetInfoHelper.CrystalSet);
                foreach (var index in CrystalButton.TraverseIndex())
                {
                    CrystalButton[index] = new AnimButtonGui(GetChild(string.Format("CrystalButton{0}", index)));
                    // Crystal sprites are set once here with the settings palette, because crystal
                    // art takes no theme flag; dot buttons get the theme later in RefreshTheme.
                    CrystalButton[index].SetSprite(ResourceReferenceManager.GetCrystalSpriteName(index, GameplayHelper.SettingsPaletIndex));
                }
            }

            {
                CellGrid = new Array2<LevelGrid, ThemeCellGui>(new LevelGrid(CellRow, CellRow));
                foreach (var index in CellGrid.TraverseIndex())
                {
                    CellGrid[index] = new ThemeCellGui(index, ResourceReferenceManager, CellConner.GetChild(string.Format("Cell_{0}_{1}", index.Value1, index.Value2)));
                }
            }

            DarkThemeCheckbox = new CheckboxGui(GetChild("DarkThemeCheckbox"), localizer, LocalizedTextType.SettingsDarkTheme);
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, GetChild("OkButton"));
        }

        /// <summary>
        /// Finds the scene object named ThemePanelGui and wraps it, so that object must exist when
        /// this is called.
        /// </summary>
        public static ThemePanelGui Find(ResourceReferenceManager resourceReferenceManager, IStateMachineShowTooltipPanel stateMachine,
            SettingsManager settingsManager, LateSettingsManager lateSettingsManager, ILocalizer localizer)
        {
            var go = RenderHelper.Find("ThemePanelGui");
            return new ThemePanelGui(resourceReferenceManager, stateMachine, settingsManager, lateSettingsManager, localizer, go);
        }
               

        public void SetListener(IListener listener)
        {
            Listener = listener;
            foreach (var index in DotButton.TraverseIndex())
            {
                // Each loop index is copied into a local so every click closure captures its own
                // dot or crystal index.
                var dotIndexLocal = index;
                DotButton[dotIndexLocal].SetClickAction(() => { OnDotClick(dotIndexLocal); });
            }

            foreach (var index in CrystalButton.TraverseIndex())
            {
                var crystalIndexLocal = index;
                CrystalButton[crystalIndexLocal].SetClickAction(() => { OnCrystalClick(crystalIndexLocal); });
            }
            OkButton.SetClickAction(listener.OnThemeOkClick);
            // The checkbox goes through OnThemeChangeDarkTheme instead of straight to the
            // listener, so the panel can redraw after the listener reacts.
            DarkThemeCheckbox.SetListener(OnThemeChangeDarkTheme);
        }

        public void RefreshButtonState()
        {
            DarkThemeCheckbox.SetSelected(LateSettingsManager.DarkTheme.Value);
        }

        private void OnThemeChangeDarkTheme(bool value)
        {
            // Order matters: the refreshes read LateSettingsManager.DarkTheme, so they show the
            // new theme only if the listener has already stored it.
            Listener.OnThemeChangeDarkTheme(value);
            this.RefreshTheme();
            this.RefreshCellGrid();
        }

        public void RefreshLocalization()
        {
            DarkThemeCheckbox.RefreshLocalization();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            // Only the buttons and the checkbox are ticked; preview cells are static images
            // updated through RefreshCellGrid.
            foreach (var dotButtonGui in DotButton)
            {
                dotButtonGui.OnUpdate(elapse);
            }

            foreach (var crystalButtonGui in CrystalButton)
            {
                crystalButtonGui.OnUpdate(elapse);
            }

            DarkThemeCheckbox.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        public void Show()
        {
            // Only makes the panel visible; content is not refreshed here, which RefreshAll and
            // RefreshButtonState do.
            SetVisible(true);
        }

        private void OnCrystalClick(Index1<CrystalSet> crystalIndex)
        {
            // Stores the choice in SettingsManager before refreshing, because the refreshes read
            // the value back from there.
            SelectedCrystalIndex = crystalIndex;
            SettingsManager.CurrentCrystalIndex = crystalIndex;
            RefreshSelectedCrystal();
            RefreshCellGrid();
        }

        private void OnDotClick(Index1<DotSet> dotIndex)
        {
            SelectedDotIndex = dotIndex;
            SettingsManager.CurrentDotIndex = dotIndex;
            RefreshSelectedDot();
            RefreshCellGrid();
        }

        /// <summary>
        /// RefreshSelectedCrystal and RefreshSelectedDot index the button arrays with the stored
        /// settings, so those indices must lie within the crystal and dot sets.
        /// </summary>
        public void RefreshAll()
        {
            RefreshTheme();
            RefreshCellGrid();
            RefreshSelectedCrystal();
            RefreshSelectedDot();
        }

        public void RefreshTheme()
        {
            foreach (var dotButtonGui in DotButton)
            {
                // Switches each dot button's art between the light and dark variants.
                dotButtonGui.Set(LateSettingsManager.DarkTheme.Value);
            }

        }

        public void RefreshSelectedCrystal()
        {
            SelectedCrystalIndex = SettingsManager.CurrentCrystalIndex;
            // The marker takes the selected button's local position, so it lines up with the
            // button only when both sit in the same parent space.
            var pos = CrystalButton[SelectedCrystalIndex].GetLocalVirtualPosition();
            SelectionCrystal.SetLocalPosition(pos);
        }

        public void RefreshCellGrid()
        {
            foreach (var index in CellGrid.TraverseIndex())
            {
                // Every cell gets the same theme, dot and crystal; the cells differ only in the
                // palette chosen by their position.
                CellGrid[index].Set(LateSettingsManager.DarkTheme.Value, SettingsManager.CurrentDotIndex, SettingsManager.CurrentCrystalIndex);
            }
        }

        public void RefreshSelectedDot()
        {
            SelectedDotIndex = SettingsManager.CurrentDotIndex;
            var pos = DotButton[SelectedDotIndex].GetLocalVirtualPosition();
            SelectionDot.SetLocalPosition(pos);
        }


        public interface IListener
        {
            void OnThemeChangeDarkTheme(bool value);
            void OnThemeOkClick();
        }


        /// <summary>
        /// A preview cell made of an empty-cell background plus optional dot and crystal icons. An
        /// icon is left null when the cell's object has no such child, and Set then skips it.
        /// </summary>
        public class ThemeCellGui : ImageGui
        {
            const int Width = 76;
            const int Height = 73;
            const int CrystalWidth = 92;
            const int CrystalHeight = 91;

            readonly ResourceReferenceManager ResourceReferenceManager;
            readonly Index2<LevelGrid> Index;
            readonly ImageGui DotIcon;
            readonly ImageGui CrystalIcon;

            public ThemeCellGui(Index2<LevelGrid> index, ResourceReferenceManager resourceReferenceManager, GameObject gameObject) : base(gameObject)
            {
                ResourceReferenceManager = resourceReferenceManager;
                Index = index;
                var dotGo = GetChildNullable("DotIcon");
                DotIcon = dotGo != null ? new ImageGui(dotGo) : null;

                var crystalGo = GetChildNullable("CrystalIcon");
                CrystalIcon = crystalGo != null ? new ImageGui(crystalGo) : null;

                if (CrystalIcon != null)
                {
                    // The crystal icon is drawn at 92 by 91, larger than the 76 by 73 cell.
                    CrystalIcon.SetSize(new XVectorDelta2<VirtualScreenSpace>(CrystalWidth, CrystalHeight));
                }
                SetSize(new XVectorDelta2<VirtualScreenSpace>(Width, Height));
                // Cells are laid out by column along x and by row downward along y; index (2,3)
                // lands at (228, -146).
                SetLocalPosition(new XVector2<VirtualScreenSpace>(Width * index.Value2, -Height * index.Value1));
            }

            public void Set(bool darkTheme, Index1<DotSet> dotIndex, Index1<CrystalSet> crystalIndex)
            {
                SetSprite(ResourceReferenceManager.GetCellEmptySpriteName(darkTheme));
                if (DotIcon != null)
                {
                    DotIcon.SetSprite(ResourceReferenceManager.GetDotSpriteName(dotIndex, darkTheme));
                }
                if (CrystalIcon != null)
                {
                    CrystalIcon.SetSprite(ResourceReferenceManager.GetCrystalSpriteName(crystalIndex, GetPaletteIndex()));
                }
            }

            private Index1<PaletteSlot> GetPaletteIndex()
            {
                // Each of the eight cells with row and column from 1 to 3, other than (2,2), gets
                // its own palette slot. (2,2) and every other cell fall through to PaletteLev013,
                // so cell (3,2) uses PaletteLev083 and cell (0,0) uses PaletteLev013.
                if (Index.Value1 == 1 && Index.Value2 == 1)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev235);
                }

                if (Index.Value1 == 1 && Index.Value2 == 2)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev196);
                }

                if (Index.Value1 == 1 && Index.Value2 == 3)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev184);
                }

                if (Index.Value1 == 2 && Index.Value2 == 1)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev157);
                }

                if (Index.Value1 == 2 && Index.Value2 == 3)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev040);
                }

                if (Index.Value1 == 3 && Index.Value2 == 1)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev275);
                }

                if (Index.Value1 == 3 && Index.Value2 == 2)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev083);
                }

                if (Index.Value1 == 3 && Index.Value2 == 3)
                {
                    return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev222);
                }

                return new Index1<PaletteSlot>((int)PaletteSlot.PaletteLev013);
            }
        }
    }
}
