using System;

namespace OreSome
{
    /// <summary>
    /// Scatters the story canisters around the starting sector when it is generated: message
    /// capsules with tips (the "Greetings!" journal entry points the player to them), one that
    /// teaches a research, one beacon capsule that lights every other canister on the minimap, and
    /// a short mission of two capsules further out. A BuildBot that touches one files its journal
    /// entry (Collision.messageCan_OnCollision).
    /// </summary>
    public static class Story
    {
        /// <summary>
        /// Called by RegionGenerator for every Central region, with the seed that region is built
        /// from. Only the starting sector (the centre of the map) gets the story, and only once:
        /// Bot marks a sector generated right after generating it, so a starting sector that is
        /// still ungenerated here is the one being built now.
        /// </summary>
        public static void Setup(int seed)
        {
            if (MapMenu.terrainGenerated[13][13] != 0)
                return;

            Random random = new Random(seed);

            AddMessage(random, 300, 1200, "Getting Around",
                "Left click one of your bots to select it. " + KeyControls.forwardThrust + " and " + KeyControls.backwardThrust +
                " fly forwards and backwards, " + KeyControls.turnLeft + " and " + KeyControls.turnRight + " turn, and " +
                KeyControls.stop + " brakes. The mouse wheel zooms.", -1, 3, false, -1);

            AddMessage(random, 300, 1500, "Ore Is Money",
                "Hold " + KeyControls.ability + " to use the selected bot's ability. A Build Bot drills into planets and keeps the ore it digs up. " +
                "Spend ore on new bots and frames with the dollar button in the bottom right corner.", -1, 4, false, -1);

            AddMessage(random, 800, 2500, "Research",
                "Press " + KeyControls.research + " to open the research screen. Ore of each colour earns research points, " +
                "and points unlock better bots, frames and tricks.", -1, 5, false, -1);

            AddMessage(random, 800, 2500, "The Map",
                "Hold " + KeyControls.map + " to see the galaxy map. Sectors light up as your bots discover them. " +
                "A ship with enough Jump Drives and bound stars can jump to any discovered sector from the map.", -1, 6, false, -1);

            AddMessage(random, 1500, 3500, "Bot Menu",
                "This capsule contains the plans for the bot menu. Your bots are now listed in the top left corner; click one to select it.",
                -1, 7, false, 1);

            Canister beacon = MakeCanister(random, 2000, 4000, CanisterType.Beacon, "Beacon Capsule",
                "The beacon in this capsule has lit up every other capsule in the area. Look for them on the minimap.");
            beacon.missionOrder = 8;
            // Every canister is a Canister, so every canister's beacon is turned on.
            beacon.CAN_BEACON = typeof(Canister);

            AddMessage(random, 3000, 4500, "Lost Delivery",
                "Mail Bot here. I dropped a package somewhere out in this sector. Find the other capsule and it's yours. No refunds.",
                1, 1, false, -1);
            AddMessage(random, 3000, 4500, "Delivery Found",
                "Well done! Sadly the package was ***REDACTED***. Please enjoy this complimentary capsule instead.",
                1, 2, true, -1);
        }

        private static void AddMessage(Random random, int minDistance, int maxDistance, string title, string message,
            int missionNumber, int missionOrder, bool lastInMission, int tech)
        {
            Canister can = MakeCanister(random, minDistance, maxDistance, CanisterType.Message, title, message);
            can.missionNumber = missionNumber;
            can.missionOrder = missionOrder;
            can.lastInMission = lastInMission;
            can.CAN_TECH = tech;
        }

        /// <summary>
        /// Puts a canister at a random distance in [minDistance, maxDistance) and a random angle
        /// from the origin, where the game starts, and adds it to the world.
        /// </summary>
        private static Canister MakeCanister(Random random, int minDistance, int maxDistance, CanisterType type, string title, string message)
        {
            int distance = random.Next(minDistance, maxDistance);
            double angle = 2 * Math.PI * random.NextDouble();

            Canister can = new Canister();
            can.CAN_TYPE = type;
            can.CAN_TITLE = title;
            can.CAN_MESSAGE = message;
            can.Setup((int)(distance * Math.Cos(angle)), (int)(distance * Math.Sin(angle)));
            can.LoadContent(Global.content, Global.world);
            can.canBody.OnCollision += Collision.messageCan_OnCollision;
            Global.CanList.Add(can);
            return can;
        }
    }
}
