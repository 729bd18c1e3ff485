// Does the game's part: loads the mod folder, then fires the bullets named on the command line
// at a target pawn of the age given first.
using System;
using System.IO;
using System.Linq;
using Verse;

const long TicksPerYear = 3600000L;

// Four levels up from the build output is taken as the mod folder, and it must load before any def
// is looked up by name.
LoadedModManager.LoadMod(Path.Combine(AppContext.BaseDirectory, "../../../.."));
Pawn shooter = new Pawn { Label = "Shooter" };
Pawn target = new Pawn { Label = "Target" };
// Years times ticks per year, so 30 gives 108000000 ticks; the argument is parsed in the current
// culture.
target.ageTracker.AgeBiologicalTicks = (long)(double.Parse(args[0]) * TicksPerYear);
foreach (string defName in args.Skip(1))
{
    Projectile bullet = (Projectile)ThingMaker.MakeThing(DefDatabase<ThingDef>.GetNamed(defName));
    bullet.Launch(shooter, target);
    Console.WriteLine($"{defName}: age {(double)target.ageTracker.AgeBiologicalTicks / TicksPerYear} years; hediffs: "
        + string.Join(", ", target.health.hediffSet.hediffs.Select(h => $"{h.def.defName} {h.Severity:0.###}"))
        + $"; destroyed: {target.Destroyed}");
}
