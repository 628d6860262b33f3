using Verse;
using Xunit;

public class RecipeBirthTests
{
    // Births on an 11x11 map walled everywhere but the free cell, the patient at (5, 5).
    static Pawn Birth(bool biotech, IntVec3 free)
    {
        ModsConfig.BiotechActive = biotech;
        var map = new Map { Size = new(11, 11) };
        for (int i = 0; i < 121; i++)
            if (new IntVec3(i / 11, i % 11) != free)
                GenSpawn.Spawn(new Thing { def = { passability = Traversability.Impassable } }, new(i / 11, i % 11), map);
        return Game.Birth(map, new(5, 5));
    }

    [Fact]
    public void SurgeryBringsABlankNewbornOfThePatientOnAFreeCellNearby() =>
        Assert.Equal("newborn at (8, 9): Colonist, faction Player, Parent at (5, 5)\n"
            + "age 0/0 ticks, backstories [, ], skills (0, 0, None)\n"
            + "traits 0, hediffs 0, apparel 0, inventory 0, equipment 0, abilities 0\nxenogenes [Hair_Grey], endogenes [Skin_Dark, Eyes_Blue], xenotype Highlander",
            Game.Describe(Birth(true, new(8, 9))));

    // Without Biotech the newborn keeps its own genes; boxed in, it lands on the patient's cell.
    [Theory]
    [InlineData(false, 8, 9, "xenogenes [], endogenes [Skin_Dark], xenotype Baseliner")]
    [InlineData(true, 0, 0, "newborn at (5, 5)")]
    public void BranchesOfTheJob(bool biotech, int x, int z, string expected) =>
        Assert.Contains(expected, Game.Describe(Birth(biotech, new(x, z))));
}
