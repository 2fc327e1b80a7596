/*
 * Loads the mod's assemblies and defs, builds a 20 by 20 map and fires the MeteorShower incident
 * on it, ticks, saves game components and reloads them into a fresh Game, ticks again, then fires
 * two explosive bullets.
 */
#:project ../stubs/stubs.csproj
using RimWorld;
using Verse;

LoadedModManager.LoadMod(".");
var map = new Map { Size = new(20, 20) };
new Game { Maps = { map } };
for (int x = 0; x < 20; x++) { map.roofed.Add(new(x, 0)); GenSpawn.Spawn(new Building(), new(x, 1), map); }
DefDatabase<IncidentDef>.GetNamed("MeteorShower").Worker.TryExecute(new() { target = map });
Tick(7500);
Current.Game.ExposeData(LoadSaveMode.Saving);
// The new Game replaces Current.Game and reads back what Saving put in Scribe.saved; its Maps list
// stays empty.
new Game().ExposeData(LoadSaveMode.LoadingVars);
Tick(1000);
var shooter = new Thing { def = new() { defName = "Colonist" } };
foreach (var (x, hit) in new[] { (10, GenSpawn.Spawn(new Thing { def = new() { defName = "Rock" } }, new(10, 10), map)), (11, null) })
    ((Projectile)GenSpawn.Spawn(ThingMaker.MakeThing(DefDatabase<ThingDef>.GetNamed("Bullet_Explosive")), new(10, 16), map)).Launch(shooter, new(x, 10), hit, null);

static void Tick(int ticks) { while (ticks-- > 0) Find.TickManager.DoSingleTick(); }
