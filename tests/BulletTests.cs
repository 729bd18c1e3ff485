/*
 * Loads the mod folder once, then builds target pawns of a chosen age with optional hediffs and
 * fires each bullet def at them through Launch. Each test checks the console text that the launch
 * printed, then the pawn's age in years, its hediff names in list order and its destroyed flag.
 * Fire and Hediffs turn each outcome into a string, so one assertion covers it, and the theories
 * walk the age thresholds row by row.
 */
using System;
using System.IO;
using System.Linq;
using RimWorld;
using Verse;
using Xunit;

// One class, so that the tests, which read the console, run one at a time.
public class BulletTests
{
    const long TicksPerYear = 3600000L;

    /// <summary>
    /// Runs once, before the first test uses the class. It climbs four folders up from the build
    /// output to reach the mod folder, so that folder must hold Assemblies, Languages/English/Keyed
    /// and Defs, or every test fails.
    /// </summary>
    static BulletTests() => LoadedModManager.LoadMod(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    static Pawn Target(double years, params HediffDef[] hediffs)
    {
        Pawn pawn = new Pawn { Label = "Target" };
        // The cast truncates any fraction of a tick. For example, 30 years becomes 108,000,000
        // ticks.
        pawn.ageTracker.AgeBiologicalTicks = (long)(years * TicksPerYear);
        foreach (HediffDef def in hediffs)
        {
            // A known severity of 0.5 lets later assertions show whether a bullet raised an
            // existing hediff or left it alone.
            pawn.health.AddHediff(new Hediff { def = def, Severity = 0.5f });
        }
        return pawn;
    }

    // Fires a bullet of the def at the target as the game would, and returns what it showed.
    static string Fire(ThingDef def, Thing target)
    {
        // Each call installs a fresh writer, so the returned text holds only this launch's output.
        // Trim drops WriteLine's trailing newline, and a launch that prints nothing gives an empty
        // string.
        StringWriter shown = new StringWriter();
        Console.SetOut(shown);
        ((Projectile)ThingMaker.MakeThing(def)).Launch(new Pawn { Label = "Shooter" }, target);
        return shown.ToString().Trim();
    }

    /// <summary>
    /// Uses the def as loaded and shared through DefDatabase, so this overload must not be used
    /// with a def that a test changes.
    /// </summary>
    static string Fire(string defName, Thing target) => Fire(DefDatabase<ThingDef>.GetNamed(defName), target);

    /// <summary>
    /// Both numbers are whole years in ticks, so the division is exact and the assertions can
    /// compare with ==. For example, 306,000,000 / 3,600,000 gives 85.
    /// </summary>
    static double Years(Pawn pawn) => (double)pawn.ageTracker.AgeBiologicalTicks / TicksPerYear;

    /// <summary>
    /// Names are joined in the order the hediffs were added, which the theories depend on. A pawn
    /// with no hediffs gives an empty string.
    /// </summary>
    static string Hediffs(Pawn pawn) => string.Join(" ", pawn.health.hediffSet.hediffs.Select(h => h.def.defName));

    [Fact]
    public void AgeinatorBullet_AgesToEightyAndMakesFrail()
    {
        Pawn pawn = Target(30);
        Assert.Equal("Message: Shooter aged Target with the Ageinator.", Fire("Bullet_Ageinator", pawn));
        // The starting age is 30 and the result is 80, so the Ageinator sets the age rather than
        // adding to it.
        Assert.Equal(80, Years(pawn));
        Assert.Equal("Frail", Hediffs(pawn));
        Assert.InRange(pawn.health.hediffSet.hediffs[0].Severity, 0.15f, 0.3f);
    }

    [Fact]
    public void AgeinatorBullet_OnFrailPawn_RaisesFrailty()
    {
        Pawn pawn = Target(50, HediffDefOf.Frail);
        Fire("Bullet_Ageinator", pawn);
        Assert.Equal("Frail", Hediffs(pawn));
        // Starting from 0.5, the bounds expect a rise of 0.15 to 0.3, the same band a fresh Frail
        // gets. The list still holds a single Frail, so the existing hediff was raised, not
        // duplicated.
        Assert.InRange(pawn.health.hediffSet.hediffs[0].Severity, 0.65f, 0.8f);
    }

    [Theory]
    [InlineData(69, "")]
    [InlineData(70, "Frail")]
    [InlineData(80, "Frail Cataract")]
    [InlineData(90, "Frail Cataract Malnutrition Hypothermia")]
    [InlineData(100, "Frail Cataract Malnutrition Hypothermia BloodLoss")]
    public void AgeinatorBulletLite_AddsTenYearsAndAilmentsPastThresholds(double years, string hediffs)
    {
        // The rows bracket the thresholds. At 69 nothing is added, at 70 Frail appears, and each
        // later row expects the earlier ailments plus new ones, in that order.
        Pawn pawn = Target(years);
        Assert.Equal("Message: Shooter aged Target by ten years with the Ageinator Lite.", Fire("Bullet_AgeinatorLite", pawn));
        Assert.Equal(years + 10, Years(pawn));
        Assert.Equal(hediffs, Hediffs(pawn));
    }

    [Theory]
    [InlineData(90, true)]
    [InlineData(50, false)]
    public void DeAgeinatorBullet_SetsAgeToEighteenAndRemovesFrailty(double years, bool frail)
    {
        // Cataract is present in both rows, so the expected list shows that only Frail is removed.
        // The age also drops to 18 whether or not the pawn started frail.
        Pawn pawn = frail ? Target(years, HediffDefOf.Frail, HediffDefOf.Cataract) : Target(years, HediffDefOf.Cataract);
        Assert.Equal("Message: Shooter made Target 18 again with the De-Ageinator.", Fire("Bullet_DeAgeinator", pawn));
        Assert.Equal(18, Years(pawn));
        Assert.Equal("Cataract", Hediffs(pawn));
    }

    [Theory]
    [InlineData(29, "Frail", false)]
    [InlineData(28, "", false)]
    [InlineData(10, "", true)]
    public void DeAgeinatorBulletLite_TakesTenYearsThenFrailtyThenThePawn(double years, string hediffs, bool destroyed)
    {
        // The three rows end at 19, 18 and 0 years. At 19 Frail stays, at 18 it is gone, and at 0
        // the pawn is also destroyed.
        Pawn pawn = Target(years, HediffDefOf.Frail);
        Assert.Equal("Message: Shooter made Target ten years younger with the De-Ageinator Lite.", Fire("Bullet_DeAgeinatorLite", pawn));
        Assert.Equal(years - 10, Years(pawn));
        Assert.Equal(hediffs, Hediffs(pawn));
        Assert.Equal(destroyed, pawn.Destroyed);
    }

    [Theory]
    [InlineData("Bullet_Ageinator", "Ageinator")]
    [InlineData("Bullet_AgeinatorLite", "Ageinator Lite")]
    [InlineData("Bullet_DeAgeinator", "De-Ageinator")]
    [InlineData("Bullet_DeAgeinatorLite", "De-Ageinator Lite")]
    public void FailedRollOrNoPawn_ChangesNothing(string defName, string name)
    {
        ThingDef loaded = DefDatabase<ThingDef>.GetNamed(defName);
        // A fresh instance of the same def class, so that setting the chance to 0 does not touch
        // the shared loaded def that other tests fire. Only thingClass is copied over.
        ThingDef def = (ThingDef)Activator.CreateInstance(loaded.GetType());
        def.thingClass = loaded.thingClass;
        def.GetType().GetField("AddHediffChance").SetValue(def, 0f);
        Pawn pawn = Target(85, HediffDefOf.Frail);
        // With a chance of 0 the bullet shows a failure mote instead of a message, and the pawn's
        // age, hediffs and severity stay untouched.
        Assert.Equal($"Mote: {name} failed (chance 0)", Fire(def, pawn));
        Assert.Equal(85, Years(pawn));
        Assert.Equal("Frail", Hediffs(pawn));
        Assert.Equal(0.5f, pawn.health.hediffSet.hediffs[0].Severity);

        Thing thing = new Thing();
        // A target that is not a pawn, or a null target, produces no output at all and is not
        // destroyed.
        Assert.Equal("", Fire(loaded, thing));
        Assert.False(thing.Destroyed);
        Assert.Equal("", Fire(loaded, null));
    }
}
