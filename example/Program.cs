// Does the game's part for one birth surgery and prints the newborn.
using System.Reflection;
using System.Xml.Linq;
using RimWorld;
using Verse;

// Set before Birth runs: the tests show that with it off the newborn keeps only its generated
// genes and xenotype.
ModsConfig.BiotechActive = true;
var cell = new IntVec3(10, 10);
Console.WriteLine($"patient at {cell}\n{Game.Describe(Game.Birth(new Map { Size = new(20, 20) }, cell))}");

public static class Game
{
    // Runs the surgery from the mod's Defs/ and Assemblies/ on a patient at the cell.
    public static Pawn Birth(Map map, IntVec3 cell)
    {
        var patient = PawnGenerator.GeneratePawn(new PawnGenerationRequest("Colonist", Faction.OfPlayer));
        // SetXenotype empties the xenogenes in the stub, so genes are added after it; the newborn
        // should get Hair_Grey as a xenogene and Eyes_Blue after its own endogenes.
        patient.genes.SetXenotype("Highlander");
        patient.genes.AddGene("Hair_Grey", true);
        patient.genes.AddGene("Eyes_Blue", false);
        GenSpawn.Spawn(patient, cell, map);
        // Walks four levels up from the build output folder to the mod root holding Defs/ and
        // Assemblies/.
        string mod = AppContext.BaseDirectory + "../../../../";
        // Single throws unless the recipe XML has exactly one workerClass element; its text is the
        // type name, and GetType with true throws if that type is absent.
        string worker = XDocument.Load(mod + "Defs/Recipes_Birth.xml").Descendants("workerClass").Single().Value;
        var type = Assembly.LoadFrom(mod + "Assemblies/KidsLove.dll").GetType(worker, true);
        ((Recipe_Surgery)Activator.CreateInstance(type)).ApplyOnPawn(patient, null, null, new(), null);
        // Walls are plain Things and drop out at OfType; Single throws unless exactly one other
        // pawn was spawned.
        return map.thingGrid.Values.SelectMany(things => things).OfType<Pawn>().Single(p => p != patient);
    }

    public static string Describe(Pawn baby) =>
        $"newborn at {baby.Position}: {baby.kindDef}, faction {baby.Faction}, {string.Join(", ", baby.relations.DirectRelations.Select(r => $"{r.def} at {r.otherPawn.Position}"))}\n"
        + $"age {baby.ageTracker.AgeBiologicalTicks}/{baby.ageTracker.AgeChronologicalTicks} ticks, backstories [{baby.story.Childhood}, {baby.story.Adulthood}], skills {string.Join(", ", baby.skills.skills.Select(s => (s.Level, s.xpSinceLastLevel, s.passion)))}\n"
        + $"traits {baby.story.traits.allTraits.Count}, hediffs {baby.health.hediffSet.hediffs.Count}, apparel {baby.apparel.WornApparel.Count}, "
        + $"inventory {baby.inventory.innerContainer.Count}, equipment {baby.equipment.AllEquipmentListForReading.Count}, abilities {baby.abilities.abilities.Count}\n"
        + $"xenogenes [{string.Join(", ", baby.genes.Xenogenes.Select(g => g.def))}], endogenes [{string.Join(", ", baby.genes.Endogenes.Select(g => g.def))}], xenotype {baby.genes.Xenotype}";
}
