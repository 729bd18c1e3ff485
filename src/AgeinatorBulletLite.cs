/*
 * Milder aging bullet: each successful hit adds 36000000 biological ticks, then checks four rising
 * age thresholds spaced 36000000 ticks apart. Every threshold the new age meets applies its
 * effects in the same hit, so a very old pawn gets the def's hediff, extra severity, cataract,
 * malnutrition, hypothermia and blood loss at once. Failed rolls show a failure text instead.
 */
using System;
using Verse;
using RimWorld;
using UnityEngine;

namespace Ageinator
{
    public class Projectile_AgeinatorBulletLite : Bullet
    {
        public ThingDef_AgeinatorBulletLite Def
        {
            get
            {
                return this.def as ThingDef_AgeinatorBulletLite;
            }
        }

        protected override void Impact(Thing hitThing)
        {
            base.Impact(hitThing);

            if (Def != null && hitThing != null && hitThing is Pawn pawn)
            {
                if (Rand.Value <= Def.AddHediffChance)
                {
                    Messages.Message("AgeinatorBulletLite_SuccessMessage".Translate(launcher.Label, pawn.Label), MessageSound.Standard);
                    // Age is raised before any threshold test, so the thresholds see the new age.
                    // For example, 270000000 becomes 306000000, which meets only the first
                    // threshold, so only the first block runs.
                    pawn.ageTracker.AgeBiologicalTicks += 36000000L;
                    // Runs on every hit at or past this age, and creates and adds a new hediff
                    // from the def each time rather than looking up an existing one.
                    if ((pawn.ageTracker.AgeBiologicalTicks >= 288000000L))
                    {
                        Hediff hediffToAdd = HediffMaker.MakeHediff(Def.HediffToAdd, pawn);
                        pawn.health.AddHediff(hediffToAdd);
                    }
                    if ((pawn.ageTracker.AgeBiologicalTicks >= 324000000L))
                    {
                        // Looks up the hediff added by the first block. That block has already run
                        // in this same hit, because this age also meets the lower threshold.
                        Hediff hediffToAdd = pawn?.health?.hediffSet?.GetFirstHediffOfDef(Def.HediffToAdd);
                        float randomSeverityIncrease = Rand.Range(0.15f, 0.3f);
                        hediffToAdd.Severity += randomSeverityIncrease;
                        Hediff hediffCataract = HediffMaker.MakeHediff(HediffDefOf.Cataract, pawn);
                        pawn.health.AddHediff(hediffCataract);
                    }
                    // Each later block repeats the 0.15 to 0.3 severity bump, so at 396000000 or
                    // more a single hit adds three bumps on top of the newly added hediff.
                    if ((pawn.ageTracker.AgeBiologicalTicks >= 360000000L))
                    {
                        Hediff hediffToAdd = pawn?.health?.hediffSet?.GetFirstHediffOfDef(Def.HediffToAdd);
                        float randomSeverityIncrease = Rand.Range(0.15f, 0.3f);
                        hediffToAdd.Severity += randomSeverityIncrease;
                        Hediff hediffMalnutrition = HediffMaker.MakeHediff(HediffDefOf.Malnutrition, pawn);
                        pawn.health.AddHediff(hediffMalnutrition);
                        Hediff hediffHypothermia = HediffMaker.MakeHediff(HediffDefOf.Hypothermia, pawn);
                        pawn.health.AddHediff(hediffHypothermia);
                    }
                    if ((pawn.ageTracker.AgeBiologicalTicks >= 396000000L))
                    {
                        Hediff hediffToAdd = pawn?.health?.hediffSet?.GetFirstHediffOfDef(Def.HediffToAdd);
                        float randomSeverityIncrease = Rand.Range(0.15f, 0.3f);
                        hediffToAdd.Severity += randomSeverityIncrease;
                        Hediff hediffBloodLoss = HediffMaker.MakeHediff(HediffDefOf.BloodLoss, pawn);
                        pawn.health.AddHediff(hediffBloodLoss);
                    }
                }
                else
                {
                    MoteMaker.ThrowText(hitThing.PositionHeld.ToVector3(), hitThing.MapHeld, "AgeinatorBulletLite_FailureMote".Translate(Def.AddHediffChance), 12f);
                }
            }
        }
    }
}
