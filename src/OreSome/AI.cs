/*
 * Per-frame decision logic for bots. Each of the four logic methods counts down a setup delay,
 * scans Global.MobList and Global.BotList for the nearest target, sets the bot's state and
 * destinationBody, then hands off to Flee, Observe or Attack. These methods only read the shared
 * lists and change the Bot objects. A docked bot moves only through its frame when its dock is the
 * control dock. Attack sets abilityfired, and the logic method reads and clears it at the end of
 * the frame. Observe and Attack dereference destinationBody on several paths, so callers check it
 * first.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace OreSome
{
    class AI
    {
        /// <summary>
        /// For a docked bot whose dock is not the control dock, calls Unjoint(true) on its dock
        /// unless some control bot lists it in CommandableBots. Undocked bots and control bots are
        /// left alone.
        /// </summary>
        public static void FleeFrame(Bot bot)
        {
            bool willFrameCommand = false;
            if (bot.dock != null && !bot.dock.isControl)
            {
                // The scan does not stop at the first match; the flag only goes from false to
                // true, so one claiming control bot is enough to keep the dock.
                for (int index = 0; index < Global.BotList.Count; index++)
                {
                    Bot otherBot = Global.BotList[index];
                    if (otherBot.dock != null && otherBot.dock.isControl)
                    {
                        if (otherBot.dock.CommandableBots.Contains(bot))
                        {
                            willFrameCommand = true;
                        }
                    }
                }
                if (!willFrameCommand)
                {
                    bot.dock.Unjoint(true);
                }
            }
        }
        /// <summary>
        /// Targeting and movement for a fleeing bot. Only an undocked or control bot scans again:
        /// it clears destinationBody, then takes the nearest qualifying mob and then the nearest
        /// bot of another side. A docked non-control bot keeps its old destinationBody and, since
        /// movement also needs the control dock, does nothing. A control bot moves through its
        /// frame, an undocked bot through its own body.
        /// </summary>
        public static void Flee(Bot bot)
        {
            int DETECTRANGE = 1200;
            // Starting best distance: nothing 2000 or farther is ever chosen. botDist shrinks with
            // every nearer entity seen, even one that is not assigned.
            double botDist = 2000;

            if (bot.dock == null || bot.dock.isControl)
            {
                bot.destinationBody = null;
                for (int index = 0; index < Global.MobList.Count; index++)
                {
                    float diffX = bot.botBody.Position.X - Global.MobList[index].mobBody.Position.X;
                    float diffY = bot.botBody.Position.Y - Global.MobList[index].mobBody.Position.Y;
                    double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                    if (botDist > dist)
                    {
                        botDist = dist;
                        // A Fleeing bot takes the nearest mob at any distance under 2000. In any
                        // other state it takes the mob only within DETECTRANGE (1200) and turns
                        // Aggressive. A mob at 1500 is not assigned but still lowers botDist to
                        // 1500, so a bot at 1600 is skipped in the next loop.
                        if (bot.state == BotState.Fleeing)
                        {
                            bot.destinationBody = Global.MobList[index].mobBody;
                        }
                        else if (dist < DETECTRANGE)
                        {
                            bot.state = BotState.Aggressive;
                            bot.destinationBody = Global.MobList[index].mobBody;
                        }
                    }
                }
                for (int index = 0; index < Global.BotList.Count; index++)
                {
                    // The side this bot acts for is its owner, unless controller is set to
                    // something other than World. The value does not depend on index, so it is the
                    // same on every pass.
                    BotOwner controller = bot.owner;
                    if (bot.controller != BotOwner.World)
                    {
                        controller = bot.controller;
                    }
                    // Bots of the same side are skipped. Any other bot closer than botDist becomes
                    // the target, with no range or state check beyond the 2000 cap, and can
                    // replace a mob found above.
                    if (Global.BotList[index].owner != controller)
                    {
                        float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                        float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                        double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                        if (botDist > dist)
                        {
                            botDist = dist;
                            bot.destinationBody = Global.BotList[index].botBody;
                        }
                    }
                }
            }
            if (bot.dock != null)
            {
                // Only the control dock steers the frame. Forward thrust follows the turn, with
                // true passed for both TurnFrameTowards flags.
                if (bot.dock.isControl && bot.destinationBody != null)
                {
                    bot.TurnFrameTowards(bot.destinationBody.Position, true, true);
                    Action.FrameForwardThrust(bot);
                }
            }
            else
            {
                if (bot.destinationBody != null)
                {
                    // A docked non-control bot never reaches this branch, so only a free bot turns
                    // its own body here.
                    bot.TurnTowards(bot.destinationBody.Position, true);

                    float diffX = bot.botBody.Position.X - bot.destinationBody.Position.X;
                    float diffY = bot.botBody.Position.Y - bot.destinationBody.Position.Y;
                    double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                    // The bot keeps thrusting while the target is under 2000 away and becomes
                    // Passive beyond that. A distance of 1800 thrusts, and 2100 sets Passive
                    // without thrusting.
                    if (dist < 2000)
                    {
                        Action.BotForwardThrust(bot);
                    }
                    else
                    {
                        bot.state = BotState.Passive;
                    }
                    // attacking is cleared on every frame that has a target, whether or not the
                    // bot thrust.
                    bot.attacking = false;
                }
            }
        }
        /// <summary>
        /// Turns toward destinationBody without thrusting, with false for the turn flags. Undocked
        /// and control bots need a non-null destinationBody. A docked non-control bot is left
        /// untouched, because only the control dock can turn the frame.
        /// </summary>
        public static void Observe(Bot bot)
        {
            if (bot.dock != null)
            {
                if (bot.dock.isControl)
                {
                    bot.TurnFrameTowards(bot.destinationBody.Position, false, false);
                }
            }
            else
            {
                bot.TurnTowards(bot.destinationBody.Position, false);
            }
        }
        /// <summary>
        /// Engages the target. A control bot first runs Attack for each non-control bot it
        /// commands, then steers its frame. A docked non-control bot runs the BinderBot beam check,
        /// or else picks its own nearest target and fires when in range. An undocked bot closes in
        /// and fires according to its type. The type checks compare exact runtime types, so
        /// subclasses do not match, and unmatched types do nothing.
        /// </summary>
        public static void Attack(Bot bot)
        {
            if (bot.dock != null)
            {
                if (bot.dock.isControl)
                {
                    List<Bot> children = bot.dock.CommandableBots;
                    // Children that pass the checks below are docked non-control bots, so the
                    // recursive call takes the non-control branch and never recurses further. The
                    // control bot is skipped if it appears in its own list.
                    for (int index = 0; index < children.Count; index++)
                    {
                        if (bot != children[index])
                        {
                            if (children[index].dock != null && !children[index].dock.isControl)
                            {
                                Attack(children[index]);
                            }
                        }
                    }
                    // Frame thrust happens only when TurnFrameTowards returns true and the target
                    // is more than 200 away. At 350 it thrusts; at 150 it holds position.
                    if(bot.TurnFrameTowards(bot.destinationBody.Position, false, true))
                    {
                        float diffX = bot.botBody.Position.X - bot.destinationBody.Position.X;
                        float diffY = bot.botBody.Position.Y - bot.destinationBody.Position.Y;
                        double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                        if (dist > 200)
                        {
                            Action.FrameForwardThrust(bot);
                        }
                    }
                    // This runs after the children's Attack calls, so it overrides the false that
                    // a child set for itself when it fired this frame.
                    for (int index = 0; index < children.Count; index++)
                    {
                        children[index].allowCommand = true;
                    }
                }
                else
                {
                    // Only an exact BinderBot takes the beam path; it does not look for its own
                    // target.
                    if (bot.GetType() == typeof(BinderBot))
                    {
                        bool shouldPull = false;
                        // For each bound bot, a ray is cast from this bot toward it. shouldPull is
                        // set if the ray hits anything other than the two bots or their frames.
                        for (int i = 0; i < ((BinderBot)bot).boundBots.Count; i++)
                        {
                            float diffX = bot.botBody.Position.X - ((BinderBot)bot).boundBots[i].botBody.Position.X;
                            float diffY = bot.botBody.Position.Y - ((BinderBot)bot).boundBots[i].botBody.Position.Y;
                            float dist2 = diffX * diffX + diffY * diffY;
                            // Atan only spans -π/2 to π/2, so the checks below add π when the
                            // bound bot has a lower X and a Y strictly above or below. Example:
                            // this bot at (0,0) and a bound bot at (-3,-4) give diffX 3, diffY 4,
                            // atan(4/3)=0.927, plus π = 4.069, which points at (-3,-4). When diffX
                            // is zero, the float division gives infinity (Atan returns ±π/2), or
                            // NaN if diffY is zero too.
                            float botAngle = (float)Math.Atan(diffY / diffX);
                            if (((BinderBot)bot).boundBots[i].botBody.Position.Y < bot.botBody.Position.Y
                                && ((BinderBot)bot).boundBots[i].botBody.Position.X < bot.botBody.Position.X)
                            {
                                botAngle += (float)Math.PI;
                            }
                            if (((BinderBot)bot).boundBots[i].botBody.Position.Y > bot.botBody.Position.Y
                                && ((BinderBot)bot).boundBots[i].botBody.Position.X < bot.botBody.Position.X)
                            {
                                botAngle += (float)Math.PI;
                            }

                            // The shared static hit lists are replaced before each cast, so the
                            // scan below sees only this cast's hits and none from an earlier bound
                            // bot.
                            BinderBot.hitBodies = new List<Body>();
                            BinderBot.hitFrac = new List<float>();
                            float dist = (float)Math.Sqrt(dist2);

                            Microsoft.Xna.Framework.Vector2 startPos = new Microsoft.Xna.Framework.Vector2(bot.botBody.Position.X + Global.cameraPosition.X, bot.botBody.Position.Y + Global.cameraPosition.Y);
                            // The distance is halved here and doubled again below, so the ray
                            // length equals the full distance to the bound bot.
                            float rayCastDistance = (float)(dist / 2.0f);
                            // sin(a+π/2) equals cos a and -cos(a+π/2) equals sin a, so the
                            // endpoint is position + dist·(cos a, sin a). In the (-3,-4) example,
                            // dist is 5 and the endpoint is (-3,-4), the bound bot's position.
                            Microsoft.Xna.Framework.Vector2 dir = new Microsoft.Xna.Framework.Vector2((float)(bot.botBody.Position.X) + (float)Math.Sin(botAngle + (float)Math.PI / 2.0f) * (rayCastDistance * 2),
                            (float)(bot.botBody.Position.Y) - (float)Math.Cos(botAngle + (float)Math.PI / 2.0f) * (rayCastDistance * 2));
                            Global.world.RayCast(BinderBot._BeamCallback, bot.botBody.Position, dir);
                            for (int ray = 0; ray < BinderBot.hitBodies.Count; ray++)
                            {
                                // A hit counts only if it is not this bot, not the bound bot, and
                                // not either one's parent frame body when docked. Any other body
                                // on the line sets shouldPull.
                                if (BinderBot.hitBodies[ray] != bot.botBody
                                        && BinderBot.hitBodies[ray] != ((BinderBot)bot).boundBots[i].botBody
                                        && (bot.dock == null || BinderBot.hitBodies[ray] != bot.dock.parentFrame.frameBody)
                                        && (((BinderBot)bot).boundBots[i].dock == null || BinderBot.hitBodies[ray] != ((BinderBot)bot).boundBots[i].dock.parentFrame.frameBody))
                                {
                                    shouldPull = true;
                                }
                            }
                        }
                        // ElectroPull runs if something lies between this bot and any bound bot.
                        // Otherwise isElectroPull is cleared on this bot and on each bound bot
                        // that is exactly a BinderBot.
                        if (shouldPull)
                        {
                            ((BinderBot)bot).ElectroPull();
                        }
                        else
                        {
                            ((BinderBot)bot).isElectroPull = false;
                            for (int i = 0; i < ((BinderBot)bot).boundBots.Count; i++)
                            {
                                if (((BinderBot)bot).boundBots[i].GetType() == typeof(BinderBot))
                                {
                                    ((BinderBot)((BinderBot)bot).boundBots[i]).isElectroPull = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A docked non-binder bot picks its own target: the nearest bot with a
                        // different owner, then a strictly nearer mob, all under 2000.
                        // destinationBody is not cleared first, so if nothing is under 2000 the
                        // previous target stays.
                        double botDist = 2000;
                        for (int index = 0; index < Global.BotList.Count; index++)
                        {
                            if (Global.BotList[index].owner != bot.owner)
                            {
                                float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                                float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                                if (botDist > dist)
                                {
                                    botDist = dist;
                                    bot.destinationBody = Global.BotList[index].botBody;
                                }
                            }
                        }
                        for (int index = 0; index < Global.MobList.Count; index++)
                        {
                            float diffX = bot.botBody.Position.X - Global.MobList[index].mobBody.Position.X;
                            float diffY = bot.botBody.Position.Y - Global.MobList[index].mobBody.Position.Y;
                            double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                            if (botDist > dist)
                            {
                                botDist = dist;
                                bot.destinationBody = Global.MobList[index].mobBody;
                            }
                        }

                        // destinationBody can still be null here if it was null on entry and
                        // nothing was found, so it is checked before use.
                        if (bot.destinationBody != null)
                        {
                            float diffX = bot.botBody.Position.X - bot.destinationBody.Position.X;
                            float diffY = bot.botBody.Position.Y - bot.destinationBody.Position.Y;
                            double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                            // The bot fires only within its BOT_RANGE. abilityfired stops the
                            // logic method from shutting the ability down this frame. allowCommand
                            // is reset to true by the control bot's loop only when this call came
                            // from there.
                            if (dist < bot.BOT_RANGE)
                            {
                                bot.abilityfired = true;
                                bot.allowCommand = false;
                                if (bot.GetType() == typeof(BreakerBot))
                                {
                                    // A Breaker keeps firing while already drilling, even if
                                    // TurnTowards would fail. Otherwise it fires only when the
                                    // turn returns true, and calls StopBore(true) when it does
                                    // not.
                                    if (((BreakerBot)bot).isDrilling || bot.TurnTowards(bot.destinationBody.Position, false))
                                    {
                                        Action.ActiveAbility(bot);
                                    }
                                    else
                                    {
                                        ((BreakerBot)bot).StopBore(true);
                                    }

                                }
                                else if (bot.GetType() == typeof(BoosterBot))
                                {
                                    // Booster and Blower turn with true and fire only when the
                                    // turn returns true. A Blaster turns with false and, once
                                    // facing, also calls AttemptFire(true).
                                    if (bot.TurnTowards(bot.destinationBody.Position, true))
                                    {
                                        Action.ActiveAbility(bot);
                                    }
                                }
                                else if (bot.GetType() == typeof(BlasterBot))
                                {
                                    if (bot.TurnTowards(bot.destinationBody.Position, false))
                                    {
                                        Action.ActiveAbility(bot);
                                        ((BlasterBot)bot).AttemptFire(true);
                                    }
                                }
                                else if (bot.GetType() == typeof(BlowerBot))
                                {
                                    if (bot.TurnTowards(bot.destinationBody.Position, true))
                                    {
                                        Action.ActiveAbility(bot);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Undocked bot: the distance to destinationBody decides whether to close in. Only
                // BreakerBot, BuildBot and BoosterBot act here; other types do nothing.
                float diffX = bot.botBody.Position.X - bot.destinationBody.Position.X;
                float diffY = bot.botBody.Position.Y - bot.destinationBody.Position.Y;
                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                if (bot.GetType() == typeof(BreakerBot))
                {
                    // The bot closes in while more than 200 away, unless its task is Emplacement,
                    // in which case it never thrusts. At 350 it thrusts; at 180 it only turns and
                    // fires.
                    if (dist > 200 && bot.task != BotTask.Emplacement)
                    {
                        Action.BotForwardThrust(bot);
                    }
                    if (((BreakerBot)bot).isDrilling || bot.TurnTowards(bot.destinationBody.Position, false))
                    {
                        Action.ActiveAbility(bot);
                    }
                    else
                    {
                        ((BreakerBot)bot).StopBore(true);
                    }

                }
                else if (bot.GetType() == typeof(BuildBot))
                {
                    // BuildBot uses the same 200 threshold and the same drill-or-turn rule as
                    // BreakerBot.
                    if (dist > 200 && bot.task != BotTask.Emplacement)
                    {
                        Action.BotForwardThrust(bot);
                    }
                    if (((BuildBot)bot).isDrilling || bot.TurnTowards(bot.destinationBody.Position, false))
                    {
                        Action.ActiveAbility(bot);
                    }
                    else
                    {
                        ((BuildBot)bot).StopBore(true);
                    }
                }
                else if (bot.GetType() == typeof(BoosterBot))
                {
                    // A Booster approaches to 120 instead of 200, turning with false while it
                    // moves. Within 120, or always when it is an Emplacement, it turns with true
                    // and fires every frame.
                    if (dist > 120 && bot.task != BotTask.Emplacement)
                    {
                        bot.TurnTowards(bot.destinationBody.Position, false);
                        Action.BotForwardThrust(bot);
                    }
                    else
                    {
                        bot.TurnTowards(bot.destinationBody.Position, true);
                        // The bot brakes only when the distance, truncated to an int, is a
                        // multiple of 5. 115.7 becomes 115 and brakes; 117.2 becomes 117 and does
                        // not.
                        if ((int)dist % 5 == 0)
                        {
                            Action.BotBrake(bot);
                        }
                        Action.ActiveAbility(bot);
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame logic for one bot. While setupWait is positive, the only effect is the
        /// countdown. After that, unless Docile, it may call FleeFrame, runs Flee for a fleeing bot
        /// that can move, or else scans mobs and then bots not owned by Global.currentPlayer. It
        /// then sets state and destinationBody and dispatches to Observe or Attack.
        /// damagedCountdown widens the ranges while positive and is decremented on each active
        /// frame, Docile included.
        /// </summary>
        public static void SomeBotLogic(Bot bot)
        {
            // Nothing else runs until setupWait reaches zero; the else branch lowers it by one per
            // call.
            if (bot.setupWait == 0)
            {
                // Mobs cause aggression under DETECTRANGE and enemy bots under DETECTENEMYRANGE.
                // Both rise to 1400 while damagedCountdown is positive, and all targets stay
                // capped by botDist's starting 2000.
                int DETECTRANGE = 1000;
                int DETECTENEMYRANGE = 900;
                if (bot.damagedCountdown > 0)
                {
                    DETECTENEMYRANGE = 1400;
                    DETECTRANGE = 1400;
                }
                int CLOSERANGE = 900;

                if (bot.state != BotState.Docile)
                {
                    // Here FleeFrame runs only for a Fleeing bot. The other logic methods call it
                    // in every state outside Emplacement.
                    if (bot.state == BotState.Fleeing && bot.task != BotTask.Emplacement)
                    {
                        AI.FleeFrame(bot);
                    }
                    // Fleeing overrides all else, regardless of just being a passive bot
                    if (bot.state == BotState.Fleeing && (bot.dock == null || bot.dock.isControl))
                    {
                        AI.Flee(bot);
                    }
                    else
                    {
                        // found records whether a target was assigned this frame. destinationBody
                        // is cleared first, so a target from an earlier frame never carries over.
                        bool found = false;
                        double botDist = 2000;
                        bot.destinationBody = null;
                        // Mobs are scanned before bots and botDist carries over, so a bot must be
                        // strictly nearer than the nearest mob seen. A mob at 1100 is outside 1000
                        // and not targeted, but it drops botDist to 1100, so an enemy bot at 1150
                        // is never considered.
                        for (int index = 0; index < Global.MobList.Count; index++)
                        {
                            float diffX = bot.botBody.Position.X - Global.MobList[index].mobBody.Position.X;
                            float diffY = bot.botBody.Position.Y - Global.MobList[index].mobBody.Position.Y;
                            double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                            if (botDist > dist)
                            {
                                botDist = dist;
                                // A Fleeing bot only gets this far when docked to a non-control
                                // dock. It takes the nearest entity under 2000 regardless of the
                                // detect ranges.
                                if (bot.state == BotState.Fleeing)
                                {
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                                else if (dist < DETECTRANGE)
                                {
                                    bot.state = BotState.Aggressive;
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                            }
                        }
                        for (int index = 0; index < Global.BotList.Count; index++)
                        {
                            // Bots owned by Global.currentPlayer are skipped; bots of every other
                            // owner are candidates.
                            if (Global.BotList[index].owner != Global.currentPlayer)
                            {
                                float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                                float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                                if (botDist > dist)
                                {
                                    botDist = dist;
                                    if (bot.state == BotState.Fleeing)
                                    {
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < DETECTENEMYRANGE)
                                    {
                                        bot.state = BotState.Aggressive;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < CLOSERANGE)
                                    {
                                        bot.state = BotState.Suspicious;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                }
                            }
                        }
                        // Only an undocked or control bot that is not Fleeing falls back to
                        // Passive. A docked non-control bot with no target keeps its state, and
                        // with destinationBody null nothing is dispatched.
                        if (!found && (bot.dock == null || bot.dock.isControl) && bot.state != BotState.Fleeing)
                        {
                            bot.destinationBody = null;
                            bot.state = BotState.Passive;
                        }
                        else
                        {
                            if (bot.destinationBody != null)
                            {
                                if (bot.state == BotState.Suspicious)
                                {
                                    AI.Observe(bot);
                                }
                                else if (bot.state == BotState.Aggressive)
                                {
                                    AI.Attack(bot);
                                }
                            }
                        }
                        // If Attack did not fire this frame and the bot is not Aggressive, a bot
                        // on an unpowered dock gets StopBore(true) (BreakerBot) or has
                        // isElectroPull cleared (BinderBot).
                        if (!bot.abilityfired && bot.state != BotState.Aggressive && bot.dock != null && !bot.dock.isPowered)
                        {
                            if (bot.GetType() == typeof(BreakerBot))
                            {
                                ((BreakerBot)bot).StopBore(true);
                            }
                            else if (bot.GetType() == typeof(BinderBot))
                            {
                                ((BinderBot)bot).isElectroPull = false;
                            }
                        }
                        // abilityfired is a per-frame flag. Clearing it here means the next
                        // frame's check only sees that frame's Attack.
                        bot.abilityfired = false;
                    }
                }
                // The counter falls once per active frame, Docile included; the wider ranges above
                // last until it reaches zero.
                if (bot.damagedCountdown > 0) bot.damagedCountdown--;
            }
            else
            {
                if (bot.setupWait > 0) bot.setupWait--;
            }
        }
        /// <summary>
        /// Same flow as SomeBotLogic, with three differences: shorter ranges, FleeFrame called in
        /// every non-Docile state outside Emplacement, and candidate bots being any not owned by
        /// OreQward.
        /// </summary>
        public static void QwardBotLogic(Bot bot)
        {
            if (bot.setupWait == 0)
            {
                // Mobs under 700 and enemy bots under 500 cause aggression; both become 1200 while
                // damaged. CLOSERANGE 900 leaves a band: undamaged, an enemy bot at 650 sets
                // Suspicious and leads to Observe, and one at 450 sets Aggressive. While damaged,
                // 1200 exceeds 900, so any bot under 1200 that is nearer than the nearest mob seen
                // is Aggressive.
                int DETECTRANGE = 700;
                int DETECTENEMYRANGE = 500;
                if (bot.damagedCountdown > 0)
                {
                    DETECTENEMYRANGE = 1200;
                    DETECTRANGE = 1200;
                }
                int CLOSERANGE = 900;

                if (bot.state != BotState.Docile)
                {
                    // FleeFrame runs whatever the state, so a docked non-control bot that no
                    // control dock claims gets Unjoint(true) as soon as this runs.
                    if (bot.task != BotTask.Emplacement)
                    {
                        AI.FleeFrame(bot);
                    }
                    // Fleeing overrides all else, regardless of just being a passive bot
                    if (bot.state == BotState.Fleeing && (bot.dock == null || bot.dock.isControl))
                    {
                        AI.Flee(bot);
                    }
                    else
                    {
                        bool found = false;
                        double botDist = 2000;
                        bot.destinationBody = null;
                        for (int index = 0; index < Global.MobList.Count; index++)
                        {
                            float diffX = bot.botBody.Position.X - Global.MobList[index].mobBody.Position.X;
                            float diffY = bot.botBody.Position.Y - Global.MobList[index].mobBody.Position.Y;
                            double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                            if (botDist > dist)
                            {
                                botDist = dist;
                                if (bot.state == BotState.Fleeing)
                                {
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                                else if (dist < DETECTRANGE)
                                {
                                    bot.state = BotState.Aggressive;
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                            }
                        }
                        for (int index = 0; index < Global.BotList.Count; index++)
                        {
                            // Bots owned by OreQward are skipped; all other owners are candidates.
                            if (Global.BotList[index].owner != BotOwner.OreQward)
                            {
                                float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                                float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                                if (botDist > dist)
                                {
                                    botDist = dist;
                                    if (bot.state == BotState.Fleeing)
                                    {
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < DETECTENEMYRANGE)
                                    {
                                        bot.state = BotState.Aggressive;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < CLOSERANGE)
                                    {
                                        // Between DETECTENEMYRANGE and CLOSERANGE, the enemy bot
                                        // is watched rather than attacked: Observe below turns
                                        // toward it without thrusting.
                                        bot.state = BotState.Suspicious;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                }
                            }
                        }
                        if (!found && (bot.dock == null || bot.dock.isControl) && bot.state != BotState.Fleeing)
                        {
                            bot.destinationBody = null;
                            bot.state = BotState.Passive;
                        }
                        else
                        {
                            if (bot.destinationBody != null)
                            {
                                if (bot.state == BotState.Suspicious)
                                {
                                    AI.Observe(bot);
                                }
                                else if (bot.state == BotState.Aggressive)
                                {
                                    AI.Attack(bot);
                                }
                            }
                        }
                        // Same shutdown rule as in SomeBotLogic, applied when the ability was not
                        // fired and the bot sits on an unpowered dock.
                        if (!bot.abilityfired && bot.state != BotState.Aggressive && bot.dock != null && !bot.dock.isPowered)
                        {
                            if (bot.GetType() == typeof(BreakerBot))
                            {
                                ((BreakerBot)bot).StopBore(true);
                            }
                            else if (bot.GetType() == typeof(BinderBot))
                            {
                                ((BinderBot)bot).isElectroPull = false;
                            }
                        }
                        bot.abilityfired = false;
                    }
                }
                if (bot.damagedCountdown > 0) bot.damagedCountdown--;
            }
            else
            {
                if (bot.setupWait > 0) bot.setupWait--;
            }
        }

        /// <summary>
        /// Same flow as QwardBotLogic, but with SomeBotLogic's ranges, and candidate bots are those
        /// not owned by OreStruck.
        /// </summary>
        public static void StruckBotLogic(Bot bot)
        {
            if (bot.setupWait == 0)
            {
                // Undamaged, DETECTENEMYRANGE and CLOSERANGE are both 900, so an enemy bot at 850
                // is caught by the Aggressive check first. Damaged, the 1400 range does the same
                // for any bot under 1400.
                int DETECTRANGE = 1000;
                int DETECTENEMYRANGE = 900;
                if (bot.damagedCountdown > 0)
                {
                    DETECTENEMYRANGE = 1400;
                    DETECTRANGE = 1400;
                }
                int CLOSERANGE = 900;

                if (bot.state != BotState.Docile)
                {
                    if (bot.task != BotTask.Emplacement)
                    {
                        AI.FleeFrame(bot);
                    }
                    // Fleeing overrides all else, regardless of just being a passive bot
                    if (bot.state == BotState.Fleeing && (bot.dock == null || bot.dock.isControl))
                    {
                        AI.Flee(bot);
                    }
                    else
                    {
                        bool found = false;
                        double botDist = 2000;
                        bot.destinationBody = null;
                        for (int index = 0; index < Global.MobList.Count; index++)
                        {
                            float diffX = bot.botBody.Position.X - Global.MobList[index].mobBody.Position.X;
                            float diffY = bot.botBody.Position.Y - Global.MobList[index].mobBody.Position.Y;
                            double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                            if (botDist > dist)
                            {
                                botDist = dist;
                                if (bot.state == BotState.Fleeing)
                                {
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                                else if (dist < DETECTRANGE)
                                {
                                    bot.state = BotState.Aggressive;
                                    bot.destinationBody = Global.MobList[index].mobBody;
                                    found = true;
                                }
                            }
                        }
                        for (int index = 0; index < Global.BotList.Count; index++)
                        {
                            // Bots owned by OreStruck are skipped; all other owners are
                            // candidates.
                            if (Global.BotList[index].owner != BotOwner.OreStruck)
                            {
                                float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                                float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                                if (botDist > dist)
                                {
                                    botDist = dist;
                                    if (bot.state == BotState.Fleeing)
                                    {
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < DETECTENEMYRANGE)
                                    {
                                        bot.state = BotState.Aggressive;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < CLOSERANGE)
                                    {
                                        bot.state = BotState.Suspicious;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                }
                            }
                        }
                        // No target and able to move means Passive with destinationBody cleared; a
                        // docked non-control bot keeps its state.
                        if (!found && (bot.dock == null || bot.dock.isControl) && bot.state != BotState.Fleeing)
                        {
                            bot.destinationBody = null;
                            bot.state = BotState.Passive;
                        }
                        else
                        {
                            if (bot.destinationBody != null)
                            {
                                if (bot.state == BotState.Suspicious)
                                {
                                    AI.Observe(bot);
                                }
                                else if (bot.state == BotState.Aggressive)
                                {
                                    AI.Attack(bot);
                                }
                            }
                        }
                        if (!bot.abilityfired && bot.state != BotState.Aggressive && bot.dock != null && !bot.dock.isPowered)
                        {
                            if (bot.GetType() == typeof(BreakerBot))
                            {
                                ((BreakerBot)bot).StopBore(true);
                            }
                            else if (bot.GetType() == typeof(BinderBot))
                            {
                                ((BinderBot)bot).isElectroPull = false;
                            }
                        }
                        bot.abilityfired = false;
                    }
                }
                if (bot.damagedCountdown > 0) bot.damagedCountdown--;
            }
            else
            {
                if (bot.setupWait > 0) bot.setupWait--;
            }
        }
        /// <summary>
        /// Same flow as the other logic methods, but mobs are ignored and only bots not owned by
        /// OreFull are candidates. There is a single aggression range and no Suspicious assignment.
        /// </summary>
        public static void FullBotLogic(Bot bot)
        {
            if (bot.setupWait == 0)
            {
                // The aggression range is 2000, or 3000 while damaged. Candidates must also be
                // under botDist's starting 2000, so a bot at 2500 is not chosen even while
                // damaged.
                int DETECTRANGE = 2000;
                if (bot.damagedCountdown > 0)
                {
                    DETECTRANGE = 3000;
                }

                if (bot.state != BotState.Docile)
                {
                    if (bot.task != BotTask.Emplacement)
                    {
                        AI.FleeFrame(bot);
                    }
                    // Fleeing overrides all else, regardless of just being a passive bot
                    if (bot.state == BotState.Fleeing && (bot.dock == null || bot.dock.isControl))
                    {
                        AI.Flee(bot);
                    }
                    else
                    {
                        bool found = false;
                        double botDist = 2000;
                        bot.destinationBody = null;
                        // Only Global.BotList is scanned; this logic never targets mobs.
                        for (int index = 0; index < Global.BotList.Count; index++)
                        {
                            if (Global.BotList[index].owner != BotOwner.OreFull)
                            {
                                float diffX = bot.botBody.Position.X - Global.BotList[index].botBody.Position.X;
                                float diffY = bot.botBody.Position.Y - Global.BotList[index].botBody.Position.Y;
                                double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
                                if (botDist > dist)
                                {
                                    botDist = dist;
                                    if (bot.state == BotState.Fleeing)
                                    {
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                    else if (dist < DETECTRANGE)
                                    {
                                        bot.state = BotState.Aggressive;
                                        bot.destinationBody = Global.BotList[index].botBody;
                                        found = true;
                                    }
                                }
                            }
                        }
                        // With no target and able to move, the bot goes Passive; a docked
                        // non-control bot keeps its state.
                        if (!found && (bot.dock == null || bot.dock.isControl) && bot.state != BotState.Fleeing)
                        {
                            bot.destinationBody = null;
                            bot.state = BotState.Passive;
                        }
                        else
                        {
                            if (bot.destinationBody != null)
                            {
                                if (bot.state == BotState.Suspicious)
                                {
                                    AI.Observe(bot);
                                }
                                else if (bot.state == BotState.Aggressive)
                                {
                                    AI.Attack(bot);
                                }
                            }
                        }
                        if (!bot.abilityfired && bot.state != BotState.Aggressive && bot.dock != null && !bot.dock.isPowered)
                        {
                            if (bot.GetType() == typeof(BreakerBot))
                            {
                                ((BreakerBot)bot).StopBore(true);
                            }
                            else if (bot.GetType() == typeof(BinderBot))
                            {
                                ((BinderBot)bot).isElectroPull = false;
                            }
                        }
                        bot.abilityfired = false;
                    }
                }
                // Decremented once per active frame; when it reaches zero, the range returns to
                // 2000.
                if (bot.damagedCountdown > 0) bot.damagedCountdown--;
            }
            else
            {
                if (bot.setupWait > 0) bot.setupWait--;
            }
        }
    }
}
