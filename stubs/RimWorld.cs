// A stand-in for the game, not the game: the RimWorld members the mod calls.
using System;
using System.Collections.Generic;
using Verse;

namespace RimWorld;

public static class ThingDefOf { public static ThingDef MeteoriteIncoming = new() { defName = "MeteoriteIncoming" }; }

public class GameConditionDef : Def { public Type conditionClass; }

public class GameCondition
{
    public GameConditionDef def;
    public int duration;
    public GameConditionManager gameConditionManager;
    public List<Map> AffectedMaps => new() { gameConditionManager.ownerMap };
    public virtual void GameConditionTick() { }
}

public static class GameConditionMaker
{
    public static GameCondition MakeCondition(GameConditionDef def, int duration)
    {
        var condition = (GameCondition)Activator.CreateInstance(def.conditionClass);
        (condition.def, condition.duration) = (def, duration);
        return condition;
    }
}

public class GameConditionManager
{
    public Map ownerMap;
    public List<GameCondition> ActiveConditions = new();
    public GameConditionManager(Map map) => ownerMap = map;
    public void RegisterCondition(GameCondition condition)
    {
        condition.gameConditionManager = this;
        ActiveConditions.Add(condition);
        Console.WriteLine($"Condition {condition.def} starts for {condition.duration} ticks");
    }
    public void GameConditionManagerTick() => ActiveConditions.ForEach(c => c.GameConditionTick());
}

public class IncidentDef : Def
{
    public Type workerClass;
    public string letterLabel, letterText, letterDef;
    /// <summary>
    /// Builds a new worker on each access, where RimWorld caches one per def.
    /// </summary>
    public IncidentWorker Worker { get { var worker = (IncidentWorker)Activator.CreateInstance(workerClass); worker.def = this; return worker; } }
}

public class IncidentParms { public object target; }

public class IncidentWorker
{
    public IncidentDef def;
    public bool TryExecute(IncidentParms parms) => TryExecuteWorker(parms);
    protected virtual bool TryExecuteWorker(IncidentParms parms) => false;
    protected void SendStandardLetter(IncidentParms parms, object lookTargets) => Find.LetterStack.ReceiveLetter(def.letterLabel, def.letterText, def.letterDef);
}

public static class SkyfallerMaker
{
    /// <summary>
    /// Only prints a line and spawns nothing on the map, unlike RimWorld, which spawns and returns
    /// the skyfaller.
    /// </summary>
    public static void SpawnSkyfaller(ThingDef skyfaller, Thing innerThing, IntVec3 pos, Map map) => Console.WriteLine($"{skyfaller} carrying {innerThing.def} falls at {pos}");
}
