/*
 * When the surgery finishes on a patient, generates a new player-faction pawn of the patient's
 * kind and resets it to a blank newborn. The newborn gets the patient's genes and xenotype and is
 * linked to the patient as a parent. ApplyOnPawn runs the base surgery first, then GenerateBaby,
 * then FindSpawnPos. It spawns the baby on the patient's map, on a random free cell within radius
 * 5, or on the patient's own cell if no such cell is found.
 */
using System.Linq;
using RimWorld;
using Verse;

namespace KidsLove
{
    public class Recipe_Birth : Recipe_Surgery
    {
        public override void ApplyOnPawn(Pawn pawn, BodyPartRecord part, Pawn billDoer, System.Collections.Generic.List<Thing> ingredients, Bill bill)
        {
            // Base surgery handling runs before the baby is generated or spawned.
            base.ApplyOnPawn(pawn, part, billDoer, ingredients, bill);

            // Tạo đối tượng em bé
            Pawn baby = GenerateBaby(pawn);

            // Xác định vị trí spawn
            IntVec3 spawnPos = FindSpawnPos(pawn);
            if (spawnPos.IsValid)
            {
                GenSpawn.Spawn(baby, spawnPos, pawn.Map);
            }
            else
            {
                // Fallback when FindSpawnPos returns Invalid, meaning there is no map or no usable
                // cell nearby.
                GenSpawn.Spawn(baby, pawn.Position, pawn.Map);
            }
        }

        private Pawn GenerateBaby(Pawn parent)
        {
            // Tạo Pawn mới
            Pawn baby = PawnGenerator.GeneratePawn(new PawnGenerationRequest(parent.kindDef, Faction.OfPlayer,
                fixedGender: Rand.Bool ? Gender.Male : Gender.Female));

            // Genes are copied only when Biotech is active and both pawns have gene trackers;
            // otherwise the baby keeps its generated genes.
            if (ModsConfig.BiotechActive && parent.genes != null && baby.genes != null)
            {
                if (parent.genes.Xenotype != null)
                {
                    // Set first, as setting it replaces the genes, and only if the parent has one.
                    baby.genes.SetXenotype(parent.genes.Xenotype);
                }
                // Both lists are cleared first so the baby's generated genes don't mix with the
                // parent's. AddGene's second argument is true for xenogenes and false for
                // endogenes, so each gene keeps its category.
                baby.genes.Xenogenes.Clear();
                baby.genes.Endogenes.Clear();
                foreach (var gene in parent.genes.Xenogenes)
                    baby.genes.AddGene(gene.def, true);
                foreach (var gene in parent.genes.Endogenes)
                    baby.genes.AddGene(gene.def, false);
            }



            // Đặt tuổi về 0
            baby.ageTracker.AgeBiologicalTicks = 0;
            // Both biological and chronological age are set to zero ticks.
            baby.ageTracker.AgeChronologicalTicks = 0;

            // Xóa thiết lập backstory
            baby.story.Childhood = null;
            baby.story.Adulthood = null;

            // Xóa trait
            baby.story.traits.allTraits.Clear();

            // Reset skill về mặc định (Level = 0)
            foreach (var skill in baby.skills.skills)
            {
                skill.Level = 0;
                skill.xpSinceLastLevel = 0f;
                skill.passion = Passion.None;
            }

            // Xóa hediff (hediffs)
            foreach (var hediff in baby.health.hediffSet.hediffs.ToList())
                baby.health.RemoveHediff(hediff);

            // Xóa apparel
            if (baby.apparel != null)
            {
                // The list is copied so that removing items does not change the collection being
                // looped over.
                var apparelList = baby.apparel.WornApparel.ToList();
                foreach (var app in apparelList)
                {
                    // Each item is removed from the pawn before it is destroyed.
                    baby.apparel.Remove(app);
                    app.Destroy();
                }
            }

            // Xóa và hủy các vật phẩm trong inventory
            var inventoryItems = baby.inventory.innerContainer.ToList();
            foreach (var item in inventoryItems)
            {
                item.Destroy();
            }


            // Xóa toàn bộ nội dung bên trong inventory
            baby.inventory.innerContainer.Clear();

            // Xóa abilities nếu có
            if (baby.abilities != null)
                baby.abilities.abilities.Clear();

            // Xóa equipment
            if (baby.equipment != null)
            {
                var equipmentList = baby.equipment.AllEquipmentListForReading.ToList();
                foreach (var eq in equipmentList)
                {
                    baby.equipment.Remove(eq);
                    eq.Destroy();
                }
            }


            // Xóa các implant (Hediff_Implant)
            var implants = baby.health.hediffSet.hediffs.Where(h => h is Hediff_Implant).ToList();
            foreach (var implant in implants)
                baby.health.RemoveHediff(implant);

            // Thiết lập quan hệ cha mẹ
            baby.relations.AddDirectRelation(PawnRelationDefOf.Parent, parent);

            return baby;
        }


        private IntVec3 FindSpawnPos(Pawn parent)
        {
            Map map = parent.Map;
            if (map == null) return IntVec3.Invalid;

            // Candidates are cells within radius 5 of the parent that are in bounds, standable and
            // hold no impassable thing. The query is lazy, so Any and RandomElement each
            // re-evaluate it.
            var spawnCandidates = GenRadial.RadialPatternInRadius(5f)
                .Select(offset => parent.Position + offset)
                .Where(c => c.InBounds(map) && c.Standable(map)
                    && !map.thingGrid.ThingsListAt(c).Any(t => t.def.passability == Traversability.Impassable));

            return spawnCandidates.Any() ? spawnCandidates.RandomElement() : IntVec3.Invalid;
        }

    }
}
