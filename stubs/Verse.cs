// A stand-in for the game, not the game: the Verse members the mod calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using RimWorld;

namespace Verse;

/// <summary>
/// Lacks the y field that RimWorld's IntVec3 carries alongside x and z.
/// </summary>
public struct IntVec3
{
    public int x, z;
    public IntVec3(int x, int z) { this.x = x; this.z = z; }
    public override string ToString() => $"({x}, {z})";
}

public class Def
{
    public string defName;
    public override string ToString() => defName;
}

public class ThingDef : Def
{
    public Type thingClass = typeof(Thing);
    public ProjectileProperties projectile;
}

public class ProjectileProperties { public int damageAmountBase; }

public static class DamageDefOf { public static Def Bomb = new() { defName = "Bomb" }; }

public static class DefDatabase<T> where T : Def
{
    /// <summary>
    /// Ignores errorOnFail and returns null without logging when no def matches, unlike RimWorld,
    /// which logs an error in that case.
    /// </summary>
    public static T GetNamed(string defName, bool errorOnFail = true) => LoadedModManager.defs.OfType<T>().FirstOrDefault(d => d.defName == defName);
}

public class Thing
{
    public ThingDef def;
    public Map Map;
    public IntVec3 Position;
    public int HitPoints = 100;
    public void TakeDamage(int amount) { HitPoints -= amount; Console.WriteLine($"{def} at {Position} takes {amount} damage, {HitPoints} left"); }
    /// <summary>
    /// Only removes the thing from the map's list, unlike RimWorld, which also despawns it and
    /// marks it destroyed.
    /// </summary>
    public void Destroy() => Map.things.Remove(this);
}

public class Building : Thing { }

public class Projectile : Thing
{
    public Thing launcher;
    public ThingDef equipmentDef;
    /// <summary>
    /// Puts the projectile on the target cell and impacts at once, unlike RimWorld, where the
    /// projectile flies there over later ticks.
    /// </summary>
    public void Launch(Thing launcher, IntVec3 cell, Thing hitThing, ThingDef equipmentDef)
    {
        (this.launcher, this.equipmentDef, Position) = (launcher, equipmentDef, cell);
        Impact(hitThing);
    }
    protected virtual void Impact(Thing hitThing) => Destroy();
}

public class Bullet : Projectile
{
    protected override void Impact(Thing hitThing)
    {
        hitThing?.TakeDamage(def.projectile.damageAmountBase);
        base.Impact(hitThing);
    }
}

public class Map
{
    public IntVec3 Size;
    public List<Thing> things = new();
    public HashSet<IntVec3> roofed = new();
    public GameConditionManager gameConditionManager;
    public Map() => gameConditionManager = new(this);
}

public static class GridsUtility
{
    /// <summary>
    /// Counts a cell as standable whenever no building sits on it, unlike RimWorld, which also
    /// checks terrain and other impassable things.
    /// </summary>
    public static bool Standable(this IntVec3 c, Map map) => c.GetFirstBuilding(map) == null;
    public static bool Roofed(this IntVec3 c, Map map) => map.roofed.Contains(c);
    public static Building GetFirstBuilding(this IntVec3 c, Map map) => map.things.OfType<Building>().FirstOrDefault(b => b.Position.Equals(c));
}

public static class Rand
{
    static Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class CellFinderLoose
{
    public static bool TryGetRandomCellWith(Predicate<IntVec3> validator, Map map, int maxTries, out IntVec3 result)
    {
        result = default;
        for (int i = 0; i < maxTries; i++)
            if (validator(result = new(Rand.Range(0, map.Size.x), Rand.Range(0, map.Size.z)))) return true;
        return false;
    }
}

public static class ThingMaker
{
    public static Thing MakeThing(ThingDef def) { var thing = (Thing)Activator.CreateInstance(def.thingClass); thing.def = def; return thing; }
}

public static class GenSpawn
{
    public static Thing Spawn(Thing thing, IntVec3 loc, Map map) { thing.Position = loc; thing.Map = map; map.things.Add(thing); return thing; }
}

public static class GenExplosion
{
    public static void DoExplosion(IntVec3 center, Map map, float radius, Def damType, Thing instigator, int damAmount, params object[] rest)
    {
        Console.WriteLine($"{damType} blast at {center}, radius {radius}, fire chance {rest[12]}, by {instigator.def}, weapon {rest[2] ?? "none"}, projectile {rest[3]}");
        foreach (var t in map.things.ToList())
        {
            int dx = t.Position.x - center.x, dz = t.Position.z - center.z;
            if (dx * dx + dz * dz <= radius * radius) t.TakeDamage(damAmount);
        }
    }
}

public abstract class GameComponent
{
    public virtual void GameComponentTick() { }
    public virtual void ExposeData() { }
}

public class Game
{
    public TickManager tickManager = new();
    public LetterStack letterStack = new();
    public List<Map> Maps = new();
    public List<GameComponent> components;
    public Game()
    {
        Current.Game = this;
        components = LoadedModManager.Types.Where(t => t.IsSubclassOf(typeof(GameComponent))).Select(t => (GameComponent)Activator.CreateInstance(t, this)).ToList();
    }
    public void ExposeData(LoadSaveMode mode) { Scribe.mode = mode; components.ForEach(c => c.ExposeData()); }
}

public static class Current { public static Game Game; }

public static class Find
{
    public static TickManager TickManager => Current.Game.tickManager;
    public static LetterStack LetterStack => Current.Game.letterStack;
}

public class TickManager
{
    public int TicksGame;
    public void DoSingleTick()
    {
        TicksGame++;
        Current.Game.Maps.ForEach(m => m.gameConditionManager.GameConditionManagerTick());
        Current.Game.components.ForEach(c => c.GameComponentTick());
    }
}

public class LetterStack
{
    public void ReceiveLetter(string label, string text, string letterDef) => Console.WriteLine($"Letter at tick {Find.TickManager.TicksGame} ({letterDef}): {label}: {text}");
}

public enum LoadSaveMode { Saving, LoadingVars }

public static class Scribe { public static LoadSaveMode mode; public static Dictionary<string, object> saved = new(); }

public static class Scribe_Values
{
    public static void Look<T>(ref T value, string label, T defaultValue = default)
    {
        if (Scribe.mode == LoadSaveMode.Saving) Scribe.saved[label] = value;
        else value = Scribe.saved.TryGetValue(label, out object v) ? (T)v : defaultValue;
    }
}

public static class LoadedModManager
{
    internal static List<Def> defs = new();
    internal static IEnumerable<Type> Types => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes());
    public static void LoadMod(string dir)
    {
        foreach (var file in Directory.GetFiles(dir + "/Assemblies", "*.dll")) Assembly.LoadFrom(file);
        foreach (var file in Directory.GetFiles(dir + "/Defs", "*.xml"))
            foreach (var e in XDocument.Load(file).Root.Elements())
                defs.Add((Def)Read(Type.GetType("Verse." + e.Name) ?? Type.GetType("RimWorld." + e.Name), e));
    }
    static object Read(Type type, XElement element)
    {
        var o = Activator.CreateInstance(type);
        foreach (var c in element.Elements())
        {
            var f = type.GetField(c.Name.LocalName);
            if (f == null) continue;
            f.SetValue(o, f.FieldType == typeof(Type) ? Types.First(t => t.FullName == c.Value)
                : c.HasElements ? Read(f.FieldType, c) : Convert.ChangeType(c.Value, f.FieldType));
        }
        return o;
    }
}
