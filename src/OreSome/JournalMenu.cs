/*
 * Builds and drives a three-tab journal window on the Ruminate GUI: Messages lists journal entries
 * with mission number -1, Complete lists those numbered 0, and Missions lists every other number.
 * Global.journalMode (0, 1, 2) picks the tab; only that tab's title list is attached to
 * journalPanel, and selected1..3 remember each tab's chosen row. A row counts as selected only
 * through its label text colour, which selectItem sets and SetBody reads to fill bodyPanel with
 * the wrapped entry text. Setup loads the textures AddToGui needs, and the tab and selection
 * methods use the buttons and panels AddToGui creates.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;

namespace OreSome
{
    public static class JournalMenu
    {
        /// <summary>
        /// Last chosen row per tab (modes 0, 1, 2); being static they outlive the window, so
        /// AddToGui restores the highlight when the journal reopens.
        /// </summary>
        public static int selected1 = 0, selected2 = 0, selected3 = 0;
        /// <summary>
        /// Title lists for modes 0, 1 and 2; each holds ColouredLabels whose Tag indexes
        /// Global.JournalList.
        /// </summary>
        public static ScrollBars titlePanel;
	    public static ScrollBars titlePanel2;
	    public static ScrollBars titlePanel3;
	    /// <summary>
	    /// Shows the selected entry's text and is emptied and refilled by SetBody.
	    /// </summary>
	    public static ScrollBars bodyPanel;

	    /// <summary>
	    /// transTex is added under the body text by SetBody; transTexWide is the background of the
	    /// three tab buttons.
	    /// </summary>
	    public static Texture2D transTex;
	    public static Texture2D transTexWide;

        /// <summary>
        /// Tab buttons for modes 0, 1 and 2; the active tab's col is (100, 100, 255) and the others
        /// white.
        /// </summary>
        static ImageButton b;
        static ImageButton b2;
        static ImageButton b3;

	    public static Panel journalPanel;

	    /// <summary>
	    /// Only loads the two textures; call it before AddToGui, whose buttons use transTexWide and
	    /// whose SetBody uses transTex.
	    /// </summary>
	    public static void Setup(int Width, int Height)
	    {
            transTex = Global.content.Load<Texture2D>("Sprites/transparent30");
            transTexWide = Global.content.Load<Texture2D>("Sprites/transparent30wide");
	    }

        /// <summary>
        /// Steps one tab left (2 to 1, 1 to 0, 0 stays). The mode 1 test must come before the mode
        /// 2 test: swapped, a start at 2 would pass both and land on 0.
        /// </summary>
        public static void changeMenuLeft()
        {
            if (Global.journalMode == 1)
            {
                Global.journalMode = 0;
                b.col = new Color(100, 100, 255);
                b2.col = Color.White;
                b3.col = Color.White;

                journalPanel.RemoveChild(titlePanel3);
                journalPanel.RemoveChild(titlePanel2);
                journalPanel.AddChild(titlePanel);

            }
            if (Global.journalMode == 2)
            {
                Global.journalMode = 1;
                b.col = Color.White;
                b2.col = new Color(100, 100, 255);
                b3.col = Color.White;

                journalPanel.RemoveChild(titlePanel3);
                journalPanel.RemoveChild(titlePanel);
                journalPanel.AddChild(titlePanel2);

            }
            // Reapplies the new tab's stored selection so its highlight and body text match.
            if (Global.journalMode == 0)
            {
                selectItem(selected1);
            }
            else if (Global.journalMode == 1)
            {
                selectItem(selected2);
            }
            else if (Global.journalMode == 2)
            {
                selectItem(selected3);
            }
            SetBody();
        }

        /// <summary>
        /// Steps one tab right (0 to 1, 1 to 2, 2 stays). Testing mode 1 before mode 0 keeps a
        /// start at 0 from moving two steps to 2.
        /// </summary>
        public static void changeMenuRight()
        {

            if (Global.journalMode == 1)
            {
                Global.journalMode = 2;
                b2.col = Color.White;
                b.col = Color.White;
                b3.col = new Color(100, 100, 255);
                journalPanel.RemoveChild(titlePanel);
                journalPanel.RemoveChild(titlePanel2);
                journalPanel.AddChild(titlePanel3);
            }
            if (Global.journalMode == 0)
            {
                Global.journalMode = 1;
                b.col = Color.White;
                b3.col = Color.White;
                b2.col = new Color(100, 100, 255);
                journalPanel.RemoveChild(titlePanel3);
                journalPanel.RemoveChild(titlePanel);
                journalPanel.AddChild(titlePanel2);
            }
            if (Global.journalMode == 0)
            {
                selectItem(selected1);
            }
            else if (Global.journalMode == 1)
            {
                selectItem(selected2);
            }
            else if (Global.journalMode == 2)
            {
                selectItem(selected3);
            }
            SetBody();
        }

        /// <summary>
        /// Restores the current tab's remembered row; the tab button handlers call it after
        /// swapping lists.
        /// </summary>
        public static void SelectItem()
        {
            if (Global.journalMode == 0)
            {
                selectItem(selected1);
            }
            else if (Global.journalMode == 1)
            {
                selectItem(selected2);
            }
            else if (Global.journalMode == 2)
            {
                selectItem(selected3);
            }
        }

        /// <summary>
        /// Finds the label in the current tab whose colour is not white, the one selectItem
        /// highlighted, and replaces bodyPanel's contents with its entry. If no label is
        /// highlighted, bodyPanel keeps what it showed before.
        /// </summary>
        public static void SetBody()
        {
            ScrollBars title = titlePanel;
            if (Global.journalMode == 0)
            {
                title = titlePanel;
            }
            else if (Global.journalMode == 1)
            {
                title = titlePanel2;
            }
            else if (Global.journalMode == 2)
            {
                title = titlePanel3;
            }
            for (int i = 0; i < title.Children.Count; i++)
			{
                if (((ColouredLabel)title.Children[i]).colorText != Color.White)
                {
                    if(bodyPanel.Children.Count > 0)
                    {
                        // Count is captured first because each removal shrinks Children; removing
                        // index 0 that many times empties the panel.
                        int len = bodyPanel.Children.Count;
                        for (int j = 0; j < len; j++)
                        {
                            bodyPanel.RemoveChild(bodyPanel.Children[0]);
                        }
                    }
                    // Tag is the label's index into the sorted Global.JournalList; the text wraps
                    // to the body width less 30 pixels.
                    Label l = new ColouredLabel(10, 10, WrapText(Global.fn, Global.JournalList[((ColouredLabel)title.Children[i]).Tag].entryText, bodyPanel.LocationComponent.Size.X - 30), Color.White, Global.fn);
                    bodyPanel.AddChild(l);
                    // Adds transTex with its top at the wrapped text's measured height,
                    // recomputing the same wrap as the label.
                    Ruminate.GUI.Content.Image im = new Ruminate.GUI.Content.Image(0, (int)Global.fn.MeasureString(WrapText(Global.fn, Global.JournalList[((ColouredLabel)title.Children[i]).Tag].entryText, bodyPanel.LocationComponent.Size.X - 30)).Y, transTex);
                    bodyPanel.AddChild(im);
                }
			}

        }

        /// <summary>
        /// Stores sel as the current tab's selection and recolours the labels so only that row is
        /// highlighted. An out-of-range sel, including any on an empty tab, changes nothing here,
        /// but SetBody still runs.
        /// </summary>
        public static void selectItem(int sel)
        {
            ScrollBars title = titlePanel;
            if (Global.journalMode == 0)
            {
                title = titlePanel;
            }
            else if (Global.journalMode == 1)
            {
                title = titlePanel2;
            }
            else if (Global.journalMode == 2)
            {
                title = titlePanel3;
            }

            if (sel >= 0 && sel < title.Children.Count)
            {
                if (Global.journalMode == 0)
                {
                    selected1 = sel;
                }
                else if (Global.journalMode == 1)
                {
                    selected2 = sel;
                }
                else if (Global.journalMode == 2)
                {
                    selected3 = sel;
                }
                // Clears every highlight first, so SetBody sees at most one non-white label.
                for (int i = title.Children.Count - 1; i >= 0; i--)
                {
                    ((ColouredLabel)title.Children[i]).colorText = Color.White;
                }
                if (Global.journalMode == 0)
                {
                    ((ColouredLabel)title.Children[selected1]).colorText = new Color(100, 100, 255);
                }
                else if (Global.journalMode == 1)
                {
                    ((ColouredLabel)title.Children[selected2]).colorText = new Color(100, 100, 255);
                }
                else if (Global.journalMode == 2)
                {
                    ((ColouredLabel)title.Children[selected3]).colorText = new Color(100, 100, 255);
                }

            }
            SetBody();
        }

        /// <summary>
        /// Builds the window. For a 1280 by 720 screen, journalPanel is 1240 by 680, each title
        /// list is 300 by 590 at (20, 60), and bodyPanel is 870 by 630 at (340, 20).
        /// </summary>
        public static void AddToGui(int Width, int Height)
        {
            journalPanel = new Panel(20, 20, Width - 40, Height - 40);

            titlePanel = new ScrollBars(20, 60, 300, Height - 40 - 50 - 40);
            titlePanel2 = new ScrollBars(20, 60, 300, Height - 40 - 50 - 40);
            titlePanel3 = new ScrollBars(20, 60, 300, Height - 40 - 50 - 40);
            bodyPanel = new ScrollBars(340, 20, Width - 40 - 370, Height - 40 - 50);

            journalPanel.AddChild(bodyPanel);

            // Labels store indexes into this sorted order, so reordering the list later would
            // point them at other entries.
            Global.JournalList = Global.JournalList.OrderBy(x => x.missionNumber).ThenBy(x => x.missionOrder).ToList();

            // The Y counters hold blank rows added per tab; BeforeI is the previous entry's
            // mission number and Mode the tab it went to (1 Messages, 2 Complete, 3 Missions).
            int ActiveY = 0;
            int CompleteY = 0;
            int FutureY = 0;
            int BeforeI = -1;
            int Mode = 1;
            for (int i = 0; i < Global.JournalList.Count; i++)
            {
                Color c = Color.White;
                if (Global.JournalList[i].missionNumber == -1)
                {
                    if (Global.JournalList[i].missionNumber != BeforeI)
                    {
                        if (Mode == 1)
                        {
                            ActiveY++;
                        }
                    }
                    Mode = 1;
                    // y is 5 plus 20 pixels per row, counting both existing labels and blank rows.
                    Label l = new ColouredLabel(10, 5 + (ActiveY + titlePanel.Children.Count) * 20, Global.JournalList[i].title, c, Global.fn);
                    ((ColouredLabel)l).Tag = i;
                    titlePanel.AddChild(l);
                }
                else if (Global.JournalList[i].missionNumber == 0)
                {
                    if (Global.JournalList[i].missionNumber != BeforeI)
                    {
                        if (Mode == 2)
                        {
                            CompleteY++;
                        }
                    }
                    Mode = 2;
                    Label l = new ColouredLabel(10, 5 + (CompleteY + titlePanel3.Children.Count) * 20, Global.JournalList[i].title, c, Global.fn);
                    ((ColouredLabel)l).Tag = i;
                    titlePanel3.AddChild(l);
                }
                else
                {
                    // A blank row is added when the mission number changes between consecutive
                    // entries of the same tab. Missions entries numbered 1, 1, 2 land at y 5, 25
                    // and 65, leaving row 45 empty.
                    if (Global.JournalList[i].missionNumber != BeforeI)
                    {
                        if (Mode == 3)
                        {
                            FutureY++;
                        }
                    }
                    Mode = 3;
                    Label l = new ColouredLabel(10, 5 + (FutureY + titlePanel2.Children.Count) * 20, Global.JournalList[i].title, c, Global.fn);
                    ((ColouredLabel)l).Tag = i;
                    titlePanel2.AddChild(l);
                }
                BeforeI = Global.JournalList[i].missionNumber;
            }

            // Each tab button sets journalMode, whitens the other two buttons, detaches the other
            // two title lists before attaching its own so one list shows at a time, then restores
            // that tab's selection.
            b = new ImageButton(35, 30, "Messages", null, transTexWide, false);
            b.LocationComponent.Size = new Vector2(80, 30);
            b.ClickEvent = new ElementEvent((Element a) =>
            {
                Global.journalMode = 0;
                b2.col = Color.White;
                b3.col = Color.White;
                journalPanel.RemoveChild(titlePanel3);
                journalPanel.RemoveChild(titlePanel2);
                journalPanel.AddChild(titlePanel);
                SelectItem();
            });

            journalPanel.AddChild(b);

            b2 = new ImageButton(135, 30, "Missions", null, transTexWide, false);
            b2.LocationComponent.Size = new Vector2(80, 30);
            b2.ClickEvent = new ElementEvent((Element a) =>
            {
                Global.journalMode = 1;
                b.col = Color.White;
                b3.col = Color.White;

                journalPanel.RemoveChild(titlePanel);
                journalPanel.RemoveChild(titlePanel3);
                journalPanel.AddChild(titlePanel2);
                SelectItem();
            });

            journalPanel.AddChild(b2);

            b3 = new ImageButton(229, 30, "Complete", null, transTexWide, false);
            b3.LocationComponent.Size = new Vector2(80, 30);
            b3.ClickEvent = new ElementEvent((Element a) =>
            {
                Global.journalMode = 2;
                b2.col = Color.White;
                b.col = Color.White;
                journalPanel.RemoveChild(titlePanel);
                journalPanel.RemoveChild(titlePanel2);
                journalPanel.AddChild(titlePanel3);
                SelectItem();
            });

            journalPanel.AddChild(b3);

            // Shows the tab for the current mode; any mode other than 0 or 1 opens the Complete
            // tab.
            if (Global.journalMode == 0)
            {
                b.col = new Color(100, 100, 255);
                journalPanel.AddChild(titlePanel);

            }
            else if (Global.journalMode == 1)
            {
                b2.col = new Color(100, 100, 255);
                journalPanel.AddChild(titlePanel2);
            }
            else
            {
                b3.col = new Color(100, 100, 255);
                journalPanel.AddChild(titlePanel3);
            }

            Global.gui.AddElement(journalPanel);

            // Reapplies the saved selection for the open tab, which also fills bodyPanel through
            // SetBody.
            if (Global.journalMode == 0)
            {
                selectItem(selected1);
            }
            else if (Global.journalMode == 1)
            {
                selectItem(selected2);
            }
            else if (Global.journalMode == 2)
            {
                selectItem(selected3);
            }

            SetBody();
        }

        /// <summary>
        /// Detaches children last to first so indexes stay valid, then removes the window; does
        /// nothing if AddToGui has never run.
        /// </summary>
        public static void RemoveFromGui()
        {
            if (journalPanel != null)
            {
                for (int i = journalPanel.Children.Count - 1; i >= 0; i--)
                {
                    journalPanel.RemoveChild(journalPanel.Children[i]);
                }
                Global.gui.RemoveElement(journalPanel);
            }
        }

       /// <summary>
       /// Greedy wrap: words split on single spaces join the line while its measured width stays
       /// strictly under maxLineWidth, otherwise a newline starts a new line. With maxLineWidth
       /// 100, 40-wide words and a 5-wide space, widths go 45, 90, then 130 would overflow, so the
       /// third word starts a line at 45.
       /// </summary>
       public static string WrapText(SpriteFont spriteFont, string text, float maxLineWidth)
        {
            string[] words = text.Split(' ');
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            float lineWidth = 0f;
            float spaceWidth = spriteFont.MeasureString(" ").X;
            foreach (string word in words)
            {
                Vector2 size = spriteFont.MeasureString(word);
                if (lineWidth + size.X < maxLineWidth && !word.EndsWith("\n"))
                {
                    sb.Append(word + " ");
                    lineWidth += size.X + spaceWidth;
                }
                else
                {
                    // A word ending in a newline is appended without a trailing space and always
                    // breaks, the next line counting as already holding one space's width.
                    if (word.EndsWith("\n"))
                    {
                        sb.Append(word);
                        lineWidth = spaceWidth;
                    }
                    else
                    {
                        sb.Append("\n" + word + " ");
                        lineWidth = size.X + spaceWidth;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
