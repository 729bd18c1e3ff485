/*
 * Rejuvenating bullet: on a successful roll it strips every hediff whose def name is Frail and
 * sets the pawn's biological age to a fixed tick count. On a failed roll it floats a failure text
 * instead. The def's HediffToRemove only decides whether the stripping loop runs at all.
 */
using Verse;
using RimWorld;
using UnityEngine;

namespace Ageinator
{
    public class Projectile_DeAgeinatorBullet : Bullet
    {
        public ThingDef_DeAgeinatorBullet Def
        {
            get
            {
                return this.def as ThingDef_DeAgeinatorBullet;
            }
        }

        protected override void Impact(Thing hitThing)
        {
            base.Impact(hitThing);

            if (Def != null && hitThing != null && hitThing is Pawn pawn)
            {
                if (Rand.Value <= Def.AddHediffChance)
                {
                    Messages.Message("DeAgeinatorBullet_SuccessMessage".Translate(launcher.Label, pawn.Label), MessageSound.Standard);
                    // The lookup uses the def field, but the loop below matches by def name
                    // string, so the two can differ if the def field names another hediff.
                    Hediff hediffToRemove = pawn?.health?.hediffSet?.GetFirstHediffOfDef(Def.HediffToRemove);
                    if(hediffToRemove!=null)
                    {
                        foreach (var hediff in pawn?.health?.hediffSet?.GetHediffs<Hediff>())
                        {
                            if (hediff.def.defName == "Frail")
                            {
                                pawn?.health?.RemoveHediff(hediff);
                            }
                        }
                        // Both branches set the same age, so the age is set on any successful hit.
                        pawn.ageTracker.AgeBiologicalTicks = 64800000L;
                    }
                    else
                    {
                        pawn.ageTracker.AgeBiologicalTicks = 64800000L;
                    }
                }
                else
                {
                    MoteMaker.ThrowText(hitThing.PositionHeld.ToVector3(), hitThing.MapHeld, "DeAgeinatorBullet_FailureMote".Translate(Def.AddHediffChance), 12f);
                }
            }
        }
    }
}
