/*
 * Builds and runs a four-tab purchase menu. Setup stores the scrolling list panel and fills it
 * with the first page. It then creates a tab strip of four highlight squares and four tab buttons,
 * whose Tags record which tab is active. Each tab click calls SetPanel, which empties the
 * scrolling list and rebuilds one page of item buttons, names and ore cost rows, graying any name
 * whose research entry in ResearchList.resList is not done. Item clicks check the same research
 * flags and Global.controlMode: placeable items publish a numeric code in Global.showTrans and a
 * preview in Global.transparentBuy, while last-page items act directly on the first entry of
 * Global.BotList.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace OreSome
{
	/// <summary>
	/// Static holder for the menu. All of its state lives in the two static fields, so only one
	/// such menu exists at a time, and every page rebuild replaces the previous contents of the
	/// same scrolling list in place.
	/// </summary>
	public static class BuyMenu
	{
	
		/// <summary>
		/// Tab strip created by Setup. Its child order carries meaning: indices 0 to 3 are the
		/// highlight images and indices 4 to 7 are the tab buttons. The tab click handlers cast
		/// children by those fixed indices, so inserting, removing or reordering children here
		/// breaks the casts.
		/// </summary>
		public static Ruminate.GUI.Content.Panel mainPanel;
		/// <summary>
		/// Scrolling list that SetPanel empties and refills. The caller of Setup supplies it;
		/// nothing here creates it. Being a static reference field, it is null until Setup assigns
		/// it, and SetPanel would fail on panel.Children if called before then.
		/// </summary>
		public static Ruminate.GUI.Content.ScrollBars panel;
		
		/// <summary>
		/// Rebuilds the scrolling list for one page: 0 is bots, 1 small frames, 2 large frames, 3
		/// superweapons and external actions. The inline comments call 1, 2 and 3 control, power
		/// and super mode. Any other value leaves the list empty, with only the scroll offset
		/// reset. Rows sit 40 pixels apart: for row k the button is at y 10 + 40k, the name at y 5
		/// + 40k and the cost icons at y 30 + 40k. Pages read fixed resList indices, up to 82 on
		/// page 2, so that list must be at least that long.
		/// </summary>
		public static void SetPanel(int pNum)
		{
			//remove gui elements from panel - clear panel
			for(int i = panel.Children.Count - 1; i >= 0; i--)
			{
				// Children are removed from the last index down. Each removal shrinks the list
				// behind the loop and never shifts an element the loop has yet to visit, so every
				// child is removed exactly once. The scroll offset is reset just after, so each
				// page opens at the same scroll position whichever page was shown before.
				panel.RemoveChild(panel.Children[i]);
			}
			
			//set the scrollbar so that it is showing the top of the page
			panel.LocationComponent.ChildOffset = new Vector2(200, 300);
			
			// Both fonts are loaded on every call and used only within this call: the larger one
			// for item names, the smaller one for the numbers beside each ore icon.
			SpriteFont craftStatFont = Global.content.Load<SpriteFont>("font");
			SpriteFont smallStatFont = Global.content.Load<SpriteFont>("smallfont");
		
			//if not on control mode
			if(pNum == 0)
			{
				//build bots
				ImageButton boomerButton = new ImageButton(10, 10,"", null, Global.content.Load<Texture2D>("Sprites/bomberbot"), false);
				// Each button's handler is an anonymous delegate that forwards to a private click
				// method. The button is created whatever the research state, so a locked item is
				// still clickable. Each click method therefore repeats the research check itself
				// rather than relying on the gray label.
				boomerButton.MouseDownEvent = delegate { buttonBoomerClick(); };
				
				ImageButton binderButton = new ImageButton(10, 50,"", null, Global.content.Load<Texture2D>("Sprites/binderbotsingle"), false);
				binderButton.MouseDownEvent = delegate { buttonBinderClick(); };
			
				ImageButton boosterButton = new ImageButton(10, 90,"", null, Global.content.Load<Texture2D>("Sprites/boosterbotsingle"), false);
				boosterButton.MouseDownEvent = delegate { buttonBoosterClick(); };
				
				ImageButton breakerButton = new ImageButton(10, 130,"", null, Global.content.Load<Texture2D>("Sprites/breakerbotsingle"), false);
				breakerButton.MouseDownEvent = delegate { buttonBreakerClick(); };
			
				ImageButton blasterButton = new ImageButton(10, 170,"", null, Global.content.Load<Texture2D>("Sprites/blasterbotsingle"), false);
				blasterButton.MouseDownEvent = delegate { buttonBlasterClick(); };
			
				ImageButton bouncerButton = new ImageButton(10, 210,"", null, Global.content.Load<Texture2D>("Sprites/bouncerbotsingle"), false);
				bouncerButton.MouseDownEvent = delegate { buttonBouncerClick(); };
			
				ImageButton brainerButton = new ImageButton(10, 250,"", null, Global.content.Load<Texture2D>("Sprites/brainerbotsingle"), false);
				brainerButton.MouseDownEvent = delegate { buttonBrainerClick(); };
			
				ImageButton bufferButton = new ImageButton(10, 290,"", null, Global.content.Load<Texture2D>("Sprites/bufferbotsingle"), false);
				bufferButton.MouseDownEvent = delegate { buttonBufferClick(); };
			
				ImageButton blowerButton = new ImageButton(10, 330,"", null, Global.content.Load<Texture2D>("Sprites/blowerbotsingle"), false);
				blowerButton.MouseDownEvent = delegate { buttonBlowerClick(); };
			
				ImageButton bonderButton = new ImageButton(10, 370,"", null, Global.content.Load<Texture2D>("Sprites/bonderbotsingle"), false);
				bonderButton.MouseDownEvent = delegate { buttonBonderClick(); };
			
				ImageButton bridgerButton = new ImageButton(10, 410, "", null, Global.content.Load<Texture2D>("Sprites/bridgerbotsingle"), false);
				bridgerButton.MouseDownEvent = delegate { buttonBridgerClick(); };

				// Buttons are added in a different order from the one they were created and
				// positioned in. Each button carries the coordinates it was constructed with, so
				// the column on screen still runs top to bottom in creation order.
				panel.AddChild(breakerButton);
				panel.AddChild(boosterButton);
				panel.AddChild(binderButton);
				panel.AddChild(brainerButton);
				panel.AddChild(blasterButton);
				panel.AddChild(boomerButton);
				panel.AddChild(bouncerButton);
				panel.AddChild(bufferButton);
				panel.AddChild(blowerButton);
				panel.AddChild(bonderButton);
				panel.AddChild(bridgerButton);
				
				//create text to show price and name
				
				
				//Boomer Bot
				Color labelColour = Color.White;
				// This pattern repeats for every row below. The name colour defaults to white and
				// turns gray when the row's research entry is false. Only a researched row gets
				// its cost row of ore icons and numbers. Worked for this first row, k = 0: the
				// button is at y 10, the name at y 5, the icons at y 30, and the numbers at y 28,
				// two pixels above their icons.
				if(!(ResearchList.resList[0].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					// Cost slots sit 40 pixels apart, at x 50, 90 and 130, and each number is
					// placed 13 pixels right of its 10-by-10 icon. Here the first slot holds 50
					// green and the second 50 red. Each number is drawn in the colour of its ore.
					// Throughout the file, blue ore's number uses CornflowerBlue and purple ore's
					// uses MediumPurple.
					panel.AddChild(new ColouredLabel(50 + 13, 30 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 30 - 2, "50", Color.Red, smallStatFont));
				}
				// The name label is added after the cost row whether or not research is done, so
				// every row always shows a name. Its colour alone tells the player whether the
				// item is unlocked.
				panel.AddChild(new ColouredLabel(50, 5, "Boomer Bot", labelColour, craftStatFont));
				
				//Binder Bot
				labelColour = Color.White;
				// Row k = 1: button at y 50, name at y 45, icons at y 70, numbers at y 68. This
				// row's research index, 10, is the same one buttonBinderClick tests, so the gray
				// label and the refusal to place agree. Any change to a row's index must be made
				// both here and in its click method.
				if(!(ResearchList.resList[10].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 70 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					// The third slot, at x 130 with its number at x 143, is used only by rows with
					// three ore costs, as here with 20 red.
					panel.AddChild(new ColouredLabel(50 + 53, 70 - 2, "100", Color.CornflowerBlue, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 93, 70 - 2, "20", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 45, "Binder Bot", labelColour, craftStatFont));
				
				//Booster Bot
				labelColour = Color.White;
				if(!(ResearchList.resList[20].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 110 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 110 - 2, "50", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 93, 110 - 2, "10", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 85, "Booster Bot", labelColour, craftStatFont));
				
				//Breaker Bot
				labelColour = Color.White;
				if(!(ResearchList.resList[30].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 150 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 150 - 2, "10", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 125, "Breaker Bot", labelColour, craftStatFont));
				
				//Blaster Bot
				labelColour = Color.White;
				// Blaster is row k = 4: button at y 170, name at y 165, icon at y 190. It has a
				// single cost slot, so only the x 50 position is filled and the other two stay
				// empty.
				if(!(ResearchList.resList[4].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 190, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 190 - 2, "50", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 165, "Blaster Bot", labelColour, craftStatFont));
				
				//Barrier Bot
				labelColour = Color.White;
				// The label reads Barrier Bot while the button, sprite and click method on this
				// row are the bouncer ones. Research index 14 is what ties this label to
				// buttonBouncerClick.
				if(!(ResearchList.resList[14].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 230 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 230 - 2, "50", Color.CornflowerBlue, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 205, "Barrier Bot", labelColour, craftStatFont));
				
				//Brainer Bot
				labelColour = Color.White;
				// The Brainer row uses index 50 and the Buffer row below uses index 40. The
				// indices do not follow the row order, so each one has to be matched by hand
				// against its click method.
				if(!(ResearchList.resList[50].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 270 - 2, "50", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 270 - 2, "50", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 245, "Brainer Bot", labelColour, craftStatFont));
				
				//Buffer Bot
				labelColour = Color.White;
				if(!(ResearchList.resList[40].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 310 - 2, "50", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 285, "Buffer Bot", labelColour, craftStatFont));
				
				//Blower Bot
				labelColour = Color.White;
				if(!(ResearchList.resList[60].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 350 - 2, "50", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 325, "Blower Bot", labelColour, craftStatFont));
				
				//Bonder Bot
				labelColour = Color.White;
				if(!(ResearchList.resList[70].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 390 - 2, "50", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 365, "Bonder Bot", labelColour, craftStatFont));
				
				//Bridger Bot
				labelColour = Color.Gray;
				panel.AddChild(new ColouredLabel(50, 405, "Bridger Bot", labelColour, craftStatFont));
				
				
			}
			
			//if on control mode
			else if(pNum == 1)
			{
				//frames
				ImageButton frame2ConnectButton = new ImageButton(10, 10,"", null, Global.content.Load<Texture2D>("Sprites/frame2connecticon"), false);
				// Page 1 has twenty rows, from y 10 to y 770 in steps of 40, so its last row sits
				// at y 770. The button icons come from frame sprite names, and each delegate
				// forwards to a frame handler in the frame-type region.
				frame2ConnectButton.MouseDownEvent = delegate { buttonFrame2ConnectClick(); };
				
				ImageButton frame4ConnectButton = new ImageButton(10, 50,"", null, Global.content.Load<Texture2D>("Sprites/frame4connecticon"), false);
				frame4ConnectButton.MouseDownEvent = delegate { buttonFrame4ConnectClick(); };
			
				ImageButton frameLConnectButton = new ImageButton(10, 90,"", null, Global.content.Load<Texture2D>("Sprites/framelconnecticon"), false);
				frameLConnectButton.MouseDownEvent = delegate { buttonFrameLConnectClick(); };
				
				ImageButton frameTConnectButton = new ImageButton(10, 130,"", null, Global.content.Load<Texture2D>("Sprites/frametconnecticon"), false);
				frameTConnectButton.MouseDownEvent = delegate { buttonFrameTConnectClick(); };
			
				ImageButton frameYConnectButton = new ImageButton(10, 170,"", null, Global.content.Load<Texture2D>("Sprites/frameyconnecticon"), false);
				frameYConnectButton.MouseDownEvent = delegate { buttonFrameYConnectClick(); };
			
				ImageButton frameSolarButton = new ImageButton(10, 210,"", null, Global.content.Load<Texture2D>("Sprites/framesolaricon"), false);
				frameSolarButton.MouseDownEvent = delegate { buttonFrameSolarClick(); };
			
				ImageButton frameAnchorButton = new ImageButton(10, 250,"", null, Global.content.Load<Texture2D>("Sprites/frameanchoricon"), false);
				frameAnchorButton.MouseDownEvent = delegate { buttonFrameAnchorClick(); };
			
				ImageButton framePowerButton = new ImageButton(10, 290,"", null, Global.content.Load<Texture2D>("Sprites/framepowericon"), false);
				framePowerButton.MouseDownEvent = delegate { buttonFramePowerClick(); };
			
				ImageButton frameInsulateButton = new ImageButton(10, 330,"", null, Global.content.Load<Texture2D>("Sprites/frameblockicon"), false);
				frameInsulateButton.MouseDownEvent = delegate { buttonFrameInsulateClick(); };
			
				ImageButton frameHopperButton = new ImageButton(10, 370, "", null, Global.content.Load<Texture2D>("Sprites/framehoppericon"), false);
				frameHopperButton.MouseDownEvent = delegate { buttonFrameHopperClick(); };
			
				ImageButton frameNukeButton = new ImageButton(10, 410, "", null, Global.content.Load<Texture2D>("Sprites/framenukeicon"), false);
				frameNukeButton.MouseDownEvent = delegate { buttonFrameNukeClick(); };
				
				ImageButton frameRecyclerButton = new ImageButton(10, 450, "", null, Global.content.Load<Texture2D>("Sprites/framerecyclericon"), false);
				frameRecyclerButton.MouseDownEvent = delegate { buttonFrameRecyclerClick(); };
			
				ImageButton frameSpeedButton = new ImageButton(10, 490, "", null, Global.content.Load<Texture2D>("Sprites/framespeedicon"), false);
				frameSpeedButton.MouseDownEvent = delegate { buttonFrameSpeedClick(); };
			
				ImageButton frameBeaconButton = new ImageButton(10, 530, "", null, Global.content.Load<Texture2D>("Sprites/framebeaconicon"), false);
				frameBeaconButton.MouseDownEvent = delegate { buttonFrameBeaconClick(); };
			
				ImageButton frameConZoneButton = new ImageButton(10, 570, "", null, Global.content.Load<Texture2D>("Sprites/frameConZoneicon"), false);
				frameConZoneButton.MouseDownEvent = delegate { buttonFrameConZoneClick(); };
			
				ImageButton frameDetectorButton = new ImageButton(10, 610, "", null, Global.content.Load<Texture2D>("Sprites/frameDetectoricon"), false);
				frameDetectorButton.MouseDownEvent = delegate { buttonFrameDetectorClick(); };
			
				ImageButton frameAntiSpawnButton = new ImageButton(10, 650, "", null, Global.content.Load<Texture2D>("Sprites/frameAntiSpawnicon"), false);
				frameAntiSpawnButton.MouseDownEvent = delegate { buttonFrameAntiSpawnClick(); };
			
				ImageButton frameSwitchButton = new ImageButton(10, 690, "", null, Global.content.Load<Texture2D>("Sprites/frameSwitchicon"), false);
				frameSwitchButton.MouseDownEvent = delegate { buttonFrameSwitchClick(); };
			
				ImageButton frameAIZoneButton = new ImageButton(10, 730, "", null, Global.content.Load<Texture2D>("Sprites/frameAIZoneicon"), false);
				frameAIZoneButton.MouseDownEvent = delegate { buttonFrameAIZoneClick(); };
			
				ImageButton frameLauncherButton = new ImageButton(10, 770, "", null, Global.content.Load<Texture2D>("Sprites/frameLaunchericon"), false);
				frameLauncherButton.MouseDownEvent = delegate { buttonFrameLauncherClick(); };
				
				
				
				//add buttons
				panel.AddChild(frame2ConnectButton);panel.AddChild(frame4ConnectButton);panel.AddChild(frameLConnectButton);
				panel.AddChild(frameTConnectButton);panel.AddChild(frameYConnectButton);panel.AddChild(frameSolarButton);
				panel.AddChild(frameAnchorButton);panel.AddChild(frameNukeButton);panel.AddChild(frameHopperButton);
				panel.AddChild(framePowerButton);panel.AddChild(frameInsulateButton);panel.AddChild(frameRecyclerButton);
				panel.AddChild(frameSpeedButton);panel.AddChild(frameBeaconButton);panel.AddChild(frameConZoneButton);
				panel.AddChild(frameDetectorButton);panel.AddChild(frameAntiSpawnButton);panel.AddChild(frameSwitchButton);
				panel.AddChild(frameAIZoneButton);panel.AddChild(frameLauncherButton);
				
				
				
				//create text to show price and name
				
				//Connect Frame
				Color labelColour = Color.White;
				// Frame rows follow the same label and cost pattern as bot rows. On this page,
				// every researched row lists yellow ore in its first slot, and some add a second
				// or third ore.
				if(!(ResearchList.resList[22].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 30 - 2, "50", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 5, "Connect Frame", labelColour, craftStatFont));
				
				//X Connect
				labelColour = Color.White;
				// X, L, T and Y Connect all test research index 25, so one research unlocks the
				// four of them together, and their four click methods test the same index. Their
				// prices differ: 200, 80, 150 and 150 yellow.
				if(!(ResearchList.resList[25].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 70 - 2, "200", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 45, "X Connect", labelColour, craftStatFont));
				
				//L Connect
				labelColour = Color.White;
				if(!(ResearchList.resList[25].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 110 - 2, "80", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 85, "L Connect", labelColour, craftStatFont));
				
				//T Connect
				labelColour = Color.White;
				if(!(ResearchList.resList[25].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 150 - 2, "150", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 125, "T Connect", labelColour, craftStatFont));
				
				//Y Connect
				labelColour = Color.White;
				if(!(ResearchList.resList[25].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 190, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 190 - 2, "150", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 165, "Y Connect", labelColour, craftStatFont));
				
				//Solar Frame
				labelColour = Color.White;
				// Solar Frame is the first row on this page with two ore costs, yellow at x 50 and
				// green at x 90. Its click method sizes the preview like the two-way connector.
				if(!(ResearchList.resList[2].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 230 - 2, "150", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 230 - 2, "200", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 205, "Solar Frame", labelColour, craftStatFont));
				
				//Anchor Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[12].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 270 - 2, "150", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 270 - 2, "200", Color.CornflowerBlue, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 245, "Anchor Frame", labelColour, craftStatFont));
				
				//Power Frame
				labelColour = Color.White;
				// Power Frame and Insulator Frame both test research index 5, so they unlock
				// together. Both click methods also size their preview with the power frame's
				// dimensions and differ only in sprite and code.
				if(!(ResearchList.resList[5].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 310 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 310 - 2, "200", Color.CornflowerBlue, smallStatFont));
					// The cyan icon is loaded as Sprites/cyanore, while the green, red, blue and
					// yellow icons use names ending in oreicon. Each asset name must match its
					// content entry exactly as written here, since every Load call uses the
					// literal string.
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 93, 310 - 2, "50", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 285, "Power Frame", labelColour, craftStatFont));
				
				//Insulator Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[5].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 350 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 350 - 2, "300", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 325, "Insulator Frame", labelColour, craftStatFont));
				
				//Hopper Frame
				labelColour = Color.White;
				// Hopper is row k = 9 and Nuke row k = 10, matching the hopper button at y 370 and
				// the nuke button at y 410, even though the nuke button was added to the panel
				// before the hopper button.
				if(!(ResearchList.resList[32].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 390 - 2, "250", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 390 - 2, "200", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 365, "Hopper Frame", labelColour, craftStatFont));
				
				//Nuke Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[36].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 430, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 430 - 2, "100", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 430, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 430 - 2, "350", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 405, "Nuke Frame", labelColour, craftStatFont));
				
				//Recycler
				labelColour = Color.White;
				if(!(ResearchList.resList[42].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 470, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 470 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 470, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 470 - 2, "300", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 470, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 93, 470 - 2, "100", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 445, "Recycler", labelColour, craftStatFont));
				
				//Grav Frame
				labelColour = Color.White;
				// The Grav Frame row belongs to the speed button at y 490 and to
				// buttonFrameSpeedClick, which tests the same index, 62. Its cost uses the orange
				// and purple icons, loaded as Sprites/orangeore and Sprites/purpleore.
				if(!(ResearchList.resList[62].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 510, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 510 - 2, "100", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 510, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 53, 510 - 2, "150", Color.Orange, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 510, 10, 10, Global.content.Load<Texture2D>("Sprites/purpleore")));
					panel.AddChild(new ColouredLabel(50 + 93, 510 - 2, "150", Color.MediumPurple, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 485, "Grav Frame", labelColour, craftStatFont));		
				
				//Path Beacon
				labelColour = Color.White;
				if(!(ResearchList.resList[72].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 550, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 550 - 2, "100", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 550, 10, 10, Global.content.Load<Texture2D>("Sprites/purpleore")));
					panel.AddChild(new ColouredLabel(50 + 53, 550 - 2, "150", Color.MediumPurple, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 525, "Path Beacon", labelColour, craftStatFont));	
				
				//Build Zone
				labelColour = Color.White;
				// From here the row labels and button names diverge. Build Zone is the ConZone
				// button (index 44), No-Spawn Zone is the AntiSpawn button (index 64), and Power
				// Switch is the Switch button (index 74). The shared research index is what ties
				// each label to its click method.
				if(!(ResearchList.resList[44].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 590, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 590 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 590, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 53, 590 - 2, "250", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 565, "Build Zone", labelColour, craftStatFont));	

				//Detector Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[54].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 630, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 630 - 2, "100", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 630, 10, 10, Global.content.Load<Texture2D>("Sprites/pinkore")));
					panel.AddChild(new ColouredLabel(50 + 53, 630 - 2, "200", Color.Pink, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 605, "Detector Frame", labelColour, craftStatFont));	

				//No-Spawn Zone
				labelColour = Color.White;
				if(!(ResearchList.resList[64].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 670, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 670 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 670, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 53, 670 - 2, "250", Color.Orange, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 645, "No-Spawn Zone", labelColour, craftStatFont));	

				//Power Switch
				labelColour = Color.White;
				if(!(ResearchList.resList[74].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 710, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 710 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 710, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 710 - 2, "250", Color.CornflowerBlue, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 710, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 93, 710 - 2, "150", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 685, "Power Switch", labelColour, craftStatFont));	
				
				//AI Zone
				labelColour = Color.White;
				if(!(ResearchList.resList[56].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 750, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 750 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 750, 10, 10, Global.content.Load<Texture2D>("Sprites/pinkore")));
					panel.AddChild(new ColouredLabel(50 + 53, 750 - 2, "250", Color.Pink, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 725, "AI Zone", labelColour, craftStatFont));	
				
				//Power Launcher
				labelColour = Color.White;
				// This is the last row of page 1, k = 19: button at y 770, name at y 765, icons at
				// y 790. Power Launcher's index, 67, is also the one buttonFrameLauncherClick
				// tests.
				if(!(ResearchList.resList[67].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 790, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 790 - 2, "200", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 790, 10, 10, Global.content.Load<Texture2D>("Sprites/purpleore")));
					panel.AddChild(new ColouredLabel(50 + 53, 790 - 2, "250", Color.MediumPurple, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 765, "Power Launcher", labelColour, craftStatFont));
			}
			
			//if power mode
			else if(pNum == 2)
			{
				//large frames
				ImageButton frame2CommandButton = new ImageButton(10, 10,"", null, Global.content.Load<Texture2D>("Sprites/frame2commandicon"), false);
				// Page 2 has seventeen rows, from y 10 to y 650. Most buttons forward to methods
				// named without the Frame prefix, such as buttonBombardClick and buttonRamClick.
				// The freighter, battle, command and jump drive buttons keep it.
				frame2CommandButton.MouseDownEvent = delegate { buttonFrame2CommandClick(); };
				
				ImageButton frameFreighterButton = new ImageButton(10, 50,"", null, Global.content.Load<Texture2D>("Sprites/framefreightericon"), false);
				frameFreighterButton.MouseDownEvent = delegate { buttonFrameFreighterClick(); };
			
				ImageButton frameBattleButton = new ImageButton(10, 90,"", null, Global.content.Load<Texture2D>("Sprites/framebattleicon"), false);
				frameBattleButton.MouseDownEvent = delegate { buttonFrameBattleClick(); };
				
				ImageButton frameBombardButton = new ImageButton(10, 130,"", null, Global.content.Load<Texture2D>("Sprites/framebombardicon"), false);
				frameBombardButton.MouseDownEvent = delegate { buttonBombardClick(); };
			
				ImageButton frameRamButton = new ImageButton(10, 170,"", null, Global.content.Load<Texture2D>("Sprites/frameramicon"), false);
				frameRamButton.MouseDownEvent = delegate { buttonRamClick(); };
			
				ImageButton frameClawButton = new ImageButton(10, 210,"", null, Global.content.Load<Texture2D>("Sprites/frameclawicon"), false);
				frameClawButton.MouseDownEvent = delegate { buttonClawClick(); };
			
				ImageButton frameEngineButton = new ImageButton(10, 250,"", null, Global.content.Load<Texture2D>("Sprites/frameengineicon"), false);
				frameEngineButton.MouseDownEvent = delegate { buttonEngineClick(); };
			
				ImageButton frameMiningButton = new ImageButton(10, 290,"", null, Global.content.Load<Texture2D>("Sprites/frameminingicon"), false);
				frameMiningButton.MouseDownEvent = delegate { buttonMiningClick(); };
			
				ImageButton frameOverloaderButton = new ImageButton(10, 330,"", null, Global.content.Load<Texture2D>("Sprites/overloadericon"), false);
				frameOverloaderButton.MouseDownEvent = delegate { buttonOverloaderClick(); };
			
				ImageButton frameCatapultButton = new ImageButton(10, 370, "", null, Global.content.Load<Texture2D>("Sprites/framecatapulticon"), false);
				frameCatapultButton.MouseDownEvent = delegate { buttonCatapultClick(); };
			
				ImageButton frameTractorButton = new ImageButton(10, 410, "", null, Global.content.Load<Texture2D>("Sprites/frametractoricon"), false);
				frameTractorButton.MouseDownEvent = delegate { buttonTractorClick(); };
				
				ImageButton frameCarrierButton = new ImageButton(10, 450, "", null, Global.content.Load<Texture2D>("Sprites/framecarriericon"), false);
				frameCarrierButton.MouseDownEvent = delegate { buttonCarrierClick(); };
			
				ImageButton frameDataBrainButton = new ImageButton(10, 490, "", null, Global.content.Load<Texture2D>("Sprites/framedatabrainicon"), false);
				frameDataBrainButton.MouseDownEvent = delegate { buttonDataBrainClick(); };
			
				// The wall button breaks the frame naming: its icon is Sprites/wallicon and its
				// row label, further down, reads Explosive Wall.
				ImageButton wallButton = new ImageButton(10, 530, "", null, Global.content.Load<Texture2D>("Sprites/wallicon"), false);
				wallButton.MouseDownEvent = delegate { buttonWallClick(); };
			
				ImageButton frameJumpDriveButton = new ImageButton(10, 570, "", null, Global.content.Load<Texture2D>("Sprites/framejumpdriveicon"), false);
				frameJumpDriveButton.MouseDownEvent = delegate { buttonFrameJumpDriveClick(); };
			
				ImageButton frameInvulnButton = new ImageButton(10, 610, "", null, Global.content.Load<Texture2D>("Sprites/frameinvulnicon"), false);
				frameInvulnButton.MouseDownEvent = delegate { buttonFrameInvulnClick(); };
			
				// The gravity cannon row uses a button named blackHoleButton with the
				// framegravgunicon sprite. Its label at y 645 reads Gravity Cannon.
				ImageButton blackHoleButton = new ImageButton(10, 650, "", null, Global.content.Load<Texture2D>("Sprites/framegravgunicon"), false);
				blackHoleButton.MouseDownEvent = delegate { buttonBlackHoleClick(); };
				
				//add buttons
				panel.AddChild(frame2CommandButton);panel.AddChild(frameFreighterButton);panel.AddChild(frameBattleButton);
				panel.AddChild(frameBombardButton);panel.AddChild(frameRamButton);panel.AddChild(frameClawButton);
				panel.AddChild(frameEngineButton);panel.AddChild(frameMiningButton);panel.AddChild(frameCarrierButton);
				panel.AddChild(frameDataBrainButton);panel.AddChild(wallButton);panel.AddChild(frameOverloaderButton);
				panel.AddChild(frameTractorButton);panel.AddChild(frameCatapultButton);panel.AddChild(frameJumpDriveButton);
				panel.AddChild(frameInvulnButton);panel.AddChild(blackHoleButton);
				
				
				
				//create text to show price and name
				
				//Command Frame
				Color labelColour = Color.White;
				// Same row pattern, with rows at k = 0 to 16. Every researched row on this page
				// leads with yellow ore except Jump Drive, which leads with white. Command Frame's
				// index, 24, is also tested by buttonFrame2CommandClick.
				if(!(ResearchList.resList[24].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 30 - 2, "350", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/pinkore")));
					panel.AddChild(new ColouredLabel(50 + 53, 30 - 2, "10", Color.Pink, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 5, "Command Frame", labelColour, craftStatFont));
				
				//Freighter Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[34].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 70 - 2, "350", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 70 - 2, "250", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 45, "Freighter Frame", labelColour, craftStatFont));
				
				//Battle Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[6].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 110 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 110 - 2, "350", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 85, "Battle Frame", labelColour, craftStatFont));
				
				//Bombard Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[8].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 150 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 150 - 2, "250", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 93, 150 - 2, "250", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 125, "Bombard Frame", labelColour, craftStatFont));
				
				//Force Ram
				labelColour = Color.White;
				if(!(ResearchList.resList[16].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 190, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 190 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 190, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 190 - 2, "300", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 165, "Force Ram", labelColour, craftStatFont));
				
				//Claw Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[18].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 230 - 2, "500", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 230 - 2, "400", Color.CornflowerBlue, smallStatFont));
				}
				// This row's label reads Capture Claw, while its button and handler use the claw
				// names. Both test index 18.
				panel.AddChild(new ColouredLabel(50, 205, "Capture Claw", labelColour, craftStatFont));
				
				//Engine Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[26].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 270 - 2, "550", Color.Yellow, smallStatFont));
				}
				// The engine row, labelled Planetary Engine, has a single cost slot of 550 yellow,
				// so only the x 50 position is used.
				panel.AddChild(new ColouredLabel(50, 245, "Planetary Engine", labelColour, craftStatFont));
				
				//Mining Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[38].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 310 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 310 - 2, "500", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 285, "Mining Frame", labelColour, craftStatFont));
				
				//Overloader
				labelColour = Color.White;
				if(!(ResearchList.resList[46].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 350 - 2, "300", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 350 - 2, "300", Color.Green, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 93, 350 - 2, "200", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 325, "Overloader", labelColour, craftStatFont));
				
				//Catapult Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[66].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 390 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 53, 390 - 2, "350", Color.Orange, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 365, "Catapult Frame", labelColour, craftStatFont));
				
				//Tractor Frame
				labelColour = Color.White;
				if(!(ResearchList.resList[76].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 430, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 430 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 430, 10, 10, Global.content.Load<Texture2D>("Sprites/purpleore")));
					panel.AddChild(new ColouredLabel(50 + 53, 430 - 2, "350", Color.MediumPurple, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 405, "Tractor Frame", labelColour, craftStatFont));
				
				//Carrier Frame
				labelColour = Color.Gray;
				// The Carrier and DataBrain rows, and the Invuln-Engine and Gravity Cannon rows
				// further down, are set to gray directly without reading resList. They can never
				// turn white or show a cost row.
				panel.AddChild(new ColouredLabel(50, 445, "Carrier Frame", labelColour, craftStatFont));
				
				//DataBrain
				labelColour = Color.Gray;
				panel.AddChild(new ColouredLabel(50, 485, "DataBrain", labelColour, craftStatFont));
				
				//Explosive Wall
				labelColour = Color.White;
				if(!(ResearchList.resList[68].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 550, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 550 - 2, "400", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 550, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 550 - 2, "300", Color.Red, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 550, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 93, 550 - 2, "300", Color.Orange, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 525, "Explosive Wall", labelColour, craftStatFont));
				
				//Jump Drive
				labelColour = Color.White;
				// Jump Drive is the only row on this page whose first cost slot is white ore. Its
				// number is drawn in Color.White, the same colour as an unlocked name.
				if(!(ResearchList.resList[82].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 590, 10, 10, Global.content.Load<Texture2D>("Sprites/whiteore")));
					panel.AddChild(new ColouredLabel(50 + 13, 590 - 2, "50", Color.White, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 590, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 590 - 2, "500", Color.CornflowerBlue, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 80, 590, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 93, 590 - 2, "100", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 565, "Jump Drive", labelColour, craftStatFont));
				
				//Invuln-Engine
				labelColour = Color.Gray;
				panel.AddChild(new ColouredLabel(50, 605, "Invuln-Engine", labelColour, craftStatFont));
				
				//Blackhole Gun
				labelColour = Color.Gray;
				panel.AddChild(new ColouredLabel(50, 645, "Gravity Cannon", labelColour, craftStatFont));
			}
			
			//if super mode
			else if(pNum == 3)
			{
				//superweapons and external
				ImageButton rocketStormButton = new ImageButton(10, 10,"", null, Global.content.Load<Texture2D>("Sprites/rocketstorm"), false);
				// Page 3 has ten rows, from y 10 to y 370. Unlike the other pages, these buttons
				// place nothing: their click methods act at once on the first bot in
				// Global.BotList, and none of them writes Global.showTrans.
				rocketStormButton.MouseDownEvent = delegate { buttonRocketStormClick(); };
				
				ImageButton emConvertButton = new ImageButton(10, 50,"", null, Global.content.Load<Texture2D>("Sprites/massenergyicon"), false);
				emConvertButton.MouseDownEvent = delegate { buttonEMConvertClick(); };
			
				// The planet button's icon is loaded from the Planets folder rather than Sprites,
				// unlike every other icon in the menu.
				ImageButton planetButton = new ImageButton(10, 90,"", null, Global.content.Load<Texture2D>("Planets/planet13small"), false);
				planetButton.MouseDownEvent = delegate { buttonPlanetClick(); };
				
				ImageButton probeButton = new ImageButton(10, 130,"", null, Global.content.Load<Texture2D>("Sprites/probeicon"), false);
				probeButton.MouseDownEvent = delegate { buttonProbeClick(); };
			
				ImageButton pushButton = new ImageButton(10, 170,"", null, Global.content.Load<Texture2D>("Sprites/pushicon"), false);
				pushButton.MouseDownEvent = delegate { buttonPushClick(); };
			
				ImageButton regenButton = new ImageButton(10, 210,"", null, Global.content.Load<Texture2D>("Sprites/regenicon"), false);
				regenButton.MouseDownEvent = delegate { buttonRegenClick(); };
			
				ImageButton stasisButton = new ImageButton(10, 250,"", null, Global.content.Load<Texture2D>("Sprites/stasisicon"), false);
				stasisButton.MouseDownEvent = delegate { buttonStasisClick(); };
			
				ImageButton nebButton = new ImageButton(10, 290,"", null, Global.content.Load<Texture2D>("Sprites/nebulaicon"), false);
				nebButton.MouseDownEvent = delegate { buttonNebClick(); };
			
				ImageButton starButton = new ImageButton(10, 330,"", null, Global.content.Load<Texture2D>("Sprites/staricon"), false);
				starButton.MouseDownEvent = delegate { buttonStarClick(); };
			
				ImageButton asteroidButton = new ImageButton(10, 370, "", null, Global.content.Load<Texture2D>("Sprites/asteroidicon"), false);
				asteroidButton.MouseDownEvent = delegate { buttonAsteroidClick(); };
				
				// These buttons are added in yet another order. Placement still follows the
				// coordinates each one was given above.
				panel.AddChild(probeButton);panel.AddChild(rocketStormButton);panel.AddChild(emConvertButton);
				panel.AddChild(planetButton);panel.AddChild(nebButton);panel.AddChild(starButton);panel.AddChild(pushButton); 
				panel.AddChild(regenButton);panel.AddChild(stasisButton);panel.AddChild(asteroidButton);
				
				//create text to show price and name
				
				
				//Rocket Storm
				Color labelColour = Color.White;
				// Rocket Storm's single cost slot shows 50 red. Its click method tests index 33
				// but takes no ore within its own body.
				if(!(ResearchList.resList[33].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 30, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 30 - 2, "50", Color.Red, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 5, "Rocket Storm", labelColour, craftStatFont));
				
				//E-M Convert
				labelColour = Color.White;
				// E-M Convert's displayed cost of 50 green matches the amount buttonEMConvertClick
				// removes from the first bot's hopper before adding 50 yellow.
				if(!(ResearchList.resList[29].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 70, 10, 10, Global.content.Load<Texture2D>("Sprites/greenoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 70 - 2, "50", Color.Green, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 45, "E-M Convert", labelColour, craftStatFont));
				
				//Planet Generator
				labelColour = Color.White;
				if(!(ResearchList.resList[28].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 110, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 110 - 2, "100", Color.Yellow, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 85, "Planet Generator", labelColour, craftStatFont));
				
				//Probe
				labelColour = Color.White;
				if(!(ResearchList.resList[52].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 150, 10, 10, Global.content.Load<Texture2D>("Sprites/pinkore")));
					panel.AddChild(new ColouredLabel(50 + 13, 150 - 2, "10", Color.Pink, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 125, "Probe", labelColour, craftStatFont));
				
				//Push Pulse
				labelColour = Color.White;
				// Push Pulse, Regen Field and Stasis each show a single cost, of 10 orange, 10
				// cyan and 100 blue in turn. Their handlers test indices 61, 45 and 77.
				if(!(ResearchList.resList[61].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 190, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 13, 190 - 2, "10", Color.Orange, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 165, "Push Pulse", labelColour, craftStatFont));
				
				//Regen Field
				labelColour = Color.White;
				if(!(ResearchList.resList[45].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 230, 10, 10, Global.content.Load<Texture2D>("Sprites/cyanore")));
					panel.AddChild(new ColouredLabel(50 + 13, 230 - 2, "10", Color.Cyan, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 205, "Regen Field", labelColour, craftStatFont));
				
				//Stasis
				labelColour = Color.White;
				if(!(ResearchList.resList[77].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 270, 10, 10, Global.content.Load<Texture2D>("Sprites/blueoreicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 270 - 2, "100", Color.CornflowerBlue, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 245, "Stasis", labelColour, craftStatFont));
				
				//Nebula Exploder
				labelColour = Color.White;
				if(!(ResearchList.resList[69].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 310, 10, 10, Global.content.Load<Texture2D>("Sprites/orangeore")));
					panel.AddChild(new ColouredLabel(50 + 13, 310 - 2, "50", Color.Orange, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 285, "Nebula Exploder", labelColour, craftStatFont));
				
				//Star Collapser
				labelColour = Color.White;
				if(!(ResearchList.resList[78].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 350, 10, 10, Global.content.Load<Texture2D>("Sprites/purpleore")));
					panel.AddChild(new ColouredLabel(50 + 13, 350 - 2, "50", Color.MediumPurple, smallStatFont));
				}
				panel.AddChild(new ColouredLabel(50, 325, "Star Collapser", labelColour, craftStatFont));
				
				//Asteroid Storm
				labelColour = Color.White;
				if(!(ResearchList.resList[79].isResearched))  { labelColour = Color.Gray; }
				else 
				{ 
					labelColour = Color.White;
					panel.AddChild(new Ruminate.GUI.Content.Image(50, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/yelloworeicon")));
					panel.AddChild(new ColouredLabel(50 + 13, 390 - 2, "100", Color.Yellow, smallStatFont));
					panel.AddChild(new Ruminate.GUI.Content.Image(50 + 40, 390, 10, 10, Global.content.Load<Texture2D>("Sprites/redoreicon")));
					panel.AddChild(new ColouredLabel(50 + 53, 390 - 2, "100", Color.Red, smallStatFont));
				}
				// This is the last row of page 3, k = 9: name at y 365, icons at y 390, matching
				// the asteroid button at y 370.
				panel.AddChild(new ColouredLabel(50, 365, "Asteroid Storm", labelColour, craftStatFont));
				
			}
		}
	
		/// <summary>
		/// Entry point for the menu, and the order of its steps matters. panel must be assigned
		/// before SetPanel(0) fills it. The tab strip is built afterwards with the bots tab marked
		/// active, to match that first page. Global.graphics and Global.content must already be
		/// usable, because the viewport size and every texture are read here.
		/// </summary>
		public static void Setup(Ruminate.GUI.Content.ScrollBars scr)
		{
			// Stored before anything else, because SetPanel reads the static field rather than
			// taking the panel as an argument.
			panel = scr;
			SetPanel(0);
		
			// The tab strip sits against the right edge, 200 pixels down. With a 1280 by 720
			// viewport it sits at x 1080, y 200 and measures 200 by 520. Its size is read from the
			// viewport once here, so a later resize does not move it.
			mainPanel = new Ruminate.GUI.Content.Panel(Global.graphics.GraphicsDevice.Viewport.Width - 200, 200, 200, Global.graphics.GraphicsDevice.Viewport.Height - 200);
			// Children 0 to 3 are the highlight squares, 36 pixels wide and 46 pixels apart, at x
			// 7, 53, 99 and 145. The first starts with the select texture because the bots tab is
			// active at first.
			mainPanel.AddChild(new Ruminate.GUI.Content.Image(7, 4, 36, 36, Global.content.Load<Texture2D>("Sprites/selectsquare")));
			
			// The other three squares start with the transparent30 texture. The tab handlers
			// switch each square between this texture and the select texture.
			mainPanel.AddChild(new Ruminate.GUI.Content.Image(7 + 46, 4, 36, 36, Global.content.Load<Texture2D>("Sprites/transparent30")));
			mainPanel.AddChild(new Ruminate.GUI.Content.Image(7 + 46 + 46, 4, 36, 36, Global.content.Load<Texture2D>("Sprites/transparent30")));
			mainPanel.AddChild(new Ruminate.GUI.Content.Image(7 + 46 + 46 + 46, 4, 36, 36, Global.content.Load<Texture2D>("Sprites/transparent30")));
			
			// Tab buttons sit at x 10, 56, 102 and 148, three pixels right of and below their
			// highlight squares, so each square frames its button.
			ImageButton buildBotButton = new ImageButton(10, 7,"", null, Global.content.Load<Texture2D>("Sprites/buildbotsingle"), false);
			// Bots-tab handler. Tag 1 marks the active tab. Clicking the tab that is already
			// active does nothing, so the page is not rebuilt. Otherwise the handler sets its own
			// Tag and square to active, clears the other three Tags and squares, and rebuilds page
			// 0. Button i, at child 4 + i, pairs with square i, at child i.
			buildBotButton.MouseDownEvent = delegate 
			{
				//if already buildmode, do nothing
				if(((ImageButton)mainPanel.Children[4]).Tag == 1) { }
				
				//otherwise switch
				else
				{
					//change tags
					((ImageButton)mainPanel.Children[4]).Tag = 1;
					((Ruminate.GUI.Content.Image)mainPanel.Children[0]).Texture = Global.content.Load<Texture2D>("Sprites/selectsquare");
					
					((ImageButton)mainPanel.Children[5]).Tag = 0;
					((Ruminate.GUI.Content.Image)mainPanel.Children[1]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");
					
					((ImageButton)mainPanel.Children[6]).Tag = 0;
					((Ruminate.GUI.Content.Image)mainPanel.Children[2]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");
					
					((ImageButton)mainPanel.Children[7]).Tag = 0;
					((Ruminate.GUI.Content.Image)mainPanel.Children[3]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");
					
					// The page is rebuilt last, after the Tags and highlight textures already
					// reflect the new tab.
					SetPanel(0);
				}
			
			};
			
			ImageButton frameButton = new ImageButton(10 + 46, 7, "", null, Global.content.Load<Texture2D>("Sprites/frame2connecticon"), false);
			// Same steps as the bots-tab handler, for tab 1: child 5 becomes active, square 1 gets
			// the select texture, and page 1 is built.
			frameButton.MouseDownEvent = delegate
            {
                //if already control mode, do nothing
                if (((ImageButton)mainPanel.Children[5]).Tag == 1) { }

                //otherwise switch
                else
                {
                    //change tags
                    ((ImageButton)mainPanel.Children[5]).Tag = 1;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[1]).Texture = Global.content.Load<Texture2D>("Sprites/selectsquare");

                    ((ImageButton)mainPanel.Children[4]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[0]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[6]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[2]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[7]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[3]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    SetPanel(1);
                }

            };
			
			ImageButton frame2Button = new ImageButton(10 + 46 + 46, 7, "", null, Global.content.Load<Texture2D>("Sprites/frame2commandicon"), false);
			// Same steps for tab 2: child 6 and square 2 become active, then page 2 is built.
			frame2Button.MouseDownEvent = delegate
            {
                //if already power mode, do nothing
                if (((ImageButton)mainPanel.Children[6]).Tag == 1) { }

                //otherwise switch
                else
                {
                    //change tags
                    ((ImageButton)mainPanel.Children[6]).Tag = 1;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[2]).Texture = Global.content.Load<Texture2D>("Sprites/selectsquare");

                    ((ImageButton)mainPanel.Children[5]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[1]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[4]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[0]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[7]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[3]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    SetPanel(2);
                }

            };
			
			ImageButton superButton = new ImageButton(10 + 46 + 46 + 46, 7, "", null, Global.content.Load<Texture2D>("Sprites/rocketstorm"), false);
			// Same steps for tab 3: child 7 and square 3 become active, then page 3 is built. The
			// four handlers differ only in which index is made active, so adding a tab means
			// updating the clearing steps in all of them.
			superButton.MouseDownEvent = delegate
            {
                //if already super mode, do nothing
                if (((ImageButton)mainPanel.Children[7]).Tag == 1) { }

                //otherwise switch
                else
                {
                    //change tags
                    ((ImageButton)mainPanel.Children[7]).Tag = 1;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[3]).Texture = Global.content.Load<Texture2D>("Sprites/selectsquare");

                    ((ImageButton)mainPanel.Children[5]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[1]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[6]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[2]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    ((ImageButton)mainPanel.Children[4]).Tag = 0;
                    ((Ruminate.GUI.Content.Image)mainPanel.Children[0]).Texture = Global.content.Load<Texture2D>("Sprites/transparent30");

                    SetPanel(3);
                }

            };
			
			
			// The buttons are added only after the four images, which is what places them at
			// indices 4 to 7. The next statement then marks child 4, the bots tab, as active. This
			// agrees with the select texture on square 0 and with the SetPanel(0) call above.
			mainPanel.AddChild(buildBotButton);
			mainPanel.AddChild(frameButton);
			mainPanel.AddChild(frame2Button);
			mainPanel.AddChild(superButton);
			
			
			((ImageButton)mainPanel.Children[4]).Tag = 1;
		
		
			// This transparent 30 by 30 image is added to the scrolling list at y 770, after page
			// 0 was built. It stays there only until the first tab switch, when SetPanel removes
			// every child of the list.
			Ruminate.GUI.Content.Image invis = new Ruminate.GUI.Content.Image(10, 770, 30, 30, Global.content.Load<Texture2D>("Sprites/transparent"));
			panel.AddChild(invis);
		}
	
	
		#region Button Clicks - Build
		/// <summary>
		/// Placement handlers share one shape. They do nothing while Global.controlMode is true or
		/// the item's research entry is false. Otherwise they store a numeric code in
		/// Global.showTrans and replace Global.transparentBuy with a new preview of the item. Bot
		/// codes run from 1 to 10, and frame codes start at 101. Each handler writes a different
		/// code.
		/// </summary>
		private static void buttonBinderClick()
		{
			// Both conditions are checked here because the button stays clickable even when its
			// label is gray. Without the research test, a locked item could be placed.
			if(!(Global.controlMode) && ResearchList.resList[10].isResearched)
			{
				// Code 3 identifies the binder bot. A repeated click rewrites the same code and
				// builds a new preview in place of the old one.
				Global.showTrans = 3;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BinderBot.BINDERBOT_SIZE, BinderBot.BINDERBOT_SIZE, "Sprites/binderbotsingle");
				// The preview's texture is loaded right after construction, through the shared
				// content manager. The previous preview object, if there was one, is simply
				// replaced by reference.
				Global.transparentBuy.LoadContent(Global.content);
				// The preview starts at a far-off coordinate rather than at the default origin.
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonBoosterClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[20].isResearched)
			{
				Global.showTrans = 2;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BoosterBot.BOOSTERBOT_SIZE, BoosterBot.BOOSTERBOT_SIZE, "Sprites/boosterbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
			
		/// <summary>
		/// The breaker handler writes code 1, the lowest bot code. Breaker Bot is row k = 3 in
		/// SetPanel, at index 30.
		/// </summary>
		private static void buttonBreakerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[30].isResearched)
			{
				Global.showTrans = 1;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BreakerBot.BREAKERBOT_SIZE, BreakerBot.BREAKERBOT_SIZE, "Sprites/breakerbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonBrainerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[50].isResearched)
			{
				Global.showTrans = 4;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BrainerBot.BRAINERBOT_SIZE, BrainerBot.BRAINERBOT_SIZE, "Sprites/brainerbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonBlasterClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[4].isResearched)
			{
				Global.showTrans = 5;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BlasterBot.BLASTERBOT_SIZE, BlasterBot.BLASTERBOT_SIZE, "sprites/blasterbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		/// <summary>
		/// Unlike the other bot handlers, this one takes the preview's asset name from
		/// BoomerBot.BOOMERBOT_ASSETNAME instead of a literal path.
		/// </summary>
		private static void buttonBoomerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[0].isResearched)
			{
				Global.showTrans = 6;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BoomerBot.BOOMERBOT_SIZE, BoomerBot.BOOMERBOT_SIZE, BoomerBot.BOOMERBOT_ASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		/// <summary>
		/// Bouncer handler, code 7. Its research index, 14, belongs to the Barrier Bot row in
		/// SetPanel.
		/// </summary>
		private static void buttonBouncerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[14].isResearched)
			{
				Global.showTrans = 7;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BouncerBot.BOUNCERBOT_SIZE, BouncerBot.BOUNCERBOT_SIZE, "Sprites/bouncerbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonBufferClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[40].isResearched)
			{
				Global.showTrans = 8;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BufferBot.BUFFERBOT_SIZE, BufferBot.BUFFERBOT_SIZE, "Sprites/bufferbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonBlowerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[60].isResearched)
			{
				Global.showTrans = 9;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BlowerBot.BLOWERBOT_SIZE, BlowerBot.BLOWERBOT_SIZE, "Sprites/blowerbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// Bonder handler, code 10, the highest bot code. It tests index 70, the same as the Bonder
		/// Bot row.
		/// </summary>
		private static void buttonBonderClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[70].isResearched)
			{
				Global.showTrans = 10;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(BonderBot.BONDERBOT_SIZE, BonderBot.BONDERBOT_SIZE, "Sprites/bonderbotsingle");
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonBridgerClick()
		{
		}
	

		#endregion
		

		#region Button Clicks - Control
		#region Frame Type Clicks
		/// <summary>
		/// Frame handlers follow the bot pattern, but size the preview with separate width and
		/// height constants from Frame, so a frame preview need not be square. Command Frame writes
		/// code 101.
		/// </summary>
		private static void buttonFrame2CommandClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[24].isResearched)
			{
				Global.showTrans = 101;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2COMMANDWIDTH, Frame.FRAME_2COMMANDHEIGHT, Frame.FRAME_2COMMANDASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}	
		
		/// <summary>
		/// The two-way connector's dimensions are reused below by the Solar, Anchor, Nuke, Hopper
		/// and Speed handlers. Changing FRAME_2CONNECTWIDTH or FRAME_2CONNECTHEIGHT therefore
		/// resizes six previews.
		/// </summary>
		private static void buttonFrame2ConnectClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[22].isResearched)
			{
				Global.showTrans = 102;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_2CONNECTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
			
		/// <summary>
		/// The X, L, T and Y connector handlers, codes 103 to 106, all test index 25. This matches
		/// the shared research on their rows in SetPanel.
		/// </summary>
		private static void buttonFrame4ConnectClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[25].isResearched)
			{
				Global.showTrans = 103;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_4CONNECTWIDTH, Frame.FRAME_4CONNECTHEIGHT, Frame.FRAME_4CONNECTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameLConnectClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[25].isResearched)
			{
				Global.showTrans = 104;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_LCONNECTWIDTH, Frame.FRAME_LCONNECTHEIGHT, Frame.FRAME_LCONNECTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameTConnectClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[25].isResearched)
			{
				Global.showTrans = 105;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_TCONNECTWIDTH, Frame.FRAME_TCONNECTHEIGHT, Frame.FRAME_TCONNECTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameYConnectClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[25].isResearched)
			{
				Global.showTrans = 106;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_YCONNECTWIDTH, Frame.FRAME_YCONNECTHEIGHT, Frame.FRAME_YCONNECTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameSolarClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[2].isResearched)
			{
				Global.showTrans = 107;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_SOLARASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameAnchorClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[12].isResearched)
			{
				Global.showTrans = 108;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_ANCHORASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameNukeClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[36].isResearched)
			{
				Global.showTrans = 109;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_NUKEASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameHopperClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[32].isResearched)
			{
				Global.showTrans = 110;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_HOPPERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// Power (code 113) and Insulate (code 114) both test index 5 and both use the power
		/// frame's dimensions. They differ only in sprite, the second using FRAME_BLOCKASSETNAME.
		/// </summary>
		private static void buttonFramePowerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[5].isResearched)
			{
				Global.showTrans = 113;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_POWERWIDTH, Frame.FRAME_POWERHEIGHT, Frame.FRAME_POWERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameInsulateClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[5].isResearched)
			{
				Global.showTrans = 114;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_POWERWIDTH, Frame.FRAME_POWERHEIGHT, Frame.FRAME_BLOCKASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// Freighter and Battle write codes 111 and 112, below the Power and Insulate codes above
		/// them. The codes do not follow page or row order, so any reader of showTrans must go by
		/// the exact number.
		/// </summary>
		private static void buttonFrameFreighterClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[34].isResearched)
			{
				Global.showTrans = 111;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_FREIGHTERWIDTH, Frame.FRAME_FREIGHTERHEIGHT, Frame.FRAME_FREIGHTERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameBattleClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[6].isResearched)
			{
				Global.showTrans = 112;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_BATTLEWIDTH, Frame.FRAME_BATTLEHEIGHT, Frame.FRAME_BATTLEASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// The overloader writes code 132, outside the run from 116 to 131 used by its neighbouring
		/// handlers.
		/// </summary>
		private static void buttonOverloaderClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[46].isResearched)
			{
				Global.showTrans = 132;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_OVERLOADERWIDTH, Frame.FRAME_OVERLOADERHEIGHT, Frame.FRAME_OVERLOADERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameJumpDriveClick()
		{
		}
	
		/// <summary>
		/// Bombard, Ram, Claw, Engine and Mining, codes 116 to 120, all use Frame.FRAME_SUPERWIDTH
		/// for width, but each has its own height constant.
		/// </summary>
		private static void buttonBombardClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[8].isResearched)
			{
				Global.showTrans = 116;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SUPERWIDTH, Frame.FRAME_BOMBARDHEIGHT, Frame.FRAME_BOMBARDASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonRamClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[16].isResearched)
			{
				Global.showTrans = 117;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SUPERWIDTH, Frame.FRAME_RAMHEIGHT, Frame.FRAME_RAMASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonClawClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[18].isResearched)
			{
				Global.showTrans = 118;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SUPERWIDTH, Frame.FRAME_CLAWHEIGHT, Frame.FRAME_CLAWASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
			
		private static void buttonEngineClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[26].isResearched)
			{
				Global.showTrans = 119;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SUPERWIDTH, Frame.FRAME_ENGINEHEIGHT, Frame.FRAME_ENGINEASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonMiningClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[38].isResearched)
			{
				Global.showTrans = 120;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SUPERWIDTH, Frame.FRAME_MININGHEIGHT, Frame.FRAME_MININGASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// The tractor handler, code 121, uses its own width and height constants rather than the
		/// shared width of the large frames above.
		/// </summary>
		private static void buttonTractorClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[76].isResearched)
			{
				Global.showTrans = 121;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_TRACTORWIDTH, Frame.FRAME_TRACTORHEIGHT, Frame.FRAME_TRACTORASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// This handler belongs to the Grav Frame row (index 62). It uses the two-way connector's
		/// footprint with its own sprite.
		/// </summary>
		private static void buttonFrameSpeedClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[62].isResearched)
			{
				Global.showTrans = 122;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_2CONNECTWIDTH, Frame.FRAME_2CONNECTHEIGHT, Frame.FRAME_SPEEDASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
			
		private static void buttonCatapultClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[66].isResearched)
			{
				Global.showTrans = 123;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_CATAPULTWIDTH, Frame.FRAME_CATAPULTHEIGHT, Frame.FRAME_CATAPULTASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameRecyclerClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[42].isResearched)
			{
				Global.showTrans = 124;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_RECYCLERWIDTH, Frame.FRAME_RECYCLERHEIGHT, Frame.FRAME_RECYCLERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		/// <summary>
		/// The beacon handler, code 125, belongs to the Path Beacon row and tests index 72.
		/// </summary>
		private static void buttonFrameBeaconClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[72].isResearched)
			{
				Global.showTrans = 125;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_BEACONWIDTH, Frame.FRAME_BEACONHEIGHT, Frame.FRAME_BEACONASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// The ConZone handler, code 126, belongs to the Build Zone row and tests index 44.
		/// </summary>
		private static void buttonFrameConZoneClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[44].isResearched)
			{
				Global.showTrans = 126;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_CONZONEWIDTH, Frame.FRAME_CONZONEHEIGHT, Frame.FRAME_CONZONEASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameDetectorClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[54].isResearched)
			{
				Global.showTrans = 127;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_DETECTORWIDTH, Frame.FRAME_DETECTORHEIGHT, Frame.FRAME_DETECTORASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// The AntiSpawn handler, code 128, belongs to the No-Spawn Zone row and tests index 64.
		/// </summary>
		private static void buttonFrameAntiSpawnClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[64].isResearched)
			{
				Global.showTrans = 128;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_ANTISPAWNWIDTH, Frame.FRAME_ANTISPAWNHEIGHT, Frame.FRAME_ANTISPAWNASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		/// <summary>
		/// The Switch handler, code 129, belongs to the Power Switch row and tests index 74.
		/// </summary>
		private static void buttonFrameSwitchClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[74].isResearched)
			{
				Global.showTrans = 129;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_SWITCHWIDTH, Frame.FRAME_SWITCHHEIGHT, Frame.FRAME_SWITCHASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameAIZoneClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[56].isResearched)
			{
				Global.showTrans = 130;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_AIZONEWIDTH, Frame.FRAME_AIZONEHEIGHT, Frame.FRAME_AIZONEASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonFrameLauncherClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[67].isResearched)
			{
				Global.showTrans = 131;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_LAUNCHERWIDTH, Frame.FRAME_LAUNCHERHEIGHT, Frame.FRAME_LAUNCHERASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
	
		private static void buttonCarrierClick()
		{
		}
		
		private static void buttonDataBrainClick()
		{
		}
		
		/// <summary>
		/// The wall handler writes code 135 and belongs to the Explosive Wall row on page 2. It
		/// tests index 68, as that row does.
		/// </summary>
		private static void buttonWallClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[68].isResearched)
			{
				Global.showTrans = 135;
				
				//add transparent to game
				Global.transparentBuy = new TransparentSprite(Frame.FRAME_WALLWIDTH, Frame.FRAME_WALLHEIGHT, Frame.FRAME_WALLASSETNAME);
				Global.transparentBuy.LoadContent(Global.content);
				Global.transparentBuy.Position = new Vector2(100000000, 10000000);
			}
		}
		
		private static void buttonFrameInvulnClick()
		{
		}
		
		private static void buttonBlackHoleClick()
		{
		}
		
		#endregion
		#region Superweapon and External Clicks
		/// <summary>
		/// Superweapon handlers check Global.controlMode and research, then act only when
		/// Global.BotList is non-empty and its first entry is exactly a BuildBot. The GetType
		/// equality test rejects subclasses of BuildBot. They set no showTrans code and create no
		/// preview.
		/// </summary>
		private static void buttonRocketStormClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[33].isResearched)
			{
				//fire rocket storm scenario
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).FireRocket();
				}
			}
		}
		
		/// <summary>
		/// Trades green ore for yellow ore in the first bot's hopper: it removes 50 GreenOre and
		/// adds 50 new YellowOre. Unlike the other superweapon handlers, it checks only that some
		/// first bot exists, not that it is a BuildBot. Count is tested before indexing, so an
		/// empty list is skipped.
		/// </summary>
		private static void buttonEMConvertClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[29].isResearched && Global.BotList.Count > 0)
			{
				//check hopper for greenore x 50
				List<int> remOreList = new List<int>();
				
				// Countdown of green items still wanted; reaching 0 means 50 were found. Worked
				// example: a hopper with 30 green ends the scan at 20 and nothing changes. A
				// hopper with 60 green records the first 50 indices, brings the count to 0, and
				// leaves the last 10 green untouched.
				int checkingRocket = 50;
				
				// The scan runs over the whole hopper even after 50 are found, recording indices
				// in ascending order. GetType().Equals matches GreenOre exactly, so a subclass of
				// GreenOre would not be counted.
				for(int i = 0; i < Global.BotList[0].Hopper.Count; i++)
				{
					//if it's green
					if(Global.BotList[0].Hopper[i].GetType().Equals(typeof(GreenOre)))
					{
						//add to remove list, if there still haven't been 50 added
						if(checkingRocket > 0)
						{
							// An index is recorded only while the countdown is positive, so at
							// most 50 indices are ever collected.
							remOreList.Add(i);
							checkingRocket--;
						}
					}
				}
				
				//if there are 50 green
				if(checkingRocket <= 0)
				{
					//remove green ore
					for(int i = remOreList.Count - 1; i >= 0; i--)
					{
						// Items are removed only when the countdown reached 0. The loop walks the
						// recorded indices from the largest down, so each RemoveAt leaves the
						// smaller indices still pointing at the same items. Removing in ascending
						// order would shift the later items and take the wrong ones.
						Global.BotList[0].Hopper.RemoveAt(remOreList[i]);
					}
					
					//add 50 yellow ores
					for(int i = 0; i < 50; i++)
					{
						// Each replacement is a new YellowOre loaded at (0, 0) and added at the
						// end, so the hopper's size is unchanged. For example, 80 items with 60
						// green become 80 items with 10 green and 50 more yellow.
						YellowOre item = new YellowOre();
						item.LoadContent(Global.content, 0, 0);
						Global.BotList[0].Hopper.Add(item);
					}
				}
			}
		}
		
		/// <summary>
		/// Planet Generator handler. It tests index 28, the same as its row, and then hands off to
		/// BuildBot.FirePlanetRocket.
		/// </summary>
		private static void buttonPlanetClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[28].isResearched)
			{
				// Count is tested before indexing, so an empty bot list is skipped rather than
				// read at index 0. The type test is done before the cast, so the cast cannot fail.
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).FirePlanetRocket();
				}
			}
		}
	
		/// <summary>
		/// Nebula Exploder handler, on index 69. It calls FireNebRocket on the first bot only if
		/// that bot is exactly a BuildBot.
		/// </summary>
		private static void buttonNebClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[69].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).FireNebRocket();
				}
			}
		}
		
		/// <summary>
		/// Star Collapser handler, on index 78. It calls FireStarRocket under the same first-bot
		/// checks.
		/// </summary>
		private static void buttonStarClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[78].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).FireStarRocket();
				}
			}
		}
		
		/// <summary>
		/// Regen Field handler, on index 45. It calls RegenField on the first bot. No ore is taken
		/// in this method's own body, whatever the row shows as a cost.
		/// </summary>
		private static void buttonRegenClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[45].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).RegenField();
				}
			}
		}
		/// <summary>
		/// Push Pulse handler, on index 61. It calls PushPulse under the same first-bot checks.
		/// </summary>
		private static void buttonPushClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[61].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).PushPulse();
				}
			}
		}
		
		/// <summary>
		/// Asteroid Storm handler, on index 79. It calls Asteroid on the first bot when that bot is
		/// exactly a BuildBot.
		/// </summary>
		private static void buttonAsteroidClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[79].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).Asteroid();
				}
			}
		}
		
		/// <summary>
		/// Stasis handler, on index 77. It calls Stasis under the same first-bot checks.
		/// </summary>
		private static void buttonStasisClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[77].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).Stasis();
				}
			}
		}
		
		/// <summary>
		/// Probe handler, on index 52. It calls Probe under the same first-bot checks as the other
		/// superweapon handlers.
		/// </summary>
		private static void buttonProbeClick()
		{
			if(!(Global.controlMode) && ResearchList.resList[52].isResearched)
			{
				if(Global.BotList.Count > 0 && Global.BotList[0].GetType() == typeof(BuildBot))
				{
					((BuildBot)Global.BotList[0]).Probe();
				}
			}
		}
		#endregion
		#endregion
		
	
	}
}
