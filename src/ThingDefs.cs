/*
 * Def subclasses holding each bullet's tunable fields, which the projectiles read by casting their
 * def. The defaults give a certain hit and the Frail hediff.
 */
using Verse;
using RimWorld;
using UnityEngine;

namespace Ageinator
{
    public class ThingDef_AgeinatorBulletLite : ThingDef
    {
        /// <summary>
        /// Compared against Rand.Value on impact, so values of 1 or more always pass.
        /// </summary>
        public float AddHediffChance = 1f;
        public HediffDef HediffToAdd = HediffDefOf.Frail;
    }
    public class ThingDef_AgeinatorBullet : ThingDef
    {
        public float AddHediffChance = 1f;
        public HediffDef HediffToAdd = HediffDefOf.Frail;
    }
    public class ThingDef_DeAgeinatorBulletLite : ThingDef
    {
        public float AddHediffChance = 1f;
        public HediffDef HediffToRemove = HediffDefOf.Frail;
    }
    public class ThingDef_DeAgeinatorBullet : ThingDef
    {
        public float AddHediffChance = 1f;
        public HediffDef HediffToRemove = HediffDefOf.Frail;
    }
}
