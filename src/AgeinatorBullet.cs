/*
 * Bullet projectile that, on hitting a pawn, rolls against its def's chance and either worsens or
 * adds the def's hediff, or floats a failure text over the target. A hit on a pawn without that
 * hediff also sets biological age to a fixed tick count, while later hits only raise its severity.
 */
using System;
using Verse;
using RimWorld;
using UnityEngine;

namespace Ageinator
{
    public class Projectile_AgeinatorBullet : Bullet
    {
        /// <summary>
        /// Null when the projectile's def is some other ThingDef type, which makes Impact skip all
        /// effects.
        /// </summary>
        public ThingDef_AgeinatorBullet Def
        {
            get
            {
                return this.def as ThingDef_AgeinatorBullet;
            }
        }

        protected override void Impact(Thing hitThing)
        {
            base.Impact(hitThing);

            if (Def != null && hitThing != null && hitThing is Pawn pawn)
            {
                // Rand.Value never exceeds 1, so a chance of 1 or more always passes.
                if (Rand.Value <= Def.AddHediffChance)
                {
                    Messages.Message("AgeinatorBullet_SuccessMessage".Translate(launcher.Label, pawn.Label), MessageSound.Standard);
                    Hediff hediffToAdd = pawn?.health?.hediffSet?.GetFirstHediffOfDef(Def.HediffToAdd);
                    float randomSeverityIncrease = Rand.Range(0.15f, 0.3f);
                    // If the hediff already exists, its severity grows by 0.15 to 0.3 per hit,
                    // e.g. 0.2 becomes 0.45 after a 0.25 roll, and age is left alone.
                    if (hediffToAdd!=null)
                    {
                        hediffToAdd.Severity += randomSeverityIncrease;
                    }
                    else
                    {
                        Hediff hediff = HediffMaker.MakeHediff(Def.HediffToAdd, pawn, null);
                        hediff.Severity = randomSeverityIncrease;
                        pawn.health.AddHediff(hediff, null, null);
                        // The age is set only in this branch, so it applies only while the pawn
                        // has no such hediff yet.
                        pawn.ageTracker.AgeBiologicalTicks = 288000000L;
                    }
                }
                else
                {
                    MoteMaker.ThrowText(hitThing.PositionHeld.ToVector3(), hitThing.MapHeld, "AgeinatorBullet_FailureMote".Translate(Def.AddHediffChance), 12f);
                }
            }
        }
    }
}
