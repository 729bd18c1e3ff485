/*
 * Milder rejuvenating bullet: each successful hit subtracts 36000000 biological ticks. It then
 * strips Frail once age is at or below a threshold, and destroys the pawn once age reaches zero or
 * less.
 */
using Verse;
using RimWorld;
using UnityEngine;

namespace Ageinator
{
    public class Projectile_DeAgeinatorBulletLite : Bullet
    {
        public ThingDef_DeAgeinatorBulletLite Def
        {
            get
            {
                return this.def as ThingDef_DeAgeinatorBulletLite;
            }
        }

        protected override void Impact(Thing hitThing)
        {
            base.Impact(hitThing);

            if (Def != null && hitThing != null && hitThing is Pawn pawn)
            {
                if (Rand.Value <= Def.AddHediffChance)
                {
                    Messages.Message("DeAgeinatorBulletLite_SuccessMessage".Translate(launcher.Label, pawn.Label), MessageSound.Standard);
                    // For example, 90000000 drops to 54000000, which is at or below 64800000, so
                    // Frail is stripped. A pawn at 30000000 drops to -6000000 and is destroyed.
                    pawn.ageTracker.AgeBiologicalTicks -= 36000000L;
                    if ((pawn.ageTracker.AgeBiologicalTicks <= 64800000L))
                    {
                        foreach (var hediff in pawn?.health?.hediffSet?.GetHediffs<Hediff>())
                        {
                            if (hediff.def.defName == "Frail")
                            {
                                pawn?.health?.RemoveHediff(hediff);
                            }
                        }
                    }
                    // Checked after the Frail removal, so a pawn that reaches zero or below is
                    // both stripped and destroyed in one hit.
                    if ((pawn.ageTracker.AgeBiologicalTicks <= 0))
                    {
                        pawn.Destroy();
                    }
                }
                else
                {
                    MoteMaker.ThrowText(hitThing.PositionHeld.ToVector3(), hitThing.MapHeld, "DeAgeinatorBulletLite_FailureMote".Translate(Def.AddHediffChance), 12f);
                }
            }
        }
    }
}
