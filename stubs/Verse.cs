// Stand-in for RimWorld: plain game objects with just the members that the mod and its example call.
// The game shows messages and text motes on screen; here they are written to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Verse
{
    public class Def
    {
        public string defName;
    }

    public class ThingDef : Def
    {
        public Type thingClass;
    }

    public class HediffDef : Def
    {
    }

    public class Map
    {
    }

    public struct IntVec3
    {
        public int x, y, z;

        public Vector3 ToVector3() => new Vector3 { x = x, y = y, z = z };
    }

    public class Thing
    {
        public ThingDef def;

        public string Label { get; set; }
        public IntVec3 PositionHeld { get; set; }
        public Map MapHeld { get; set; }
        public bool Destroyed { get; private set; }

        /// <summary>
        /// Only sets the flag; RimWorld's Destroy also despawns a spawned thing from its map.
        /// </summary>
        public void Destroy() => Destroyed = true;
    }

    public class Pawn : Thing
    {
        public Pawn_HealthTracker health = new Pawn_HealthTracker();
        public RimWorld.Pawn_AgeTracker ageTracker = new RimWorld.Pawn_AgeTracker();
    }

    public class BodyPartRecord
    {
    }

    public struct DamageInfo
    {
    }

    public class Hediff
    {
        public HediffDef def;

        public float Severity { get; set; }
    }

    public static class HediffMaker
    {
        /// <summary>
        /// Ignores pawn and partRecord; RimWorld's MakeHediff sets the hediff's pawn and body part.
        /// </summary>
        public static Hediff MakeHediff(HediffDef def, Pawn pawn, BodyPartRecord partRecord = null) => new Hediff { def = def };
    }

    public class HediffSet
    {
        public List<Hediff> hediffs = new List<Hediff>();

        public Hediff GetFirstHediffOfDef(HediffDef def) => hediffs.FirstOrDefault(h => h.def == def);

        // A copy, so that hediffs can be removed while it is enumerated.
        public IEnumerable<T> GetHediffs<T>() where T : Hediff => hediffs.OfType<T>().ToList();
    }

    public class Pawn_HealthTracker
    {
        public HediffSet hediffSet = new HediffSet();

        /// <summary>
        /// Always appends; RimWorld's AddHediff can merge a hediff into an existing one of the same
        /// def, while here both stay as separate entries.
        /// </summary>
        public void AddHediff(Hediff hediff, BodyPartRecord part = null, DamageInfo? dinfo = null) => hediffSet.hediffs.Add(hediff);

        public void RemoveHediff(Hediff hediff) => hediffSet.hediffs.Remove(hediff);
    }

    public static class ThingMaker
    {
        public static Thing MakeThing(ThingDef def)
        {
            Thing thing = (Thing)Activator.CreateInstance(def.thingClass);
            thing.def = def;
            return thing;
        }
    }

    // The game flies a projectile to its target; here it arrives at once.
    public class Projectile : Thing
    {
        protected Thing launcher;

        public void Launch(Thing launcher, Thing target)
        {
            this.launcher = launcher;
            Impact(target);
        }

        protected virtual void Impact(Thing hitThing)
        {
        }
    }

    public static class Rand
    {
        private static readonly Random random = new Random();

        public static float Value => (float)random.NextDouble();

        public static float Range(float min, float max) => min + (max - min) * Value;
    }

    public enum MessageSound
    {
        Standard
    }

    public static class Messages
    {
        public static void Message(string text, MessageSound sound) => Console.WriteLine("Message: " + text);
    }

    public static class MoteMaker
    {
        public static void ThrowText(Vector3 loc, Map map, string text, float timeBeforeStartFadeout) => Console.WriteLine("Mote: " + text);
    }
}

namespace RimWorld
{
    using Verse;

    public class Bullet : Projectile
    {
    }

    public class Pawn_AgeTracker
    {
        public long AgeBiologicalTicks { get; set; }
    }

    public static class HediffDefOf
    {
        public static HediffDef Frail = new HediffDef { defName = "Frail" };
        public static HediffDef Cataract = new HediffDef { defName = "Cataract" };
        public static HediffDef Malnutrition = new HediffDef { defName = "Malnutrition" };
        public static HediffDef Hypothermia = new HediffDef { defName = "Hypothermia" };
        public static HediffDef BloodLoss = new HediffDef { defName = "BloodLoss" };
    }
}

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
    }
}
