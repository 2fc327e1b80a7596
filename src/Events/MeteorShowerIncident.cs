/*
 * Starts a meteor shower on the target map. It registers the "wmrc" condition for a random whole
 * number of hours and then sends the standard letter.
 */
using Verse;
using RimWorld;

namespace mgems.Events {
    public class MeteorShowerIncident : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            Map map = (Map)parms.target;
            int duration = Rand.Range(5, 13) * 2500; // 5-12 hours

            // The cast requires "wmrc" to produce a MeteorShowerCondition. Any other condition
            // class throws InvalidCastException.
            MeteorShowerCondition metcon = (MeteorShowerCondition)GameConditionMaker.MakeCondition(DefDatabase<GameConditionDef>.GetNamed("wmrc"), duration);
            map.gameConditionManager.RegisterCondition(metcon);
            
            SendStandardLetter(parms, null);
            return true;
        }
    }
}
