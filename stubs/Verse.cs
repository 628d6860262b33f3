// Stand-in for the game's Assembly-CSharp: just the members that src/Recipe_Birth.cs calls.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse;

public enum Gender { Male, Female }
public enum Traversability { Standable, Impassable }
public class ThingDef { public Traversability passability; }
public class BodyPartRecord { }
public class Bill { }
public class Hediff { }
public class Hediff_Implant : Hediff { }
public class Gene { public string def; }
public class SkillRecord { public int Level; public float xpSinceLastLevel; public Passion passion; }
public class Map { public IntVec3 Size; public ThingGrid thingGrid = new(); }

public static class ModsConfig { public static bool BiotechActive; }

public static class Rand
{
    static readonly Random random = new();
    public static bool Bool => random.Next(2) == 0;
    public static T RandomElement<T>(this IEnumerable<T> items) => items.ElementAt(random.Next(items.Count()));
}

public record struct IntVec3(int x, int z)
{
    public static readonly IntVec3 Invalid = new(-1000, -1000);
    public bool IsValid => x != -1000;
    public static IntVec3 operator +(IntVec3 a, IntVec3 b) => new(a.x + b.x, a.z + b.z);
    public bool InBounds(Map map) => x >= 0 && z >= 0 && x < map.Size.x && z < map.Size.z;
    public bool Standable(Map map) => map.thingGrid.ThingsListAt(this).All(t => t.def.passability == Traversability.Standable);
    public override string ToString() => $"({x}, {z})";
}

public static class GenRadial
{
    /// <summary>
    /// Offsets come out column by column, x then z; the game's GenRadial orders them by distance
    /// from the centre, so a caller taking the first free cell may get a farther one here.
    /// </summary>
    public static IEnumerable<IntVec3> RadialPatternInRadius(float radius)
    {
        for (int x = -(int)radius; x <= radius; x++)
            for (int z = -(int)radius; z <= radius; z++)
                if (x * x + z * z <= radius * radius)
                    yield return new IntVec3(x, z);
    }
}

public class ThingGrid : Dictionary<IntVec3, List<Thing>>
{
    public List<Thing> ThingsListAt(IntVec3 c) => TryGetValue(c, out var things) ? things : this[c] = new();
}

public class Thing
{
    public ThingDef def = new();
    public IntVec3 Position;
    public Map Map;
    public void Destroy() => Map?.thingGrid.ThingsListAt(Position).Remove(this);
}

public static class GenSpawn
{
    public static void Spawn(Thing thing, IntVec3 cell, Map map)
    {
        (thing.Position, thing.Map) = (cell, map);
        map.thingGrid.ThingsListAt(cell).Add(thing);
    }
}

public class Pawn : Thing
{
    public string kindDef;
    public Faction Faction;
    public Gender gender;
    public GeneTracker genes = new();
    public (long AgeBiologicalTicks, long AgeChronologicalTicks) ageTracker;
    public StoryTracker story = new();
    public SkillTracker skills = new();
    public HealthTracker health = new();
    public ApparelTracker apparel = new();
    public InventoryTracker inventory = new();
    public AbilityTracker abilities = new();
    public EquipmentTracker equipment = new();
    public RelationsTracker relations = new();
}

public class GeneTracker
{
    public List<Gene> Xenogenes = new(), Endogenes = new();
    public string Xenotype;
    public void AddGene(string def, bool xenogene) => (xenogene ? Xenogenes : Endogenes).Add(new Gene { def = def });
    /// <summary>
    /// Only records the name and empties the xenogenes; the game's SetXenotype also adds the
    /// xenotype's own genes.
    /// </summary>
    public void SetXenotype(string xenotype) { Xenotype = xenotype; Xenogenes.Clear(); }
}
public class StoryTracker { public string Childhood, Adulthood; public TraitSet traits = new(); }
public class TraitSet { public List<string> allTraits = new(); }
public class SkillTracker { public List<SkillRecord> skills = new(); }
public class HealthTracker { public HediffSet hediffSet = new(); public void RemoveHediff(Hediff h) => hediffSet.hediffs.Remove(h); }
public class HediffSet { public List<Hediff> hediffs = new(); }
public class ApparelTracker { public List<Thing> WornApparel = new(); public void Remove(Thing t) => WornApparel.Remove(t); }
public class InventoryTracker { public List<Thing> innerContainer = new(); }
public class AbilityTracker { public List<string> abilities = new(); }
public class EquipmentTracker { public List<Thing> AllEquipmentListForReading = new(); public void Remove(Thing t) => AllEquipmentListForReading.Remove(t); }
public class RelationsTracker
{
    public List<(string def, Pawn otherPawn)> DirectRelations = new();
    public void AddDirectRelation(string def, Pawn otherPawn) => DirectRelations.Add((def, otherPawn));
}

public record struct PawnGenerationRequest(string kind, Faction faction, Gender? fixedGender = null);

/// <summary>
/// Everything but gender is fixed here, and gender is random only when the request leaves it null;
/// the game's generator draws age, story, skills and gear from the pawn kind.
/// </summary>
public static class PawnGenerator
{
    // A grown pawn.
    public static Pawn GeneratePawn(PawnGenerationRequest request) => new()
    {
        kindDef = request.kind,
        Faction = request.faction,
        gender = request.fixedGender ?? (Rand.Bool ? Gender.Male : Gender.Female),
        ageTracker = (30 * 3600000L, 30 * 3600000L),
        story = { Childhood = "Farm child", Adulthood = "Soldier", traits = { allTraits = { "Tough" } } },
        skills = { skills = { new SkillRecord { Level = 8, xpSinceLastLevel = 300f, passion = Passion.Major } } },
        health = { hediffSet = { hediffs = { new Hediff(), new Hediff_Implant() } } },
        apparel = { WornApparel = { new Thing() } },
        inventory = { innerContainer = { new Thing() } },
        equipment = { AllEquipmentListForReading = { new Thing() } },
        abilities = { abilities = { "Speech" } },
        genes = { Endogenes = { new Gene { def = "Skin_Dark" } }, Xenotype = "Baseliner" },
    };
}
