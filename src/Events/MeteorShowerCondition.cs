/*
 * While the condition is active, one white-matter meteorite falls on each affected map every 2500
 * ticks. Each one lands in a random open, unroofed cell with no building.
 */
using RimWorld;
using Verse;

namespace mgems.Events
{
    public class MeteorShowerCondition : GameCondition
    {
        private const int CheckInterval = 2500;

        public override void GameConditionTick()
        {
            base.GameConditionTick();

            // The check runs on the global tick count, not on ticks since the condition began. So
            // the first drop comes at the next multiple of 2500.
            if (Find.TickManager.TicksGame % CheckInterval == 0)
            {
                foreach (Map map in AffectedMaps)
                {
                    SpawnMeteor(map);
                }
            }
        }

        private void SpawnMeteor(Map map)
        {
            // Makes up to 1000 random tries. If no cell fits, that map gets no meteorite in this
            // interval.
            if (CellFinderLoose.TryGetRandomCellWith(c =>
                c.Standable(map) &&
                !c.Roofed(map) &&
                c.GetFirstBuilding(map) == null,
                map, 1000, out IntVec3 spawnLocation))
            {
                ThingDef meteorDef = DefDatabase<ThingDef>.GetNamed("MineableWhiteMatter");
                
                if (meteorDef != null)
                {
                    SkyfallerMaker.SpawnSkyfaller(ThingDefOf.MeteoriteIncoming, ThingMaker.MakeThing(meteorDef), spawnLocation, map);
                }
            }
        }
    }
}
