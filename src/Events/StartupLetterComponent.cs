/*
 * Shows a welcome letter once per save. On the first tick past 555, it posts the label, text and
 * letter type of the "vfamgems" incident def. The saved flag stops repeats after a reload.
 */
using RimWorld;
using Verse;

namespace mgems.Events {    
    public class StartupLetterComponent : GameComponent
    {
        public bool triggered = false;

        public StartupLetterComponent(Game game) { }

        public override void GameComponentTick()
        {
            base.GameComponentTick();

            if (!triggered && Find.TickManager.TicksGame > 555)
            {
                // The flag is set before the lookup, so a missing def skips the letter for good
                // and is not retried each tick.
                triggered = true;

                IncidentDef incidentDef = DefDatabase<IncidentDef>.GetNamed("vfamgems", false);
                if (incidentDef != null)
                {
                    Find.LetterStack.ReceiveLetter(
                        incidentDef.letterLabel,
                        incidentDef.letterText,
                        incidentDef.letterDef
                    );
                }
            }
        }

        public override void ExposeData()
        {
            base.ExposeData();
            // The default is false, so a save without this key shows the letter once.
            Scribe_Values.Look(ref triggered, "triggered", false);
        }
    }
}
