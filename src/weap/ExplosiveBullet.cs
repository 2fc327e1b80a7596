/*
 * Makes a bullet explode where it lands. The normal bullet impact runs first, then a bomb-type
 * blast goes off at the impact cell. The blast is credited to the shooter, the weapon and the
 * projectile def, all read before the impact.
 */
using RimWorld;
using Verse;

namespace mgems.weap
{
    public class ExplosiveBullet : Bullet
    {
        /// <summary>
        /// Runs when the projectile ends its flight. hitThing is not checked, so the blast also
        /// goes off when no Thing was struck.
        /// </summary>
        protected override void Impact(Thing hitThing)
        {
            // Capture projectile state before the base logic destroys the projectile
            Map map = Map;
            IntVec3 position = Position;
            Thing instigator = launcher;
            ThingDef weaponDef = equipmentDef;
            ThingDef projectileDef = def;

            // The struck Thing takes the ordinary bullet hit first, so a direct hit deals that
            // damage plus the blast.
            base.Impact(hitThing);

            // Create explosion behavior
            if (map != null)
            {
                // Skipped when no map was captured. The blast uses a 3-cell radius, 35 bomb damage
                // and a 0.1 chance to start fire.
                GenExplosion.DoExplosion(
                    position,           // Explosion center
                    map,                // Map to affect
                    3f,                // Blast radius
                    DamageDefOf.Bomb,  // Damage type
                    instigator,        // Source pawn
                    35,               // Damage amount
                    -1f,              // Armor penetration
                    null,            // Explosion sound
                    weaponDef,       // Weapon source
                    projectileDef,  // Projectile definition
                    null,          // Intended target
                    null,          // Post-explosion spawn thing
                    0f,            // Post-explosion spawn chance
                    1,             // Post-explosion spawn count
                    false,         // Apply damage to explosion cell neighbors
                    null,          // Pre-explosion spawn thing
                    0f,            // Pre-explosion spawn chance
                    1,             // Pre-explosion spawn count
                    0.1f,          // Chance to start fire
                    false,         // Damage falloff
                    null,          // Direction
                    null           // Ignored things
                );
            }
        }
    }
}
